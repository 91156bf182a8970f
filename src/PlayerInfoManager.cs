/*
 * Drives one seat's widget at the poker table from a bound Player record. Assigning playerInfo
 * unbinds the previous record, shows the place badge and the gift, then binds the Player fields
 * roomchip, vcpid, pos, username and playstate one-way to the setter properties below. Those
 * setters update the chip count, VIP badge, gift button side, avatar and status label. Many states
 * dim the whole seat through tweenAlphaAll. startCount arms a radial countdown that Update
 * advances each frame; stopCount, fadeInWinBorder and showWin end it or swap the avatar for the
 * win border.
 */
using UnityEngine;
using hs.framework.data.binding;
using GardeVio;

public class PlayerInfoManager: MonoBehaviour {

	public UISprite CountdownSprite;
	public UISprite winShowSprite;
	public GameObject head;
	public GameObject giftBtn;
	public UISprite vip;
	public UISysFontLabel NameState;
	public UILabel chips;
	public GameObject bg;
	public PlayerChatPop chatpop;
	/// <summary>
	/// Backing field for playerInfo, null until the first assignment; the countdown, gift click and
	/// win-border code read it without a check.
	/// </summary>
	Player PlayerInfo;
	private bool isStartCount = false;
	/// <summary>
	/// Elapsed share of the countdown as a fraction from 0 to 1, not seconds; maxTime is the length
	/// in seconds and scales frame time into that fraction.
	/// </summary>
	private float currentTime;
	private float maxTime;
	/// <summary>
	/// Set once the half-time warning has played for the current countdown; startCount clears it.
	/// </summary>
	private bool  isNoticed = false;
    /// <summary>
    /// Gift id last shown on the gift button; showGift compares against it so the same gift is not
    /// set up twice, and Start keeps the button visible only when it is non-null.
    /// </summary>
    string gift_pid;
    public UISprite num_sprite;

	public Player playerInfo {
		get {
			return PlayerInfo;
		}
		set {
			// Unbinding the old record first keeps its later changes from still driving this seat
			// after the swap.
			if(PlayerInfo != null) {
				Binding.unbind(PlayerInfo, this);				
			}
			PlayerInfo = value;
            // The new value must not be null, because nplace is read before any check. Places 1 to
            // 6 show a badge whose sprite name depends on language, for example place 3 in en_US
            // gives icon_num_3_en, and set the state to PA_TAOTAI, which dims the seat; 0,
            // negatives and 7 upward hide the badge.
            if (PlayerInfo.nplace < 7 && PlayerInfo.nplace > 0)
            {
                num_sprite.gameObject.SetActive(true);
                if (Localization.instance.currentLanguage == "en_US")
                {
                    num_sprite.spriteName = "icon_num_" + PlayerInfo.nplace + "_en";
                }
                else {
                    num_sprite.spriteName = "icon_num_" + PlayerInfo.nplace + "_ch";
                }
                setPlayerState = PlayerState.PA_TAOTAI;
            }
            else {
                num_sprite.gameObject.SetActive(false);
            }
            // Gift errors are logged and swallowed so that the binding below still runs.
            try {
                showGift();
            }
            catch (System.Exception e) {
                Debuger.oLLogException(e);
            }			
			// Each pair maps a Player field name to the property of this class that receives it,
			// in one direction only, from record to widget.
			Binding.bind(PlayerInfo, this, DataUtil.Hash(new object[]{"roomchip", "setChip",
					"vcpid", "setVcpid",
					"pos", "setPostion",
					"username", "setHead",
					"playstate", "setPlayerState"}), BindingMode.ONE_WAY);
		}
	}

	/// <summary>
	/// Fades every seat part to alpha over time seconds; the background stops at 90 percent of it,
	/// so alpha 0.5 gives 0.45 on bg.
	/// </summary>
	public void tweenAlphaAll(float time,float alpha) {
		TweenAlpha.Begin(bg,time,alpha*0.9f);
		TweenAlpha.Begin(head, time, alpha);
        // ut is the avatar's loaded texture and is null until loaded, so it is only tweened when
        // present.
        if (head.GetComponent<FPBitmap>().ut != null)
        {
            TweenAlpha.Begin(head.GetComponent<FPBitmap>().ut.gameObject, time, alpha);
        }
		TweenAlpha.Begin(vip.gameObject, time, alpha);
		TweenAlpha.Begin(chips.gameObject, time, alpha);
		TweenAlpha.Begin(NameState.gameObject, time, alpha);
		TweenAlpha.Begin(giftBtn.transform.parent.gameObject, time , alpha);
	}
	
