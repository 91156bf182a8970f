/*
 * Builds a scripted tutorial hand as a fixed sequence of TeachData records, each pairing a numeric
 * Head with a JSON Msg, but only when HallButtons.IsTeach is set at Awake. Records are grouped
 * into steps. The first group stays in Step1, and the next fourteen are appended to TeacherList in
 * order. TeacherConent receives one localized text per listed step. The instance stores itself in
 * the static data field, so other code can reach the arrays after Awake.
 */
using UnityEngine;
using System.Collections;

public class TeacherData : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake wins.
	/// </summary>
	public static TeacherData data;
	/// <summary>
	/// Always sized to four, but its slots stay null and both lists stay empty when IsTeach is
	/// false.
	/// </summary>
	public TeachData[] Step1=new TeachData[4];	
	/// <summary>
	/// Holds TeachData[] arrays in step order, starting with Step2, so readers must cast each
	/// element back to TeachData[].
	/// </summary>
	public ArrayList TeacherList=new ArrayList();
	public BetterList<string> TeacherConent= new BetterList<string>();

	void Awake() {
		data = this;		
		if(HallButtons.IsTeach)
        {		
            // Each array's length equals the number of records assigned to it below, so no slot is
            // left null.
            TeachData[] Step2=new TeachData[3],Step3=new TeachData[5],Step4=new TeachData[2],Step5=new TeachData[4];
			TeachData[] Step6=new TeachData[1],Step7=new TeachData[3],Step8=new TeachData[2],Step9=new TeachData[2];
			TeachData[] Step10=new TeachData[1],Step11=new TeachData[3],Step12=new TeachData[2],Step13=new TeachData[1];
			TeachData[] Step14=new TeachData[3],Step15=new TeachData[2];
			
			TeachData teach1=new TeachData();
			TeachData teach2=new TeachData();
			TeachData teach3=new TeachData();
			TeachData teach4=new TeachData();
			TeachData teach5=new TeachData();
			TeachData teach6=new TeachData();
			TeachData teach7=new TeachData();
			TeachData teach8=new TeachData();
			TeachData teach9=new TeachData();
			TeachData teach10=new TeachData();
			TeachData teach11=new TeachData();
			TeachData teach12=new TeachData();
			TeachData teach13=new TeachData();
			TeachData teach14=new TeachData();
			
			// action, notiAction, sAction and eAction are the Head values that recur through the
			// sequence; the other records use one-off literals. Every record headed by action is
			// followed directly by a notiAction record with the same pos.
			int action=134230100;
			int notiAction=12390,sAction=134230120,eAction=134230018;
			
			teach1.Head = 12370;
			teach1.Msg = "{\"boss\":0,\"bpos\":0,\"cs\":\"\",\"gs\":0,\"pot\":[\"0\"],\"sb\":5,\"spos\":0,\"sngid\":12,\"maxpos\":6,\"tid\":1}";
			
			teach2.Head=12289;
			// The local player's nickname and username are spliced straight into the JSON here and
			// in teach3 and teach4. HallInfo.instance.player must therefore be filled before this
			// Awake runs.
			teach2.Msg="[{\"action\":0,\"chips\":\"1000\",\"gift\":301,\"laction\":0,\"lstchips\":\"0\","+
						"\"lv\":5,\"nn\":\"Cindy\",\"pos\":1,\"sex\":\"f\",\"un\":\"Cindy\",\"vip\":0},"+
						"{\"action\":0,\"chips\":\"1000\",\"gift\":405,\"laction\":0,\"lstchips\":\"0\","+
						"\"lv\":1,\"nn\":\"Kimi\",\"pos\":2,\"sex\":\"f\",\"un\":\"Kimi\",\"vip\":0},"+
						"{\"action\":0,\"chips\":0,\"gift\":0,\"laction\":0,\"lstchips\":\"0\","+
						"\"lv\":1,\"nn\":\""+GardeVio.HallInfo.instance.player.nickname+"\",\"pos\":0,\"sex\":\"f\",\"un\":\""+ GardeVio.HallInfo.instance.player.username+"\",\"vip\":0}]";
			
			teach3.Head=12373;
			teach3.Msg="{\"chips\":\"0\",\"gift\":0,\"gstate\":0,\"nn\":\""+GardeVio.HallInfo.instance.player.nickname+"\",\"pos\":3,\"result\":0,\"un\":\""+GardeVio.HallInfo.instance.player.username+"\"}";
			
			teach4.Head=12376;
			teach4.Msg="{\"chips\":\"1000\",\"gift\":0,\"gstate\":0,\"nn\":\""+GardeVio.HallInfo.instance.player.nickname+"\",\"pos\":3,\"result\":0,\"un\":\""+GardeVio.HallInfo.instance.player.username+"\"}";
			
			teach5.Head=134230099;
			teach5.Msg="{\"cs\":\"29,2T,\",\"pos\":3}";
			
			teach6.Head=134230119;
			teach6.Msg="{\"bb\":{\"allin\":0,\"bet\":10,\"pos\":2},\"smallbet\":5,\"boss\":3,\"bpos\":2,\"pc\":[{\"chips\":\"995\",\"pos\":1,\"status\":4,\"tax\":0}," +
                        "{\"chips\":\"990\",\"pos\":2,\"status\":4,\"tax\":0}," +
                        "{\"chips\":\"1000\",\"pos\":3,\"status\":4,\"tax\":0}],\"sb\":{\"bet\":5,\"pos\":1},\"spos\":1}";
			
			teach7.Head=action;
			teach7.Msg="{\"call\":\"10\",\"chips\":\"1000\",\"gstate\":4,\"last\":0,\"pos\":3,\"raise\":\"20\",\"time\":20}";
			teach8.Head=notiAction;
			teach8.Msg="{\"allin\":0,\"delt\":\"10\",\"lstchips\":\"10\",\"pos\":3,\"result\":0,\"type\":4}";
			
			teach9.Head=action;
			teach9.Msg="{\"call\":\"5\",\"chips\":\"995\",\"gstate\":4,\"last\":0,\"pos\":1,\"raise\":\"15\",\"time\":20}";
			teach10.Head=notiAction;
			teach10.Msg="{\"allin\":0,\"delt\":\"5\",\"lstchips\":\"10\",\"pos\":1,\"result\":0,\"type\":4}";
			
			teach11.Head=action;
			teach11.Msg="{\"call\":\"0\",\"chips\":\"990\",\"gstate\":4,\"last\":0,\"pos\":2,\"raise\":\"10\",\"time\":20}";
			teach12.Head=notiAction;
			teach12.Msg="{\"pos\":2,\"result\":0,\"type\":1}";
			
			teach13.Head=sAction;
			teach13.Msg="{\"pot\":[\"30\"],\"pu\":[{\"pid\":0,\"pos\":1},{\"pid\":0,\"pos\":2},{\"pid\":0,\"pos\":3}]}";
			
			// The three eAction records carry a cs list that grows by one entry each time (three,
			// four, then five), while gstate goes 5, 6, 7. That matches the gstate of the action
			// records that follow each one.
			teach14.Head=eAction;
			teach14.Msg="{\"allin\":0,\"cs\":\"11,3T,2J,\",\"gstate\":5}";
			
			// The names carry no meaning to the code: numbering jumps from teach14 to teach19 and
			// skips teach23. What counts is the slot each record is placed in below.
			TeachData teach19=new TeachData();
			TeachData teach20=new TeachData();
			TeachData teach21=new TeachData();
			
			teach19.Head=action;
			teach19.Msg="{\"call\":\"0\",\"chips\":\"990\",\"gstate\":5,\"last\":0,\"pos\":1,\"raise\":\"10\",\"time\":20}";
			
			teach20.Head=notiAction;
			teach20.Msg="{\"pos\":1,\"result\":0,\"type\":1}";
			
			teach21.Head=action;
			teach21.Msg="{\"call\":\"0\",\"chips\":\"990\",\"gstate\":5,\"last\":0,\"pos\":2,\"raise\":\"10\",\"time\":20}";
			
			TeachData teach22=new TeachData();
			
			teach22.Head=notiAction;
			teach22.Msg="{\"pos\":2,\"result\":0,\"type\":1}";
			
			TeachData teach24=new TeachData();
			TeachData teach25=new TeachData();
			
			teach24.Head=action;
			teach24.Msg="{\"call\":\"0\",\"chips\":\"990\",\"gstate\":5,\"last\":0,\"pos\":3,\"raise\":\"10\",\"time\":20}";
			
			teach25.Head=notiAction;
			teach25.Msg="{\"pos\":3,\"result\":0,\"type\":1}";
			
			TeachData teach26=new TeachData();
			
			teach26.Head=sAction;
			teach26.Msg="{\"pot\":[\"30\"],\"pu\":[{\"pid\":0,\"pos\":1},{\"pid\":0,\"pos\":2},{\"pid\":0,\"pos\":3}]}";
			
			TeachData teach27=new TeachData();
			
			teach27.Head=eAction;
			teach27.Msg="{\"allin\":0,\"cs\":\"11,3T,2J,28,\",\"gstate\":6}";
			
			TeachData teach28=new TeachData();
			TeachData teach29=new TeachData();
			
			teach28.Head=action;
			teach28.Msg="{\"call\":\"0\",\"chips\":\"990\",\"gstate\":6,\"last\":0,\"pos\":1,\"raise\":\"10\",\"time\":20}";
			
			teach29.Head=notiAction;
			teach29.Msg="{\"allin\":0,\"delt\":\"20\",\"lstchips\":\"20\",\"pos\":1,\"result\":0,\"type\":3}";
			
			TeachData teach30=new TeachData();
			TeachData teach31=new TeachData();
			
			teach30.Head=action;
			teach30.Msg="{\"call\":\"20\",\"chips\":\"990\",\"gstate\":6,\"last\":0,\"pos\":2,\"raise\":\"30\",\"time\":20}";
			
			teach31.Head=notiAction;
			teach31.Msg="{\"exp\":1,\"pos\":2,\"result\":0,\"type\":2}";
			
			TeachData teach32=new TeachData();
			
			teach32.Head=action;
			teach32.Msg="{\"call\":\"20\",\"chips\":\"990\",\"gstate\":6,\"last\":0,\"pos\":3,\"raise\":\"30\",\"time\":20}";
			
			TeachData teach33=new TeachData();
			
			teach33.Head=notiAction;
			teach33.Msg="{\"allin\":0,\"delt\":\"20\",\"lstchips\":\"20\",\"pos\":3,\"result\":0,\"type\":4}";
			
			TeachData teach34=new TeachData();
			
			teach34.Head=sAction;
			teach34.Msg="{\"pot\":[\"70\"],\"pu\":[{\"pid\":0,\"pos\":1},{\"pid\":0,\"pos\":3}]}";
			
			TeachData teach35=new TeachData();
			
			teach35.Head=eAction;
			teach35.Msg="{\"allin\":0,\"cs\":\"11,3T,2J,28,2Q,\",\"gstate\":7}";
			
			TeachData teach36=new TeachData();
			TeachData teach37=new TeachData();
			
			teach36.Head=action;
			teach36.Msg="{\"call\":\"0\",\"chips\":\"970\",\"gstate\":7,\"last\":0,\"pos\":1,\"raise\":\"10\",\"time\":20}";
			
			teach37.Head=notiAction;
			teach37.Msg="{\"allin\":0,\"delt\":\"50\",\"lstchips\":\"50\",\"pos\":1,\"result\":0,\"type\":3}";
			
			TeachData teach38=new TeachData();
			
			teach38.Head=action;
			teach38.Msg="{\"call\":\"50\",\"chips\":\"970\",\"gstate\":7,\"last\":0,\"pos\":3,\"raise\":\"60\",\"time\":20}";
			
			TeachData teach39=new TeachData();
			
			teach39.Head=notiAction;
			teach39.Msg="{\"allin\":1,\"delt\":\"970\",\"lstchips\":\"970\",\"pos\":3,\"result\":0,\"type\":3}";
			
			TeachData teach40=new TeachData();
			TeachData teach41=new TeachData();
			
			teach40.Head=action;
			teach40.Msg="{\"call\":\"920\",\"chips\":\"920\",\"gstate\":7,\"last\":0,\"pos\":1,\"raise\":\"930\",\"time\":20}";
			
			teach41.Head=notiAction;
			teach41.Msg="{\"allin\":1,\"delt\":\"920\",\"lstchips\":\"970\",\"pos\":1,\"result\":0,\"type\":4}";
			
			TeachData teach42=new TeachData();
			
			// Across the three sAction records, the pot steps from 30 to 70 to 2010. The final
			// record credits the same 2010 as the win for pos 3.
			teach42.Head=sAction;
			teach42.Msg="{\"pot\":[\"2010\"],\"pu\":[{\"pid\":0,\"pos\":1},{\"pid\":0,\"pos\":3}]}";
			
			TeachData teach43=new TeachData();
			
			// The closing record uses its own one-off Head and holds per-seat results plus the
			// pot's win list.
			teach43.Head=134230106;
			teach43.Msg="{\"cs\":[{\"exp\":1,\"fcs\":\"21,2Q,2J,28,23,\",\"mcs\":\"21,23,\",\"mt\":6,\"pos\":1},"+
					"{\"exp\":0,\"fcs\":\"\",\"mcs\":\"\",\"mt\":0,\"pos\":2},"+
					"{\"exp\":5,\"fcs\":\"2Q,2J,2T,29,28,\",\"mcs\":\"29,2T\",\"mt\":9,\"pos\":3}],"+
					"\"pot\":[{\"list\":[{\"pos\":1,\"win\":\"-1000\"},{\"pos\":2,\"win\":\"-10\"},"+
					"{\"pos\":3,\"win\":\"2010\"}],\"pid\":0}]}";
			
			// Step1 is kept apart from TeacherList, which begins at Step2.
			Step1[0]=teach1;
			Step1[1]=teach2;
			Step1[2]=teach3;
			Step1[3]=teach4;
			
			Step2[0]=teach5;
			Step2[1]=teach6;
			Step2[2]=teach7;
			
			// A step can open with the notiAction answering the previous step's last action
			// record, as teach8 does after teach7. The same split occurs at Step7, Step11 and
			// Step14.
			Step3[0]=teach8;
			Step3[1]=teach9;
			Step3[2]=teach10;
			Step3[3]=teach11;
			Step3[4]=teach12;
			
			Step4[0]=teach13;
			Step4[1]=teach14;
			
			Step5[0]=teach19;
			Step5[1]=teach20;
			Step5[2]=teach21;
			Step5[3]=teach22;
			
			Step6[0]=teach24;
			
			Step7[0]=teach25;
			Step7[1]=teach26;
			Step7[2]=teach27;
			
			Step8[0]=teach28;
			Step8[1]=teach29;
			
			Step9[0]=teach30;
			Step9[1]=teach31;
			
			Step10[0]=teach32;
			
			Step11[0]=teach33;
			Step11[1]=teach34;
			Step11[2]=teach35;
			
			Step12[0]=teach36;
			Step12[1]=teach37;
			
			Step13[0]=teach38;
			
			Step14[0]=teach39;
			Step14[1]=teach40;
			Step14[2]=teach41;
			
			Step15[0]=teach42;
			Step15[1]=teach43;
			
			// Fourteen arrays are added, Step2 through Step15, so index 0 is Step2.
			TeacherList.Add(Step2);
			TeacherList.Add(Step3);
			TeacherList.Add(Step4);
			TeacherList.Add(Step5);			
			TeacherList.Add(Step6);			
			TeacherList.Add(Step7);			
			TeacherList.Add(Step8);			
			TeacherList.Add(Step9);			
			TeacherList.Add(Step10);			
			TeacherList.Add(Step11);			
			TeacherList.Add(Step12);
			TeacherList.Add(Step13);
			TeacherList.Add(Step14);			
			TeacherList.Add(Step15);

            // i runs from 2 to 15, giving keys teacher2 to teacher15. That makes fourteen texts,
            // one per TeacherList entry, so TeacherConent[k] and TeacherList[k] both belong to
            // step k + 2.
            for (int i = 2; i < 16; i++)
            {
                TeacherConent.Add(Localization.instance.Get("teacher" + i));
            }
		}
	}
}
