/*
 * Runs a three-tab panel in the hall. Each tab click slides a highlight sprite under the chosen
 * button and shows one of three child UI objects, while a bound player value drives the hotPoint
 * indicator. Awake publishes the instance in a static field and binds player.vipPidNum to
 * SetVipPidNum, so HallVIPInfo and HallVipInfoPanel can reach the shared loading overlay and
 * hotPoint. Start wires the clicks, opens tab 0 and zeroes FPFreeBtDr's indicator. Closing by
 * button or by Escape pushes the current count back to that indicator before destroying the panel,
 * and OnDestroy unhooks every handler.
 */
using System;
using UnityEngine;
using GardeVio;
using hs.framework.data.binding;

public class HallTaskContralPanel : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and read by other scripts with Unity's null test, which turns false once this
    /// panel is destroyed.
    /// </summary>
    public static HallTaskContralPanel intance = null;

    public UIEventListener loginBonus;

    public UIEventListener vipgift;

    public UIEventListener taskButt;

    public Transform buttbg;

    public UIEventListener closeButt;

    public UnityEngine.GameObject loading;

    /// <summary>
    /// showPanel uses these by index: 0 for the loginBonus tab, 1 for taskButt and 2 for vipgift.
    /// Every element must be assigned.
    /// </summary>
    public UnityEngine.GameObject[] activeUI = new UnityEngine.GameObject[3];

    public UISprite hotPoint;
    /// <summary>
    /// Write-only. Only the sign of the value matters: 2 shows hotPoint, while 0 or a negative
    /// hides it. Nothing happens when hotPoint is unassigned.
    /// </summary>
    public int SetVipPidNum
    {
        set
        {
            if (hotPoint != null)
            {
                if (value > 0)
                    hotPoint.enabled = true;
                else
                    hotPoint.enabled = false;
            }
                
        }
    }

    // Use this for initialization
    void Awake()
    {
        intance = this;
        // One-way binding from the player's vipPidNum into the SetVipPidNum setter, so changes to
        // the count update hotPoint.
        Binding.bind(HallInfo.instance.player, this, DataUtil.Hash(new object[] { "vipPidNum", "SetVipPidNum" }), BindingMode.ONE_WAY, new object[0]);
    }

    void Start()
    {
        loginBonus.onClick += listener;
        vipgift.onClick += listener;
        taskButt.onClick += listener;
        closeButt.onClick += Close;
        // The loading overlay is itself clickable, so tapping it hides it.
        loading.GetComponent<UIEventListener>().onClick += HideLoading;
        showPanel(0);
        MoveButtbg(loginBonus.transform.localPosition);
        // Clears the other indicator while this panel is open. Close and Update restore it from
        // the player's count.
        if (FPFreeBtDr.freeBt_Dr)
            FPFreeBtDr.freeBt_Dr.SetVipPidNum = 0;
        // While open, the hall's back key (LoginSceneManager) closes this panel only, not the hall.
        LoginSceneManager.onlyone.showBonus = true;
    }

    void OnDestroy()
    {
        loginBonus.onClick -= listener;
        vipgift.onClick -= listener;
        taskButt.onClick -= listener;
        closeButt.onClick -= Close;
        loading.GetComponent<UIEventListener>().onClick -= HideLoading;
        if (LoginSceneManager.onlyone)
            LoginSceneManager.onlyone.showBonus = false;
    }

    /// <summary>
    /// Tells the tabs apart by the clicked object's name, so those objects must keep these names.
    /// Label_2 maps to taskButt and index 1, and Label_3 maps to vipgift and index 2. The first two
    /// tabs refresh hotPoint from the count, and the third always hides it.
    /// </summary>
    void listener(GameObject obj)
    {
        if (obj.name.Equals("Label_1"))
        {
            MoveButtbg(loginBonus.transform.localPosition);
            SetVipPidNum = HallInfo.instance.player.vipPidNum;
            showPanel(0);
        }
        else if (obj.name.Equals("Label_2"))
        {
            MoveButtbg(taskButt.transform.localPosition);
            SetVipPidNum = HallInfo.instance.player.vipPidNum;
            showPanel(1);
        }
        else if (obj.name.Equals("Label_3"))
        {
            MoveButtbg(vipgift.transform.localPosition);
            hotPoint.enabled = false;
            showPanel(2);
        }
    }

    void MoveButtbg(Vector3 pos)
    {
        // Keeps the button's x and y, fixes z at -1 and tweens there over 0.2 seconds.
        TweenPosition.Begin(buttbg.gameObject, 0.2f, new Vector3(pos.x, pos.y, -1));
    }

    void showPanel(int index)
    {
        for (int i = 0; i < activeUI.Length; i++)
        {
            if (i == index)
                activeUI[i].SetActive(true);
            else
                activeUI[i].SetActive(false);
        }

    }


    void Close(GameObject obj)
    {
        if (FPFreeBtDr.freeBt_Dr)
            FPFreeBtDr.freeBt_Dr.SetVipPidNum = HallInfo.instance.player.vipPidNum;
        Destroy(gameObject);
    }

    void HideLoading(GameObject obj)
    {
        loading.SetActive(false);
    }

    void Update()
    {
        // Escape does the same as Close.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (FPFreeBtDr.freeBt_Dr)
                FPFreeBtDr.freeBt_Dr.SetVipPidNum = HallInfo.instance.player.vipPidNum;
            Destroy(gameObject);
        }
    }
}
