using UnityEngine;

/// <summary>
/// A chest collected in battle, opened after it. Init draws how it opens by the drop config's
/// weights (Normal, Ads, Diamond) and takes its award from the matching reward cell, which holds
/// the award's SystemItemType and amount, e.g. "0,500" for 500 coins.
/// </summary>
public class TreasureChest
{
    public enum OpenType
    {
        Normal,
        Ads,
        Diamond
    }

    private static readonly OpenType[] _openTypes = new OpenType[] { OpenType.Normal, OpenType.Ads, OpenType.Diamond };

    private OpenType _openBoxType;
    private SystemItem _item;

    public OpenType OpenBoxType
    {
        get { return _openBoxType; }
    }

    public SystemItem Item
    {
        get { return _item; }
    }

    public void Init()
    {
        BattleItemDropConfig config = Config.Get<BattleItemDropConfig>();
        _openBoxType = BattleItemGenerator.RandomByWeight<OpenType>(_openTypes, config.treasureDropWeights);

        float[] reward = config.normalTreasureRewards;
        if (_openBoxType == OpenType.Ads)
        {
            reward = config.adsTreasureRewards;
        }
        else if (_openBoxType == OpenType.Diamond)
        {
            reward = config.diamondTreasureRewards;
        }
        _item = new SystemItem((SystemItemType)(int)reward[0], (ulong)reward[1]);
    }
}
