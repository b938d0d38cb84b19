/*
 * Base class for MonoBehaviour config components that fill themselves from a spreadsheet in
 * UpdateConfig, plus static parsers that turn one cell's text into a Section, a typed array or a
 * PropValue. Each parser returns null for a null cell, splits the text on commas and spaces, and
 * logs an error and returns null when the item count is wrong. The sheet/address and sheet/row/col
 * overloads only fetch the cell and delegate to the CellEntry version.
 */
using System;
using System.Globalization;
using MTUnity;
using MTUnity.GoogleAPI;
using Google.GData.Spreadsheets;
using UnityEngine;

public class Config : MonoBehaviour {
	public Config() {}

	/// <summary>
	/// Subclasses override this to read their worksheets and then call Refresh; the base does
	/// nothing.
	/// </summary>
	public virtual void UpdateConfig(MTSpreadsheet doc) {
	}

	protected void Refresh(UnityEngine.Object obj) {
	}

	/// <summary>
	/// Looks up the single instance through SingleObject.Get.
	/// </summary>
	public static T Get<T>() where T : MonoBehaviour {
		return SingleObject.Get<T>();
	}

	public static Section ParseSection(CellEntry cell) {
		if (null == cell) {
			return null;
		}
		string value = cell.Value;
		// Every separator splits, so "1, 2" gives three items with an empty middle one and fails
		// the count check.
		string[] items = value.Split(new char[]{',', ' '});
		
		if (items.Length < 1 || items.Length > 2) {
			Debug.LogError("Incorrect format for section configuration: " + value);
			return null;
		}
		
		Section section = new Section();
		// The sheet writes dot decimals whatever the device locale.
		section.min = (float)double.Parse(items[0], CultureInfo.InvariantCulture);
		if (items.Length > 1) {
			section.max = (float)double.Parse(items[1], CultureInfo.InvariantCulture);
		} else {
			// A single number gives a fixed range, e.g. "3" gives min 3 and max 3.
			section.max = section.min;
		}

		return section;
	}
	
	public static Section ParseSection(MTWorksheet sheet, string address) {
		return ParseSection(sheet.GetCell(address));
	}
	
	public static Section ParseSection(MTWorksheet sheet, int row, int col) {
		return ParseSection(sheet.GetCell(row, col));
	}

	public static T[] ParseArray<T>(CellEntry cell) {
		if (null == cell) {
			return null;
		}
		string value = cell.Value;
		string[] items = value.Split(new char[]{',', ' '});
		
		if (items.Length < 1) {
			Debug.LogError("Incorrect format for array configuration: " + value);
			return null;
		}
		
		// Only float and int are converted; elements of any other type keep their default value.
		T[] values = new T[items.Length];
		
		Type type = typeof(T);
		for (int i = 0; i < values.Length; i++) {
			if (type == typeof(float)) {
				values[i] = (T)Convert.ChangeType(items[i], type, CultureInfo.InvariantCulture);
			} else if (type == typeof(int)) {
				values[i] = (T)(object)int.Parse(items[i]);
			}
		}
		return values;
	}
	
	public static T[] ParseArray<T>(MTWorksheet sheet, string address) {
		return ParseArray<T>(sheet.GetCell(address));
	}
	
	public static T[] ParseArray<T>(MTWorksheet sheet, int row, int col) {
		return ParseArray<T>(sheet.GetCell(row, col));
	}

	public static PropValue ParsePropValue(CellEntry cell) {
		if (null == cell) {
			return null;
		}
		string value = cell.Value;
		string[] items = value.Split(new char[]{',', ' '});
		
		// Expects exactly a name and a number, e.g. "attack,1.5" gives name attack and value 1.5.
		if (items.Length != 2) {
			Debug.LogError("Incorrect format for PropValue configuration: " + value);
			return null;
		}

		var retVal = new PropValue();
		retVal.name = items[0];
		retVal.value = (float)double.Parse(items[1], CultureInfo.InvariantCulture);
		return retVal;
	}

	public static PropValue ParsePropValue(MTWorksheet sheet, string address) {
		return ParsePropValue(sheet.GetCell(address));
	}
	
	public static PropValue ParsePropValue(MTWorksheet sheet, int row, int col) {
		return ParsePropValue(sheet.GetCell(row, col));
	}
}