	public void changeUIToGray() {
		
	}      

    private void SetNickName()
    {
        // For the local player, matched by uid, the label comes from PlayerPrefs FullName when
        // Configs.is_ver is 0 and from the nickname otherwise; other players always show their
        // nickname.
        if (playerInfo.uid == HallInfo.instance.player.uid)
        {
            if (Configs.is_ver != 0)
            {
                NameState.Text = PlayerInfo.nickname;
            }
            else {
                NameState.Text = PlayerPrefs.GetString("FullName");
            }
            
        }
        else {
            NameState.Text = PlayerInfo.nickname;
        }
    }



	public PlayerState setPlayerState {
		set {
			PlayerState state = value;
			// Every state first resets the label colour to white. Call, check, fold, raise,
			// all-in, leave and the blinds show a localized action word. Sit-down, new join, fold,
			// leave and PA_TAOTAI dim the seat to 0.5, and the other action states keep the
			// current alpha. PA_NULL and unlisted states restore the nickname at full alpha, while
			// PA_NN restores it without touching alpha.
			NameState.color = Color.white;
			switch(state) {
                case PlayerState.PA_SITDOWN: // sitDown
                    SetNickName();
                    tweenAlphaAll(0f,0.5f);
				break;
				case PlayerState.PA_NEWJOIN: //new joinin
                    SetNickName();
                    tweenAlphaAll(0f, 0.5f);
                break;
				case PlayerState.PA_CALL: //call
					NameState.Text = Localization.instance.Get("call");
				break;
				case PlayerState.PA_CHECK: //check
                    NameState.Text = Localization.instance.Get("pass");
				break;
			case PlayerState.PA_FOLD: //fold
					NameState.Text = Localization.instance.Get("giveup");
                    tweenAlphaAll(0f, 0.5f);
				break;
				case PlayerState.PA_RAISE: //raise
					NameState.Text = Localization.instance.Get("addchip");
				break;
				case PlayerState.PA_ALLIN: //allin
					NameState.Text = Localization.instance.Get("allin");
				break;
                case PlayerState.PA_LEAVE: //leave
                    NameState.Text = Localization.instance.Get("Temleave");
                    tweenAlphaAll(0f, 0.5f);
				break;
				case PlayerState.PA_SB: // small blind
					NameState.Text = Localization.instance.Get("smallblind");
				break;
				case PlayerState.PA_BB: // big blind
					NameState.Text = Localization.instance.Get("bigblind");
				break;
                case PlayerState.PA_NN:
                    SetNickName();
                break;
				case PlayerState.PA_NULL:
                    SetNickName();
					tweenAlphaAll(0f,1f);
				break;
                // Leaves the label text as it is and only dims the seat.
                case PlayerState.PA_TAOTAI:
                    tweenAlphaAll(0f, 0.5f);
                     break;
				default:
                    SetNickName();
					tweenAlphaAll(0f,1f);
				break;
			}			
		}
	}
	
	public string setHead {
		set {            
            // Kimi and Cindy use sprites of the same names; any other username is appended to
            // Configs.HttpServerAvatarUrl and the image is loaded through FPBitmap.
            if (value.Equals("Kimi"))
            {
                head.GetComponent<UISprite>().spriteName = "Kimi";
            }
            else if (value.Equals("Cindy"))
            {
                head.GetComponent<UISprite>().spriteName = "Cindy";
            }
            else {
                FPBitmap sprite = head.GetComponent<FPBitmap>();
                sprite.isReplace = true;
                // The loaded image sits at the head's local position moved 5 units along z, scaled
                // to 90 by 90.
                sprite.MyPostion = new Vector3(head.transform.localPosition.x, head.transform.localPosition.y, head.transform.localPosition.z - 5);
                sprite.MyScale = new Vector3(90, 90, 1);
                sprite.imageUrl = Configs.HttpServerAvatarUrl + value + "&type=large";
            }
            
		}
	}

