/*
 * Loads shop tabs and items from one worksheet and per-hero-level coin amounts from another. Each
 * row of the first sheet adds an item to the tab named in column 1, and the tab is created the
 * first time its index appears. The second sheet has one row per hero level with one coin amount
 * per coin-tab item, stored flat so GetCoinTabAward can index into it.
 */
using System;
using System.Collections.Generic;
using MTUnity.GoogleAPI;
using Google.GData.Spreadsheets;
using UnityEngine;

[Serializable]
public class ShopItem {
	public int type;
	public int iconIndex;
	public ulong cost;
	public List<SystemItem> awards;
}

[Serializable]
public class ShopTab {
	public int tabIndex;
	public List<ShopItem> items;
}

public class ShopConfig : Config {
	public List<ShopTab> tabs;
	public ShopItem dimondBaseItem;
	public int coinTabItemCount;
	public List<SystemItem> coinTabItemAwardByHeroLevels;//英雄1级到n级增长

	public ShopTab GetShopTab(int index) {
		foreach (var tab in tabs) {
			if (tab.tabIndex == index) {
				return tab;
			}
		}
		return null;
	}
	
	public SystemItem GetCoinTabAward(int itemIndex, int heroLevel) {
		// The whole row for that level must exist: heroLevel * coinTabItemCount must not exceed
		// the list size.
		if (itemIndex >= 0 && itemIndex < coinTabItemCount 
		    && heroLevel > 0 && heroLevel * coinTabItemCount <= coinTabItemAwardByHeroLevels.Count) {
			// Example: with 3 coin items, heroLevel 2 and itemIndex 1 read index 1 + 1*3 = 4;
			// out-of-range input gets an Undefined item with value 0.
			return coinTabItemAwardByHeroLevels[itemIndex + (heroLevel - 1) * coinTabItemCount];
		}
		return new SystemItem();
	}

	public override void UpdateConfig(MTSpreadsheet doc) {
		tabs = new List<ShopTab>();
		dimondBaseItem = null;
		var worksheet = doc.GetWorksheet("商店");
		int rowCount = (int)(worksheet.RowCount);
		for (int row = 2; row <= rowCount; row ++) {
			// The first row without a tab index ends the sheet, even if rows below it have data.
			if (!worksheet.HasCell(row, 1)) {
				break;
			}
			int tabIndex = worksheet.GetIntValue(row, 1);
			ShopTab tab = GetShopTabOrInit(tabIndex);
			ShopItem item = new ShopItem();
			item.type = worksheet.GetIntValue(row, 2);
			item.iconIndex = worksheet.GetIntValue(row, 3);
			item.cost = (ulong)worksheet.GetIntValue(row, 4);
			item.awards = new List<SystemItem>();
			// Awards come in type/value column pairs starting at column 5, and reading stops at
			// the first incomplete pair.
			for (int i = 5; i > 0; i += 2) {
				if (!worksheet.HasCell(row, i) || !worksheet.HasCell(row, i + 1)) {
					break;
				}
				SystemItem it = new SystemItem();
				it.type = (SystemItemType)worksheet.GetIntValue(row, i);
				it.value = (ulong)worksheet.GetIntValue(row, i + 1);
				item.awards.Add(it);
			}
			tab.items.Add(item);

			// With several diamond-tab rows, the last one wins.
			if (tabIndex == ShopTabSelector.TAB_DIAMOND) {
				dimondBaseItem = item;
			}
		}

		// The coin tab loads first; it sets how many columns are read per hero level below.
		coinTabItemCount = GetShopTabOrInit(ShopTabSelector.TAB_COIN).items.Count;
		coinTabItemAwardByHeroLevels = new List<SystemItem>();
		worksheet = doc.GetWorksheet("商店金币");
		rowCount = (int)(worksheet.RowCount);
		for (int row = 2; row <= rowCount; row ++) {
			// Rows are hero levels in order, so row 2 is level 1.
			if (!worksheet.HasCell(row, 1)) {
				break;
			}

			for (int i = 0; i < coinTabItemCount; i ++) {
				SystemItem it = new SystemItem();
				it.type = SystemItemType.Coin;
				// Coin amounts start in column 2, one column per coin-tab item.
				it.value = worksheet.GetULongtValue(row, i + 2);
				coinTabItemAwardByHeroLevels.Add(it);
			}
		}
		
		Refresh(gameObject);
	}

	/// <summary>
	/// Returns the existing tab, or appends a new empty one to tabs and returns it.
	/// </summary>
	private ShopTab GetShopTabOrInit(int index) {
		var retVal = GetShopTab(index);
		if (retVal == null) {
			retVal = new ShopTab();
			retVal.tabIndex = index;
			retVal.items = new List<ShopItem>();
			tabs.Add(retVal);
		}

		return retVal;
	}
}
