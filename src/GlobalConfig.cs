/*
 * Loads the starting currencies, the life and ad regeneration intervals and the daily diamond
 * reward from fixed cells of one worksheet into public fields.
 */
using MTUnity.GoogleAPI;
using Google.GData.Spreadsheets;
using UnityEngine;

public class GlobalConfig : Config {

	public int coins;
	public int lives;
	public int diamonds;
	public int weaponPieces;
	public int lifeRegenSeconds;
	public int adsRegenSeconds;
	public int dailyDiamondStoreId;
	public int dailyDiamondAwardValue;

	public override void UpdateConfig(MTSpreadsheet doc) {
		// Each field reads a fixed address in column C, so moving a row in the sheet changes which
		// value each field gets.
		var globalSheet = doc.GetWorksheet("通用");
		coins = globalSheet.GetIntValue("C2");
		lives = globalSheet.GetIntValue("C3");
		diamonds = globalSheet.GetIntValue("C4");
		weaponPieces = globalSheet.GetIntValue("C34");
		lifeRegenSeconds = globalSheet.GetIntValue("C5");
		adsRegenSeconds = globalSheet.GetIntValue("C22");
		dailyDiamondAwardValue = globalSheet.GetIntValue("C27"); 
		dailyDiamondStoreId = globalSheet.GetIntValue("C28");
		Refresh(gameObject);
	}
}
