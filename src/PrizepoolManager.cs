/*
 * Shows the table's pots as a row of copies of the Prizepool prefab, one per amount in the pool
 * list. initItem either animates bet chips to the centre and shows the pots half a second later,
 * or shows them at once. showPools creates, reuses or destroys pot objects to match the list.
 * Socket handling is paused in initItem and resumed when showPools finishes, or at once when there
 * is nothing to show.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizepoolManager : MonoBehaviour
{
	
    public static GameObject Prizepool;
	/// <summary>
	/// Keyed by pool index; showPools keeps the keys contiguous from 0, so Count is also the first
	/// index without a pot.
	/// </summary>
	public static Dictionary<int, GameObject> sidePots = new Dictionary<int, GameObject>();
	/// <summary>
	/// Eight slots, so the layout handles at most eight pools.
	/// </summary>
	public static Vector3[] PotPos = new Vector3[8];
	public long totalPools = 0;

	void OnDestroy()
	{
		sidePots.Clear ();		
		Prizepool = null;
	}

    void loadPrizePool()
    {
        Prizepool = Resources.Load("Prizepool") as GameObject;
    }

	// Use this for initialization
	void Awake ()
    {
        loadPrizePool();
	    instance = this;
	    
	}
    private int start;
	public static PrizepoolManager instance;
	private BetterList<long> pools;
	public void initItem(BetterList<long> pools,bool isDirect = false)
	{
		totalPools = 0;
        THSocketHandler.pause = true;
		this.pools = pools;
		int poolSize = pools.size;
        int tempSize = 0;
		for (int i = 0; i < pools.size; i++) {
			totalPools += pools[i];
						
		}

        if (!isDirect)
        {//第一次开局
            // Chips move to the pot row at y 130 over 0.5 s; seats still in the hand get PA_NN so
            // their action word turns back into the nickname; pots appear and chips are destroyed
            // when the move ends.
            Vector3 chipPos = new Vector3(0, 130, 0);
            if (RoomPlayersManager.BetChipList.Count > 0)
            {
                SoundsManager.COLLECT_ALL_CHIPS();
            }

            foreach (KeyValuePair<int, GameObject> betChip in RoomPlayersManager.BetChipList)
            {
                TweenPosition tp = TweenPosition.Begin(betChip.Value, 0.5f, chipPos);
                tp.method = UITweener.Method.EaseInOut;
            }

            foreach (PlayerInfoManager seat in RoomPlayersManager.SeatList.Values)
            {
                if (seat.playerInfo.playstate != PlayerState.PA_LEAVE && seat.playerInfo.playstate != PlayerState.PA_FOLD)
                {
                    seat.setPlayerState = PlayerState.PA_NN;
                }
            }

            FrameDelayCall.AddTime(showPools, 0.5f, this);
            FrameDelayCall.AddTime(RoomPlayersManager.destroyBetChips, 0.5f, this);
        }
        else {
            //如果有变化
            if (poolSize != tempSize)
            {
                showPools();
                tempSize = pools.size;
            }
            else
            {
                THSocketHandler.pause = false;
            }
            
        }
	}

    public void showPoolsToOne() {
        // The step i--, i++ keeps i at 1, so each pass adds the second pool to the first and
        // removes it until one remains: 100, 50, 20 becomes 150, 20, then 170.
        for (int i = 1; i < pools.size; i--, i++)
        {
            pools[0] += pools[i];
            pools.RemoveAt(i);
        }
        showPools();
    }

	private void showPools(){
        int poolsSize = pools.size;
        int maxSize = Mathf.Max(poolsSize,sidePots.Count);
        // Pots are 130 apart for up to five pools, otherwise 88 apart at 0.7 scale, centred on x
        // 0: three pools give start -130 and x at -130, 0 and 130.
        int wx = poolsSize <= 5 ? 130 : 88;
        int allWidth = (poolsSize - 1) * wx;
        start = -allWidth >> 1;
		for (int i = 0; i < maxSize; i++) {
            // Pots left over from a longer earlier list are destroyed.
            if (i >= poolsSize)
            {
                Destroy(sidePots[i]);
                sidePots.Remove(i);
                
                continue;
            }

			GameObject sidePot;
			if(i >= sidePots.Count)
			{
                if (Prizepool == null)
                {
                    loadPrizePool();
                }
                sidePot = Instantiate(Prizepool)as GameObject;
			
				sidePot.transform.parent = transform;
				sidePots.Add(i,sidePot);
				
			}else{
				
				sidePot = sidePots[i];
			}

            if (poolsSize <= 5)
            {
                sidePot.transform.localScale = Vector3.one;
            }
            else {
                sidePot.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            }
			Vector3 position = new Vector3(start + i * wx, 130, 0);
			
			sidePot.transform.localPosition = position;
			PotPos[i] = position;
			sidePot.GetComponent<BetChip>().value = pools[i];
		}
        THSocketHandler.pause = false;
		
	}
}
