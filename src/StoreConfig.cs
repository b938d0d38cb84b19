/*
 * Reads purchasable items from a spreadsheet into storeItems, and GetItem finds them by id. The
 * version comes from row 1, column 2. Item rows start at row 3, with id, product key and default
 * price in columns 1 to 3.
 */
using UnityEngine;
using System.Collections.Generic;

using MTUnity.GoogleAPI;

[System.Serializable]
public class StoreItem
{
    public int id;
    public string iapKey;
    public int defaultPrice;
}

public class StoreConfig : Config
{
    public int version;
    public List<StoreItem> storeItems;

    public StoreItem GetItem(int id)
    {
        // Linear search; returns the first item whose id matches, or null.
        foreach(var item in storeItems)
        {
            if (item.id == id)
            {
                return item;
            }
        }

        return null;
    }

    public override void UpdateConfig(MTSpreadsheet doc)
    {
        // Replaced on each load, so items from an earlier load do not remain.
        storeItems = new List<StoreItem>();

        var worksheet = doc.GetWorksheet("计费点");
        int rowCount = (int)worksheet.RowCount;
        this.version = worksheet.GetIntValue(1, 2);

        for (int i = 3; i <= rowCount; ++i)
        {
            if (!worksheet.HasCell(i, 1))
            {
                // The first row with an empty column 1 ends the list, so rows after a gap are not
                // read.
                break;
            }
            var item = new StoreItem();
            item.id = worksheet.GetIntValue(i, 1);
            item.iapKey = worksheet.GetStringValue(i, 2);
            item.defaultPrice = worksheet.GetIntValue(i, 3);

            storeItems.Add(item);
        }

        this.Refresh(gameObject);
    }
}