	public int setPostion {
		set        {
			int p = value;			
            // The gift button sits 80 units right or left of the seat by local seat index: in a
            // 9-seat room indexes above 5 go right, in a 5-seat room indexes above 3. For example
            // local index 7 of 9 gives x = 80. Other room sizes leave the button where it is.
            if (GamePositionManager.RoomNum == 9)
            {
                if (GamePositionManager.getLocalPos(p, false) > 5)
                    giftBtn.transform.localPosition = new Vector3(80, 0, 0);
                else
                    giftBtn.transform.localPosition = new Vector3(-80, 0, 0);
            }
            else if (GamePositionManager.RoomNum == 5)
            {
                if (GamePositionManager.getLocalPos(p, false) > 3)
                    giftBtn.transform.localPosition = new Vector3(80, 0, 0);
                else
                    giftBtn.transform.localPosition = new Vector3(-80, 0, 0);
            }
			
		}
	}

    public int setVip
    {
		set {
            // Only toggles the badge; the sprite name is left as it was.
            vip.enabled = false;
                if (value > 0)
                {
                    vip.enabled = true;
                }
		}
	}

	public int setVcpid {
		set {
			// Hidden for level 0 or below; otherwise the sprite becomes vip_ plus the level, such
			// as vip_3, resized to its pixel size.
			vip.enabled = false;
			if(value > 0) {
                vip.enabled = true;
                vip.spriteName = "vip_" + value.ToString();
                vip.MakePixelPerfect();
			}
			
		}
	}

	public long setChip {
		set {
            // Amounts under 10000 show as plain digits, such as 9999; larger ones go through
            // NumberUtil.formatLongNumber with 2 as its second argument.
            if (value < 10000)
            {
                chips.text = value.ToString();
            }
            else {
                chips.text = NumberUtil.formatLongNumber(value.ToString(), 2);
            }			
		}
	}
	
	public void startCount(int inMaxTime,int inCurrentTime) {
		CountdownSprite.enabled = true;
		maxTime = inMaxTime;
		// Starts from the share already used, so 10 of 20 seconds gives 0.5 and the ring begins
		// half empty.
		currentTime = (float) inCurrentTime/(float) inMaxTime;
		isStartCount = true;
		isNoticed = false;
		CountdownSprite.color = new Color(1f,1f,1f,1f);
        flashCount = 0;
	}
	
	public void stopCount() {
		isStartCount = false;
		
		CountdownSprite.fillAmount = 0;
		CountdownSprite.enabled = false;
		CountdownSprite.color = new Color(1f,1f,1f,1f);
        flashCount = 0;
        // Only the local player's timer plays the warning sound, so only that seat stops it.
        if (playerInfo.isMe)
            SoundsManager.STOP_TIME_NOTICE();
	}
	
	void Awake(){
		tweenAlphaAll(0, 1f);
	}
	
	void Start () {
		CountdownSprite.enabled = false;
		winShowSprite.alpha = 0;
        UIEventListener.Get(giftBtn).onClick = OnGiftClick;
        // If showGift has already recorded a gift, the button stays visible; otherwise it is
        // hidden until one arrives.
        giftBtn.SetActive(gift_pid != null);
	}

