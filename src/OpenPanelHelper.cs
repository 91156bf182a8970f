using UnityEngine;


/// <summary>
/// 弹出panel的静态类
/// </summary>
public class OpenPanelHelper : MonoBehaviour {
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		/// <summary>
		/// 显示PopupBox
		/// </summary>
		/// <param name="strMsg">提示消息</param>
		/// <param name="sngRank">数字5,3,1跟普通</param>
		/// <returns></returns>
		public static GameObject openPopupBox(string strMsg, int sngRank,GameObject target=null,string okFunName="",string okBtnName="",string noFunName="",string noBtnName="")		
		{
				// The popup goes under the anchor's parent rather than the anchor itself.
				GameObject gobj = FPanelHelper.loadSource("PopupBox",FPanelHelper.mAnchor.parent);
				gobj.transform.localPosition = new Vector3(0,0,-35);
				// The prefab must carry a PopupBox. Omitted optional arguments arrive as null or
				// empty strings.
				gobj.GetComponent<PopupBox>().updateUI(strMsg, sngRank,target,okFunName,okBtnName,noFunName,noBtnName);
				return gobj;
		}

		//加载购买筹码 快速充值界面
		public static void openBuyChips()
		{
			// Opens as a sub-panel added over the current one.
			FPanelHelper.createNewPanel ("Hall/BuyChipPanel", FPanelHelper.MoveType.SubAdd);
		}

}
