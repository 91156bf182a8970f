/*
 * Turns a slider fraction into a raise amount between a base and a top value. The amount is
 * rounded down to two leading digits and then held inside that range. SetRaiseData must run first
 * to set the range; chips then exposes the last computed amount.
 */
using System;
using UnityEngine;

public class NewRaiseControl : MonoBehaviour
{
    public GameObject raiseButton;
    public GameObject allinButton;
    public BetSlider slider;
    public UILabel raiseLabel;

    private long _chips;
    private long _baseRaise;
    private long _topRaise;

    public long chips
    {
        get { return _chips; }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetRaiseData(long baseNum, long topNum)
    {
        Show();
        _baseRaise = baseNum;
        _topRaise = topNum;
        // The slider is reset to 0, and OnBetChange(0) is called directly, so chips and the label
        // start at the base amount.
        slider.sliderControl.sliderValue = 0.0f;
        OnBetChange(0);
    }

    private void OnBetChange(float v)
    {
        // Example: base 100, top 10000, v 0.5 gives 100 + 4950 = 5050, which is cut to "50" × 10^2
        // = 5000. It is then clamped to [100, 10000]. Values within 0.01 of either end snap
        // exactly to base or top.
        _chips = _baseRaise + (long) ((_topRaise - _baseRaise)*v);
        if (v > 0.99f)
        {
            _chips = _topRaise;
        }
        else if (v < 0.01f)
        {
            _chips = _baseRaise;
        }
        else
        {
            string chipString = _chips.ToString();
            int length = chipString.Length;
            if (length > 2)
            {
                _chips = long.Parse(chipString.Substring(0, 2))*(long) Math.Pow(10, length - 2);
            }
            _chips = Math.Min(_topRaise, Math.Max(_chips, _baseRaise));
        }
        raiseLabel.text = NumberUtil.formatLongNumber(_chips.ToString());
    }
}
