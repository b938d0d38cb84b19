/*
 * Holds localized texts as serialized (lang, key, text) items, loaded from a worksheet where row
 * 1, from column 3 on, names the languages and column 1 names the keys. Lookups build a "lang.key"
 * dictionary lazily on first use. Get returns the text for CurrentLangCode, or the composed key
 * wrapped in question marks.
 */
using System;
using System.Collections.Generic;
using Google.GData.Spreadsheets;
using MTUnity.GoogleAPI;
using MTUnity;
using UnityEngine;

[Serializable]
public class LangItem {
	public string lang;
	public string key;
	public string text;
}

public class LangConfig : Config {
	public List<LangItem> items;

	private Dictionary<string, string> _texts;

	public static LangConfig Instance {
		get {
			return Config.Get<LangConfig>();
		}
	}

	/// <summary>
	/// English from the start, so a Get that runs before Awake finds the texts too.
	/// </summary>
	public string CurrentLangCode {
		get;
		set;
	} = "en";

	/// <summary>
	/// Resets the language to English on every Awake, whatever was set before.
	/// </summary>
	private void Awake() {
		if (_texts == null) {
			InitTexts();
		}
		CurrentLangCode = "en";
	}

	private void InitTexts() {
		_texts = new Dictionary<string, string>();
		for (int i = 0; i < items.Count; i ++) {
			LangItem item = items[i];
			// A repeated lang and key pair keeps the text of the last such item.
			_texts[item.lang + "." + item.key] = item.text;
		}
	}

	public string Get(string key) {
		if (_texts == null) {
			InitTexts();
		}
		key = CurrentLangCode + "." + key;
		if (!_texts.ContainsKey(key)) {
			// Example: a missing key title in en returns "?en.title?".
			return "?" + key + "?";
		}
		return _texts[key];
	}

	public override void UpdateConfig(MTSpreadsheet doc) {
		var worksheet = doc.GetWorksheet("文本");
		var rowCount = worksheet.RowCount;
		items = new List<LangItem>();
		
		List<string> langCols = new List<string>();
		// Language columns run from column 3 until the first empty header cell.
		for (int col = 3; ; col ++) {
			if (!worksheet.HasCell(1, col)) {
				break;
			}
			langCols.Add(worksheet.GetStringValue(1, col));
		}
		
		for (int row = 2; row <= rowCount; row ++) {
			if (!worksheet.HasCell(row, 1)) {
				continue;
			}
			string name = worksheet.GetStringValue(row, 1);
			for (int i = 0; i < langCols.Count; i ++) {
				string lang = langCols[i];
				LangItem item = new LangItem();
				item.key = name;
				item.lang = lang;
				// An empty cell gives empty text, so every key gets an entry for each language.
				item.text = worksheet.HasCell(row, i + 3) ? worksheet.GetStringValue(row, i + 3) : string.Empty;
				items.Add(item);
			}
		}
		
		Refresh(gameObject);
	}
}
