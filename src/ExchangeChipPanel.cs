using UnityEngine;
using GardeVio;

// The shop's chips tab, showing the player's stones and chips.
public class ExchangeChipPanel : MonoBehaviour
{
    public static ExchangeChipPanel intance = null;

    public UILabel stonesLabel;
    public UILabel chipsLabel;

    void Awake()
    {
        intance = this;
    }

    void OnDestroy()
    {
        intance = null;
    }

    /// <summary>
    /// Shows the current balances each time the tab is opened.
    /// </summary>
    public void resetData()
    {
        stonesLabel.text = NumberUtil.formatAddDou(HallInfo.instance.player.stones.ToString());
        chipsLabel.text = NumberUtil.formatAddDou(HallInfo.instance.player.golds.ToString());
    }
}
