/*
 * Turns server card codes into Pokercard values and finds the best poker hand among 2 to 7 cards.
 * classifyPokers runs each detector that fits the card count and picks the strongest non-empty
 * result in hand-rank order, returning its CardType with the cards that form it. Each detector
 * sorts the list it is given in place, by rank from high to low or by suit, and then scans
 * neighbouring cards, so the caller's list is reordered. For valid sizes it ends sorted high to
 * low by the last detector called, getHighPoker. ShowPokerType turns a result into a localized
 * hand name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PokerManager : MonoBehaviour {
		
	/**
	 * create a new poker from server information
	 * */
	public static Pokercard convertPoker(string info){

		// The first character is parsed as a digit into Type and the second is the rank, with '1'
		// as the ace valued 14 and T, J, Q, K as 10 to 13; for example "3K" gives Type 3, Num 13
		// and Sname gt_3K. A non-digit first character makes int.Parse throw, a string shorter
		// than two characters throws, and an unknown rank character leaves Num unset here.
		Pokercard poker;
		poker=new Pokercard();
		poker.Sname="gt_"+info;
		poker.Type=int.Parse(info[0]+"");
		switch(info[1])
		{
		case '1':
			poker.Num=14;
			break;
		case '2':
			poker.Num=2;
			break;
		case '3':
			poker.Num=3;
			break;
		case '4':
			poker.Num=4;
			break;
		case '5':
			poker.Num=5;
			break;
		case '6':
			poker.Num=6;
			break;
		case '7':
			poker.Num=7;
			break;
		case '8':
			poker.Num=8;
			break;
		case '9':
			poker.Num=9;
			break;
		case 'T':
			poker.Num=10;
			break;
		case 'J':
			poker.Num=11;
			break;
		case 'Q':
			poker.Num=12;
			break;
		case 'K':
			poker.Num=13;
			break;
		default:
			break;			
		}			
		return poker;
		
	}
	
	

	
	public static AllPokerInfo classifyPokers(   BetterList<Pokercard> pokers){

		// For fewer than 2 or more than 7 cards the cards are logged and this object is returned
		// with Rtype and Rcardlist as AllPokerInfo initializes them.
		AllPokerInfo myPokerInfo=new AllPokerInfo();
		
		BetterList<Pokercard> hc=new BetterList<Pokercard>();
		BetterList<Pokercard> op=new BetterList<Pokercard>();
		BetterList<Pokercard> tp=new BetterList<Pokercard>();
		BetterList<Pokercard> thk=new BetterList<Pokercard>();
		BetterList<Pokercard> fla=new BetterList<Pokercard>();
		BetterList<Pokercard> str=new BetterList<Pokercard>();
		BetterList<Pokercard> fh=new BetterList<Pokercard>();
		BetterList<Pokercard> fok=new  BetterList<Pokercard>();
		BetterList<Pokercard> stf=new BetterList<Pokercard>();		
		hc.Clear ();
		op.Clear ();
		tp.Clear ();
		thk.Clear ();
		fla.Clear ();
		str.Clear ();
		fh.Clear ();
		fok.Clear ();
		stf.Clear ();
		if(pokers.size>7||pokers.size<2){
            for (int i = 0; i < pokers.size; i++)
            {
                Debuger.oLLog(pokers[i].Sname + ",t:" + pokers[i].Type + ",n:" + pokers[i].Num);
            }						
			Debuger.oLLog("Poker is wrong ");
			return myPokerInfo;
			
		}
		// Smaller counts check only the hands that fit: two cards can only pair, three add three
		// of a kind, four add four of a kind and two pairs. Straights and flushes need five cards
		// and are tried only from five up.
		switch(pokers.size){
			case 2:
				op=getOnePair(pokers);
				hc=getHighPoker(pokers);
				if(op.size!=0){
					myPokerInfo.Rtype=CardType.CT_ONEPAIR;
					myPokerInfo.Rcardlist=op;
				}else{
					myPokerInfo.Rtype=CardType.CT_HIGHCARD;
					myPokerInfo.Rcardlist=hc;
				}
				break;
				
			case 3:
				thk=getThreeofKind(pokers);
				op=getOnePair(pokers);
				hc=getHighPoker(pokers);
				if(thk.size!=0){
					myPokerInfo.Rtype=CardType.CT_THREEOFKIND;
					myPokerInfo.Rcardlist=thk;
				}else if(op.size!=0){
					myPokerInfo.Rtype=CardType.CT_ONEPAIR;
					myPokerInfo.Rcardlist=op;
				}else{
					myPokerInfo.Rtype=CardType.CT_HIGHCARD;
					myPokerInfo.Rcardlist=hc;
				}
				break;

			case 4:
				fok=getFourofKind(pokers);
				tp=getTwoPairs(pokers);
				thk=getThreeofKind(pokers);
				op=getOnePair(pokers);
				hc=getHighPoker(pokers);
				if(fok.size!=0){
					myPokerInfo.Rtype=CardType.CT_FOUROFAKIND;
					myPokerInfo.Rcardlist=fok;
					
				}else if(thk.size!=0){
					myPokerInfo.Rtype=CardType.CT_THREEOFKIND;
					myPokerInfo.Rcardlist=thk;
					
				}else if(tp.size!=0){
					myPokerInfo.Rtype=CardType.CT_TWOPAIRS;
					myPokerInfo.Rcardlist=tp;
					
				}else if(op.size!=0){
					myPokerInfo.Rtype=CardType.CT_ONEPAIR;
					myPokerInfo.Rcardlist=op;
					
				}else{
					myPokerInfo.Rtype=CardType.CT_HIGHCARD;
					myPokerInfo.Rcardlist=hc;
					
				}
			
				break;
			
		
			case 5:case 6:case 7:
				// All detectors run first; the if-chain then takes the strongest non-empty one,
				// from straight flush down to high card.
				stf=getStraightFlush(pokers);
				fok=getFourofKind(pokers);
				fh=getFullhouse(pokers);
				fla=getFlush(pokers);
				str=getStraight(pokers);
				thk=getThreeofKind(pokers);
				tp=getTwoPairs(pokers);
				op=getOnePair(pokers);
				hc=getHighPoker(pokers);
				
				if(stf.size!=0){
					Debuger.oLLog ("STRAIGHTFLUSH");
						
					
					// The straight is ordered high to low, so a last card of 10 means ace down to
					// ten; an ace-low straight ends with 5 and stays a straight flush.
					if(stf[4].Num==10){
						myPokerInfo.Rtype=CardType.CT_ROYALFLUSH;					
					}else{
						myPokerInfo.Rtype=CardType.CT_STRAIGHTFLUSH;					
					}
					myPokerInfo.Rcardlist=stf;
					
				}else if(fok.size!=0){
					Debuger.oLLog ("CT_FOUROFAKIND");
					myPokerInfo.Rtype=CardType.CT_FOUROFAKIND;					
					myPokerInfo.Rcardlist=fok;
					
				}else if(fh.size!=0){
					Debuger.oLLog ("CT_FULLHOUSE");
					myPokerInfo.Rtype=CardType.CT_FULLHOUSE;					
					
					myPokerInfo.Rcardlist=fh;
					
				}else if(fla.size!=0){
					Debuger.oLLog ("CT_FLUSH");
					myPokerInfo.Rtype=CardType.CT_FLUSH;					
					
					myPokerInfo.Rcardlist=fla;
					
				}else if(str.size!=0){
					Debuger.oLLog ("CT_STRAIGHT");					
					myPokerInfo.Rtype=CardType.CT_STRAIGHT;					
				
					myPokerInfo.Rcardlist=str;
					
				}else if(thk.size!=0){
					Debuger.oLLog ("CT_THREEOFKIND");					
					myPokerInfo.Rtype=CardType.CT_THREEOFKIND;					
	
					myPokerInfo.Rcardlist=thk;
					
				}else if(tp.size!=0){
					Debuger.oLLog ("CT_TWOPAIRS");					
					myPokerInfo.Rtype=CardType.CT_TWOPAIRS;					
				
					myPokerInfo.Rcardlist=tp;
					
				}else if(op.size!=0){
					Debuger.oLLog ("CT_ONEPAIR");
					myPokerInfo.Rtype=CardType.CT_ONEPAIR;	
				
					myPokerInfo.Rcardlist=op;
					
				}else{
					Debuger.oLLog ("CT_HIGHCARD");					
					myPokerInfo.Rtype=CardType.CT_HIGHCARD;			
				
					myPokerInfo.Rcardlist=hc;
					
				}
				
			break;
			
		}
		
				
		return myPokerInfo;
	}	

	
	/// <summary>
	/// Orders by rank descending: a higher Num comes first, so aces (14) lead.
	/// </summary>
	public static int CardValueComparer(Pokercard x,Pokercard y){

		if(x.Num>y.Num){
			return -1;
		}else if(x.Num<y.Num){
			return 1;
		}else{
			
			return 0;
		}
	}
	
	/// <summary>
	/// Orders by suit number ascending; getFlush uses it to put cards of one suit next to each
	/// other.
	/// </summary>
	public static int CardTypeComparer(Pokercard x,Pokercard y){
		
		if(x.Type>y.Type){
			return 1;
		}else if(x.Type<y.Type){
			return -1;
		}else{
			
			return 0;
		}
	}
	
	
	//返回按牌值从大到小排序的手牌
	public static BetterList<Pokercard > getHighPoker(BetterList<Pokercard> cards)
	{
		// Sorts the caller's list in place as well as returning a copy of all cards in that order.
		cards.Sort(CardValueComparer);		
		BetterList<Pokercard> Hc=new BetterList<Pokercard>();
		for(int i=0;i<cards.size;i++){
			Hc.Add(cards[i]);
		}
		
		return Hc;
	}
		
	//判断手牌是否有一对
	public static BetterList<Pokercard> getOnePair(BetterList<Pokercard> cards){
		
		// After the descending sort equal ranks are adjacent, so the first equal neighbours are
		// the highest pair: 13,9,9,4,4 gives the two 9s. Empty if there is no pair.
		cards.Sort(CardValueComparer);
		
		int size=cards.size;
		int i=0;
		BetterList<Pokercard> P = new BetterList<Pokercard>();
		for(;i<size-1;i++){
			if(cards[i].Num==cards[i+1].Num){
				P.Add(cards[i]);
				P.Add(cards[i+1]);	
				break;
			} 
		}
	
		return P;
	}
	
	//判断手牌是否有三条
	public static BetterList<Pokercard> getThreeofKind(BetterList<Pokercard> cards){

		cards.Sort(CardValueComparer);
		int size=cards.size;
		int i=0;
		BetterList<Pokercard> tk=new BetterList<Pokercard>();
		// In a rank-sorted list, equal first and third cards of a window force the middle one to
		// match, so this finds the highest three of a kind.
		for(;i<size-2;i++){
			if(cards[i].Num==cards[i+2].Num){
				tk.Add(cards[i]);
				tk.Add(cards[i+1]);
				tk.Add(cards[i+2]);
				break;
			}
		}
		

		return tk;
	}

	//判断手牌是否有两对
	public static BetterList<Pokercard> getTwoPairs(BetterList<Pokercard> cards){

		cards.Sort(CardValueComparer);
		int size=cards.size;
		int i=0;
		BetterList<Pokercard> pairs=new BetterList<Pokercard>();
		pairs.Clear();
		// Collects pairs from the top down, skipping both cards of each pair, and stops at two
		// pairs; a three of a kind also yields a pair. For example 13,13,9,8,8,4,4 gives K,K,8,8.
		// Fewer than two pairs returns an empty list.
		while(i<size-1){
			if(cards[i].Num==cards[i+1].Num){
				pairs.Add(cards[i]);
				pairs.Add(cards[i+1]);
				i+=2;
				if(pairs.size==4){
					break;
				}	
			}else i++;
			
		}
		if(pairs.size<4)
		
			pairs.Clear();
		

		return pairs;
	}

	//判断手牌是否有四条
	public static BetterList<Pokercard> getFourofKind(BetterList<Pokercard> cards){
		
		
		cards.Sort(CardValueComparer);
		int size=cards.size;
		int i=0;
		BetterList<Pokercard> fouroKind=new BetterList<Pokercard>();
		// Same adjacency test over a window of four cards.
		for(;i<size-3;i++){
			if(cards[i].Num==cards[i+3].Num){
				fouroKind.Add(cards[i]);
				fouroKind.Add(cards[i+1]);
				fouroKind.Add(cards[i+2]);
				fouroKind.Add(cards[i+3]);
				break;
			}
			
		}
		
		
		return fouroKind;
	}



	//判断是否为顺子
	public static BetterList<Pokercard> getStraight(BetterList<Pokercard> cards){	

        cards.Sort(CardValueComparer);        
        int size = cards.size;
        int i = 0;
        BetterList<Pokercard> straight = new BetterList<Pokercard>();
        if (size < 5) {
            return straight;
        }
        BetterList<Pokercard> distinct = new BetterList<Pokercard>();
        // Duplicate ranks are dropped, keeping the first card of each rank, so a pair inside a run
        // does not break it: 9,8,8,7,6,5 becomes 9,8,7,6,5.
        for (int k = 0; k < size; k++)
        {
            if (distinct.size == 0 || distinct[distinct.size - 1].Num != cards[k].Num)
            {
                distinct.Add(cards[k]);
            }
        }
        // Windows are tried from the top, so the highest five-card run wins and is returned high
        // to low.
        for (; i <= distinct.size - 5; i++)
        {
            if (distinct[i].Num - 1 == distinct[i + 1].Num)
            {
                if (distinct[i + 1].Num - 1 == distinct[i + 2].Num)
                {
                    if (distinct[i + 2].Num - 1 == distinct[i + 3].Num)
                    {
                        if (distinct[i + 3].Num - 1 == distinct[i + 4].Num)
                        {
                            straight.Add(distinct[i]);
                            straight.Add(distinct[i + 1]);
                            straight.Add(distinct[i + 2]);
                            straight.Add(distinct[i + 3]);
                            straight.Add(distinct[i + 4]);
                            break;
                        }
                    }
                }
            }
        }
        // This is the ace-low straight. cards[0] is the highest card, so it must be the ace. indexByRank
        // maps each rank to its first index, and the result is ordered A,2,3,4,5.
        if (straight.size == 0)
        {
            Dictionary<int, int> rankByIndex = new Dictionary<int, int>();
            for (int k = 0; k < size; k++)
            {
                rankByIndex.Add(k, cards[k].Num);
            }
            if (cards[0].Num == 14 && rankByIndex.ContainsValue(5) && rankByIndex.ContainsValue(4) && rankByIndex.ContainsValue(3) && rankByIndex.ContainsValue(2))
            {
                straight.Add(cards[0]);
                Dictionary<int, int> indexByRank = new Dictionary<int, int>();
                foreach (int index in rankByIndex.Keys)
                {
                    if (!indexByRank.ContainsKey(rankByIndex[index]))
                    {
                        indexByRank.Add(rankByIndex[index], index);
                    }
                }
                straight.Add(cards[indexByRank[2]]);
                straight.Add(cards[indexByRank[3]]);
                straight.Add(cards[indexByRank[4]]);
                straight.Add(cards[indexByRank[5]]);

            }
        }
        return straight;
    }


	
	//判断是否为同花
	public static BetterList<Pokercard> getFlush(BetterList<Pokercard> cards){

		// After sorting by suit, a five-card window whose first and last cards share a suit holds
		// five of that suit. The loop runs while i < size - 4, so five cards test one window and
		// seven test three.
		cards.Sort(CardTypeComparer);
	

		int size=cards.size;
		int i=0;
		BetterList<Pokercard> flush=new BetterList<Pokercard>();
		for(;i<size-4;i++){
			if(cards[i].Type==cards[i+4].Type){
				flush.Add(cards[i]);
				flush.Add(cards[i+1]);
				flush.Add(cards[i+2]);
				flush.Add(cards[i+3]);
				flush.Add(cards[i+4]);
				break;
			}
		}



		return flush;

	}
	
	
	//判断是否为同花顺 A
	public static BetterList<Pokercard> getStraightFlush(BetterList<Pokercard> cards){
		int k=0;

		BetterList<Pokercard> temp=new BetterList<Pokercard>();
		BetterList<Pokercard> stf=new BetterList<Pokercard>();
		BetterList<Pokercard> finalStf=new BetterList<Pokercard>();
        // Suit numbers 0 to 4 are tried; each suit with at least five cards is checked for a
        // straight, and a later suit that also has one replaces the earlier result.
        for (; k <= 4; k++)
        {
            temp = getPokersByType(cards, k);
            if (temp.size > 4)
            {
                temp.Sort(CardValueComparer);
                stf = getStraight(temp);
                if (stf.size != 0)
                {
                    finalStf = stf;
                }
            }
        }
        return finalStf;
        

	}
	
	//判断是否为葫芦
	public static BetterList<Pokercard> getFullhouse(BetterList<Pokercard> cards){
		
		int i=0;
		cards.Sort(CardValueComparer);
		int size=cards.size;
		BetterList<Pokercard> FH=new BetterList<Pokercard>();
		// Finds the highest three of a kind, then scans from the top for the first adjacent pair
		// of another rank, which may come from a second triple: 9,9,9,5,5,2,2 gives 9,9,9,5,5. The
		// loop ends once FH is filled; if a triple has no other pair, i jumps ahead and lower
		// triples are tried.
		for(;i< size-2&&FH.size==0;i++){
			if(cards[i].Num==cards[i+2].Num){
				for(int k=0;k<size-1;k++){
					if(cards[k].Num==cards[k+1].Num){
						if(cards[i].Num!=cards[k].Num){							
							FH.Add(cards[i]);
							FH.Add(cards[i+1]);
							FH.Add(cards[i+2]);
							FH.Add(cards[k]);
							FH.Add(cards[k+1]);
							break;
						}						
					}					
				}
				i+=3;
			}
						
		}

		return FH;

	}


    private static BetterList<Pokercard> getPokersByType(BetterList<Pokercard> cards, int type)
    {
        // Keeps the input order and copies only cards whose Type equals type.
        BetterList<Pokercard> pokers = new BetterList<Pokercard>();
        foreach (Pokercard card in cards)
        {
            if (card.Type == type)
            {
                pokers.Add(card);
            }
        }
        return pokers;
    }

    public static string ShowPokerType(AllPokerInfo pokers)
    {
        // Stays null when Rtype matches none of the listed hand types.
        string Str = null;
        switch (pokers.Rtype)
        {
            case CardType.CT_ROYALFLUSH:
                Str = Localization.instance.Get("CardType1");
                break;
            case CardType.CT_STRAIGHTFLUSH:
                Str = Localization.instance.Get("CardType2");
                break;
            case CardType.CT_FOUROFAKIND:
                Str = Localization.instance.Get("CardType3");
                break;
            case CardType.CT_FULLHOUSE:
                Str = Localization.instance.Get("CardType4");
                break;
            case CardType.CT_FLUSH:
                Str = Localization.instance.Get("CardType5");
                break;
            case CardType.CT_STRAIGHT:
                Str = Localization.instance.Get("CardType6");
                break;
            case CardType.CT_THREEOFKIND:
                Str = Localization.instance.Get("CardType7");
                break;
            case CardType.CT_TWOPAIRS:
                Str = Localization.instance.Get("CardType8");
                break;
            case CardType.CT_ONEPAIR:
                Str = Localization.instance.Get("CardType9");
                break;
            case CardType.CT_HIGHCARD:
                Str = Localization.instance.Get("CardType10");
                break;
        }
        return Str;
    }

}
