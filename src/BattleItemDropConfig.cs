/*
 * Loads battle drop and reward tuning from a spreadsheet. Section ranges, weight arrays, reward
 * arrays and two diamond costs come from fixed cells of one worksheet. Three drop columns come
 * from rows of a second worksheet, and Refresh(gameObject) is then called.
 */
using UnityEngine;
using MTUnity;
using MTUnity.GoogleAPI;
public class BattleItemDropConfig : Config
{
    public Section  treasureDropSection;           
    public int[]    treasureDropWeights;

    public Section  skillDropSection;               
    public int[]    skillDropWeights;
    
    public float[]  coinChestDropRate;
    public int[]    diamondDropNum;
    public float[]  diamondDropRate;

    public float[]  normalTreasureRewards;
    public float[]  diamondTreasureRewards;
    public float[]  adsTreasureRewards;

    public int      diamondsNeededForResurrection;
    public int      diamondsNeededForOpenBox;
    public override void UpdateConfig(MTSpreadsheet doc)
    {
        MTWorksheet sheet       = doc.GetWorksheet("通用");
        treasureDropSection     = ParseSection(sheet, "C6");
        treasureDropWeights      = ParseArray<int>(sheet, "C7");

        skillDropSection        = ParseSection(sheet, "C11");
        skillDropWeights        = ParseArray<int>(sheet, "C12");

        normalTreasureRewards   = ParseArray<float>(sheet, "C24");
        diamondTreasureRewards  = ParseArray<float>(sheet, "C25");
        adsTreasureRewards      = ParseArray<float>(sheet, "C26");

        // Two single integers: the diamond cost to resurrect from C29 and to open a box from C30.
        diamondsNeededForResurrection = sheet.GetIntValue("C29");
        diamondsNeededForOpenBox      = sheet.GetIntValue("C30");

        sheet = doc.GetWorksheet("掉落");
        // Each of the three arrays is rebuilt with exactly three entries: coin chest rate from
        // column 7, diamond count from column 8 and diamond rate from column 9. Index i maps to
        // row i + 2.
        int startRow            = 2;
        coinChestDropRate       = new float[3];
        for (int i = 0; i < 3; i++)//from row 2 through 4
        {
            coinChestDropRate[i] = sheet.GetFloatValue(i + startRow, 7);
        }
        diamondDropNum       = new int[3];
        for (int i = 0; i < 3; i++)
        {
            diamondDropNum[i] = sheet.GetIntValue(i + startRow, 8);
        }
        diamondDropRate       = new float[3];
        for (int i = 0; i < 3; i++)
        {
            diamondDropRate[i] = sheet.GetFloatValue(i + startRow, 9);
        }

        Refresh(gameObject);
    }
}