    void OnGiftClick(GameObject go) {        
        GiftPanelController.loadGIft(PlayerInfo.username);
    }
    public void showGift()
    {
        // Runs only for a gift id that is new, non-null and not "0"; repeating the shown id falls
        // to the else branch.
        if (PlayerInfo != null && gift_pid!=PlayerInfo.gift && PlayerInfo.gift != null && !PlayerInfo.gift.Equals("0"))
        {
            Debuger.oLLog("showGift");
            gift_pid = PlayerInfo.gift;
            GiftItem gift = GetComponent<GiftItem>();
            
            // On first use the button's UISprite is removed at once and replaced by a UITexture
            // that becomes the gift icon, which later gifts reuse.
            if (gift.icon == null)
            {
                gift.largeCarKey = true;
                Object.DestroyImmediate(giftBtn.GetComponent<UISprite>());
                giftBtn.AddComponent<UITexture>();
                gift.icon = giftBtn.GetComponent<UITexture>();
            }
            gift.icon.enabled = true;
            giftBtn.SetActive(true);
            giftBtn.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0);

            // Gift data is attached only when the hall's gift list is loaded and holds the id;
            // otherwise the icon is enabled without data.
            if (HallInfo.instance.giftlistSort != null && HallInfo.instance.giftlistSort.ContainsKey(gift_pid))
            {
                gift.data = HallInfo.instance.giftlistSort[gift_pid];
            }
        }
        else {
            if (giftBtn.GetComponent<UISprite>() != null)
            {
                giftBtn.GetComponent<UISprite>().enabled = true;
            }
        }
    }
	
	public void fadeInWinBorder() {
		TweenAlpha.Begin(winShowSprite.gameObject, 0.2f, 1f);
        // Turns on the seat's lamp, keyed by local seat index, only if it is not already lit; then
        // hides the avatar under the border and ends the countdown.
        if (!GameLightManager.gameLight.judgePosLight(GamePositionManager.getLocalPos(PlayerInfo.pos, false)))
        {
            GameLightManager.gameLight.turnOn(GamePositionManager.getLocalPos(PlayerInfo.pos, false));
        }
		TweenAlpha.Begin(head, 0.2f, 0f);
        if (head.GetComponent<FPBitmap>().ut != null)
        {
            TweenAlpha.Begin(head.GetComponent<FPBitmap>().ut.gameObject, 0.2f, 0f);
        }
		stopCount();
	}
	
	public void fadeOutWinBorder() {
        GameLightManager.gameLight.turnOff(GamePositionManager.getLocalPos(PlayerInfo.pos, false));
        TweenAlpha.Begin(winShowSprite.gameObject, 0.2f, 0f);
		
		TweenAlpha.Begin(head, 0.2f, 1f);
        if (head.GetComponent<FPBitmap>().ut != null)
        {
            TweenAlpha.Begin(head.GetComponent<FPBitmap>().ut.gameObject, 0.2f, 1f);
        }
		
	}
	
	public void showWin(CardType type,bool isWin=true) {
		if (isWin)
			fadeInWinBorder ();
		else {
			// A loser only hides the avatar: no border, no lamp, and the countdown is not stopped.
			TweenAlpha.Begin(head, 0.2f, 0f);
            if (head.GetComponent<FPBitmap>().ut != null)
            {
                TweenAlpha.Begin(head.GetComponent<FPBitmap>().ut.gameObject, 0.2f, 0f);
            }
		}
		// Uses the same CardType1 to CardType10 keys as PokerManager.ShowPokerType; an unlisted
		// type leaves the label unchanged.
		switch (type) {
		case CardType.CT_ROYALFLUSH:
			NameState.Text = Localization.instance.Get("CardType1");
			break;
		
		case CardType.CT_STRAIGHTFLUSH:
			NameState.Text = Localization.instance.Get("CardType2");
			break;
		
		case CardType.CT_FOUROFAKIND:
			NameState.Text = Localization.instance.Get("CardType3");
			break;
		
		case CardType.CT_FULLHOUSE:
			NameState.Text = Localization.instance.Get("CardType4");
			break;
		
		case CardType.CT_FLUSH:
			NameState.Text = Localization.instance.Get("CardType5");
			break;
		
		case CardType.CT_STRAIGHT:
			NameState.Text = Localization.instance.Get("CardType6");
			break;

		case CardType.CT_THREEOFKIND:
			NameState.Text = Localization.instance.Get("CardType7");
			break;
		
		case CardType.CT_TWOPAIRS:
			NameState.Text = Localization.instance.Get("CardType8");
			break;
		
		case CardType.CT_ONEPAIR:
			NameState.Text = Localization.instance.Get("CardType9");
			break;
		
		case CardType.CT_HIGHCARD:
			NameState.Text = Localization.instance.Get("CardType10");
			break;
		}
	}
	
	void OnClick() {
        // The table prefab is loaded only when no table instance exists yet, then this seat's
        // player is passed to UserTableInfo.setTableUsername.
        if (UserTableInfo.onlyone == null)
        {
            UserTableInfo.perfab = Resources.Load("personTablePrefab") as GameObject;
        }
		UserTableInfo.setTableUsername(playerInfo, true);
	}

    public void closeWin()
    {
        fadeOutWinBorder();
    }

    private int flashCount = 0;
	public void Update () {
		if (isStartCount) {
			// Adds elapsed seconds divided by the length, so with maxTime 20 one second adds 0.05
			// and the fill shrinks linearly to 0 over the remaining time.
			currentTime+=Time.deltaTime*1f/maxTime;

			float remaining = 1f - currentTime;
			CountdownSprite.fillAmount = remaining;

            // The warning plays once, on the first frame past half the time, and only for the
            // local player.
            if (!isNoticed && currentTime > 0.5f)
            {
				isNoticed = true;
                if (playerInfo.isMe)
                    SoundsManager.TIME_NOTICE();
            }

            // Counting stops at zero fill; the ring stays visible until stopCount hides it.
            if (remaining <= 0)
            {
                isStartCount = false;
            }
		}	
	}
}
