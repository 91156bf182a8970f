/*
 * Fills one row of a player statistics display from a key and a value string. SetData localizes
 * the key into the title, colors or tags the value by number ranges set for each key, then lays
 * the row out by LineType. MAIN rows instead clear the value and pick a player-class sprite by
 * matching the value against localized type names; a literal vip value swaps in a button that
 * opens the VIP panel. vipDisable overwrites the value with a localized private notice. SetData
 * always rewrites label.text, so vipDisable has to be set after SetData to stay visible.
 */
using UnityEngine;

public class DataLine:MonoBehaviour{
	public UILabel title;
	public UILabel label;
    private bool _vipdisable = false;
    /// <summary>
    /// Setting this to false changes nothing on screen; the label keeps whatever SetData, or an
    /// earlier true, left there.
    /// </summary>
    public bool vipDisable{
        get { return _vipdisable; }
        set { _vipdisable = value;
            if (_vipdisable) {
                label.text = Localization.Localize("vip_private");
                label.color = new Color(0.3f, 0f, 0f, 1);
            } else {

            }
        }
    }

	public UISprite icon;
    public UISprite joinvip;
    public UISprite[] pokers;
	public UISprite userclass;
	/// <summary>
	/// MAIN styles a header row with the icon and class sprite, SUB hides the icon and appends a
	/// colon to the title, and SUB_VIP appends the colon but leaves the icon as it is.
	/// </summary>
	public enum LineType{MAIN,SUB,SUB_VIP};
	private LineType defaultType=LineType.SUB;
	public UIAtlas _atlas;
	 /// <summary>
	 /// Unity runs Start once, before the row's first frame update. If SetData ran first on a fresh
	 /// instance, this hides a VIP button that SetData had shown.
	 /// </summary>
	 public void Start()
	 {
         joinvip.enabled = false;
	}
    /// <summary>
    /// Closes the table user window only when FPanelHelper reports a current panel size of 0, then
    /// opens the VIP info panel as a sub panel in either case.
    /// </summary>
    private void OnVipClick(GameObject go) {
        if (UserTableInfo.onlyone != null && FPanelHelper.currentFPanel.size == 0) {
            UserTableInfo.onlyone.closeWindow();
        }
        FPanelHelper.createNewPanel("vip/VipInfoPanel", FPanelHelper.MoveType.SubAdd);
    }
	/// <summary>
	/// Key t selects both the localized title and the coloring rule for l. For vp, pfr, af and
	/// wtsd, l must parse as one float; for threebet, stl and cb it must be two floats joined by
	/// '|'. Otherwise float.Parse throws and the row is left half set. Keys with no case show l
	/// uncolored. Example: SetData("pfr", "15", LineType.SUB) colors 15 green because it falls in
	/// 10 to 20, and the title gets a trailing colon.
	/// </summary>
	public void SetData(string t,string l,LineType tp)
	{
		defaultType=tp;
		title.text=Localization.Localize(t);
        switch (t){
            case "vp":
                // Red means above 0 but under 5, or over 80; white is 50 to 80 and exactly 0;
                // green is 14 to 50. Values from 5 up to 14, or negative values, match no branch
                // and keep the label's previous color. Example: 3 gives red, 30 green, 60 white.
                if (float.Parse(l) < 5 && float.Parse(l) > 0 || float.Parse(l) > 80){label.color = Color.red;}
                else if (float.Parse(l) >= 50 && float.Parse(l) <= 80) { label.color = Color.white; }
                else if (float.Parse(l) >= 14 && float.Parse(l) <= 50) { label.color = Color.green; }
                else if (float.Parse(l) == 0) { label.color = Color.white; }
                label.text = l;
                break;
            case "pfr":
                // Same pattern with bounds 3, 10, 20 and 32. Example: 2 gives red, 5 white, 15
                // green, 40 red. Values over 20 up to 32 match no branch.
                if (float.Parse(l) < 3 && float.Parse(l) > 0 ||  float.Parse(l) > 32) { label.color = Color.red; }
                else if (float.Parse(l) >=3 && float.Parse(l) <10 ) { label.color = Color.white; }
                else if (float.Parse(l) >= 10 && float.Parse(l) <= 20) { label.color = Color.green; }
                else if (float.Parse(l) == 0) { label.color = Color.white; }
                label.text = l;
                break;
            case "af":
                // The ratio ×100 (UserTableInfo). Example: 50 gives red, 100 gives white, 250 gives
                // green, 700 gives white, 1200 gives red.
                if (float.Parse(l) < 80 && float.Parse(l) > 0 ||  float.Parse(l) > 1000) { label.color = Color.red; }
                else if (float.Parse(l) >= 80 && float.Parse(l) <140 ||  float.Parse(l) > 400 && float.Parse(l) <= 1000) { label.color = Color.white; }
                else if (float.Parse(l) >= 140 && float.Parse(l) <= 400) { label.color = Color.green; }
                else if (float.Parse(l) == 0) { label.color = Color.white; }
                label.text = l;
                break;
            // Two-part values are colored per half with NGUI inline color tags ([RRGGBB]text[-])
            // instead of label.color, since one label color cannot mark the halves differently.
            // Example: "12|40" gives a green 12 (10 to 20) and a green 40 (30 to 50) joined by
            // '|'.
            case "threebet":
                string str = l;
                string[] strlist = str.Split('|');
                if (float.Parse(strlist[0]) < 3 && float.Parse(strlist[0]) > 0 || float.Parse(strlist[0]) > 20) { s1 = "[FF0000]" + strlist[0] + "[-]"; }
                else if (float.Parse(strlist[0]) >= 3 && float.Parse(strlist[0]) < 10) { s1 = "[FFFFFF]" + strlist[0] + "[-]"; }
                else if (float.Parse(strlist[0]) >= 10 && float.Parse(strlist[0]) <= 20) { s1 = "[32CD32]" + strlist[0] + "[-]"; }
                else if (float.Parse(strlist[0]) == 0) { s1 = "[FFFFFF]" + strlist[0] + "[-]"; }
                // The second half uses its own bounds: under 10 or over 70 is red, 10 to 30 and 50
                // to 70 are white, and 30 to 50 is green.
                if (float.Parse(strlist[1]) < 10 && float.Parse(strlist[1]) > 0 || float.Parse(strlist[1]) > 70) { s2 = "[FF0000]" + strlist[1] + "[-]"; }
                else if (float.Parse(strlist[1]) >= 10 && float.Parse(strlist[1]) < 30 || float.Parse(strlist[1]) > 50 && float.Parse(strlist[1]) <= 70) { s2 = "[FFFFFF]" + strlist[1] + "[-]"; }
                else if (float.Parse(strlist[1]) >= 30 && float.Parse(strlist[1]) <= 50) { s2 = "[32CD32]" + strlist[1] + "[-]"; }
                else if (float.Parse(strlist[1]) == 0) { s2 = "[FFFFFF]" + strlist[1] + "[-]"; }
                // The rebuilt string replaces l, so the assignment after the switch shows the
                // tagged text.
                l = s1 + "|" + s2;
                break;
            // Example: "20|60" gives a green 20 (15 to 30) and a white 60 (over 50 up to 70).
            case "stl":
                string stl = l;
                string[] strstl = stl.Split('|');
                if (float.Parse(strstl[0]) < 10 && float.Parse(strstl[0]) > 0 || float.Parse(strstl[0]) > 50) { s1 = "[FF0000]" + strstl[0] + "[-]"; }
                else if (float.Parse(strstl[0]) >= 10 && float.Parse(strstl[0]) < 15 || float.Parse(strstl[0]) > 30 && float.Parse(strstl[0]) <= 50) { s1 = "[FFFFFF]" + strstl[0] + "[-]"; }
                else if (float.Parse(strstl[0]) >= 15 && float.Parse(strstl[0]) <= 30) { s1 = "[32CD32]" + strstl[0] + "[-]"; }
                else if (float.Parse(strstl[0]) == 0) { s1 = "[FFFFFF]" + strstl[0] + "[-]"; }
                if (float.Parse(strstl[1]) < 10 && float.Parse(strstl[1]) > 0 || float.Parse(strstl[1]) > 70) { s2 = "[FF0000]" + strstl[1] + "[-]"; }
                else if (float.Parse(strstl[1]) >= 10 && float.Parse(strstl[1]) < 30 || float.Parse(strstl[1]) > 50 && float.Parse(strstl[1]) <= 70) { s2 = "[FFFFFF]" + strstl[1] + "[-]"; }
                else if (float.Parse(strstl[1]) >= 30 && float.Parse(strstl[1]) <= 50) { s2 = "[32CD32]" + strstl[1] + "[-]"; }
                else if (float.Parse(strstl[1]) == 0) { s2 = "[FFFFFF]" + strstl[1] + "[-]"; }
                l = s1 + "|" + s2;
                break;
            // Example: "25|20" gives a white 25 (over 20 up to 30) and a green 20 (15 to 25).
            case "cb":
                string cb = l;
                string[] strcb = cb.Split('|');
                if (float.Parse(strcb[0]) < 5 && float.Parse(strcb[0]) > 0 || float.Parse(strcb[0]) > 30) { s1 = "[FF0000]" + strcb[0] + "[-]"; }
                else if (float.Parse(strcb[0]) >= 5 && float.Parse(strcb[0]) < 8 || float.Parse(strcb[0]) > 20 && float.Parse(strcb[0]) <= 30) { s1 = "[FFFFFF]" + strcb[0] + "[-]"; }
                else if (float.Parse(strcb[0]) >= 8 && float.Parse(strcb[0]) <= 20) { s1 = "[32CD32]" + strcb[0] + "[-]"; }
                else if (float.Parse(strcb[0]) == 0) { s1 = "[FFFFFF]" + strcb[0] + "[-]"; }
                if (float.Parse(strcb[1]) < 10 && float.Parse(strcb[1]) > 0 || float.Parse(strcb[1]) > 70) { s2 = "[FF0000]" + strcb[1] + "[-]"; }
                else if (float.Parse(strcb[1]) >= 10 && float.Parse(strcb[1]) < 15 || float.Parse(strcb[1]) > 25 && float.Parse(strcb[1]) <= 70) { s2 = "[FFFFFF]" + strcb[1] + "[-]"; }
                else if (float.Parse(strcb[1]) >= 15 && float.Parse(strcb[1]) <= 25) { s2 = "[32CD32]" + strcb[1] + "[-]"; }
                else if (float.Parse(strcb[1]) == 0) { s2 = "[FFFFFF]" + strcb[1] + "[-]"; }
                l = s1 + "|" + s2;
                break;
            // Example: 8 gives red, 15 gives white and 70 gives red.
            case "wtsd":
                if (float.Parse(l) < 10 && float.Parse(l) > 0 || float.Parse(l) > 60) { label.color = Color.red; }
                else if (float.Parse(l) >= 10 && float.Parse(l) < 25 || float.Parse(l) > 25 && float.Parse(l) <= 60) { label.color = Color.white; }
                else if (float.Parse(l) >= 25 && float.Parse(l) <= 35) { label.color = Color.green; }
                else if (float.Parse(l) == 0) { label.color = Color.white; }
                label.text = l;
                break;
        }
        // This runs for every key, so a key with no case still shows l exactly as given.
        label.text = l;
        // Reset here so that a reused row shows the VIP button only when its current value is vip.
        joinvip.enabled = false;
		switch(tp){
			case LineType.MAIN:
				{
				icon.enabled=true;
				// The 28-unit shift is added to the current position, so each MAIN call on the
				// same row moves the title further right.
				Vector3 v=title.transform.localPosition;
				v.x+=28;
				title.transform.localPosition=v;
				title.transform.localScale=new Vector3(26,26,1);
				label.transform.localScale=new Vector3(18,18,1);
				title.color=new Color(1,1,1,1);
                label.color = new Color(0.8f, 0.8f, 0.8f, 1);
                // MAIN rows show no value text. Below, l is only used to choose the class sprite
                // or the VIP button.
                label.text = string.Empty;
					userclass.enabled=true;
					userclass.atlas=_atlas;

				// Compares l with each localized user type name in turn; a value that matches none
				// disables the class sprite.
				if(l.Equals(Localization.Localize("data_usertype0"))){
					userclass.spriteName="wenhao";
				}else if(l.Equals(Localization.Localize("data_usertype1"))){
					userclass.spriteName="jiaozhang"; 
				}else if(l.Equals(Localization.Localize("data_usertype2"))){
                    // For the third type, task 2005 is reported through TaskSocketHandler when the
                    // logged-in player's username equals the table user's name.
                    if (GardeVio.HallInfo.instance.player.username.Equals(UserTableInfo.onlyone.tableUsername)) {
                        TaskSocketHandler.onlyone.notificationTask(2005);
                    }
					userclass.spriteName="fengzi";
				}else if(l.Equals(Localization.Localize("data_usertype3"))){
					userclass.spriteName="shayu";
				}else if(l.Equals(Localization.Localize("data_usertype4"))){
					userclass.spriteName="jinruo";
				}else if(l.Equals(Localization.Localize("data_usertype5"))){
					userclass.spriteName="yanshi";
				}else if(l.Equals(Localization.Localize("data_usertype6"))){
					userclass.spriteName="gantan";
				}else if(l.Equals(Localization.Localize("data_usertype7"))){
					userclass.spriteName="songruo";
				}else {
					userclass.enabled=false;
				} 
				// Resizes the sprite to match the sprite name that may have just changed.
				userclass.MakePixelPerfect();
                // A literal, unlocalized vip value hides the value label behind the join button.
                // The handler is assigned rather than added, so repeated calls keep one listener.
                if (l == "vip") {
                    joinvip.enabled = true;
                    label.enabled = false;
                    UIEventListener.Get(joinvip.gameObject).onClick = new UIEventListener.VoidDelegate(OnVipClick);
                }
				}
			break;
			case LineType.SUB:
				icon.enabled=false;
				title.text+=":";
			break;
            case LineType.SUB_VIP:
				title.text+=":";
			break;
		}

	}
	
	void Update () {
	}

	/// <summary>
	/// s1 and s2 hold the tagged halves built in the two-part cases until they are joined back into
	/// l.
	/// </summary>
	string tt,ll,s1,s2;
}
