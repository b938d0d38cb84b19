// Stand-in for the studio's MTUnity library: MTUnity.GoogleAPI.MTSpreadsheet and MTWorksheet, the
// game's config spreadsheet. Instead of Google's online spreadsheet it reads a folder holding one
// CSV file per worksheet, named "<worksheet title>.csv" (UTF-8, RFC 4180: fields separated by
// commas, quoted fields may hold commas, doubled quotes and line breaks). Open it with
// new MTSpreadsheet(folder). Cells are addressed as "C2" or by row and column counted from 1; an
// empty cell counts as absent, as in Google's cell feed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Google.GData.Spreadsheets;
using UnityEngine;

namespace MTUnity.GoogleAPI {
	public class MTSpreadsheet {
		public readonly string Folder;
		readonly Dictionary<string, MTWorksheet> _sheets = new Dictionary<string, MTWorksheet>();

		public MTSpreadsheet (string folder) {
			Folder = folder;
		}

		/// <summary>The worksheet of that title (read once from "<title>.csv"), or null when there is no such file.</summary>
		public MTWorksheet GetWorksheet (string title) {
			MTWorksheet sheet;
			if (_sheets.TryGetValue(title, out sheet)) return sheet;
			string path = Path.Combine(Folder, title + ".csv");
			if (!File.Exists(path)) {
				Debug.LogError("MTSpreadsheet\tno worksheet " + title + " (" + path + ")");
				return null;
			}
			sheet = new MTWorksheet(title, File.ReadAllText(path, Encoding.UTF8));
			_sheets[title] = sheet;
			return sheet;
		}
	}

	public class MTWorksheet {
		public readonly string Title;
		readonly List<List<string>> _rows;

		/// <summary>A worksheet from the text of a CSV file.</summary>
		public MTWorksheet (string title, string csv) {
			Title = title;
			_rows = ParseCsv(csv);
			foreach (List<string> row in _rows)
				ColCount = Math.Max(ColCount, (uint)row.Count);
		}

		/// <summary>Number of rows (records of the file).</summary>
		public uint RowCount { get { return (uint)_rows.Count; } }
		/// <summary>Number of columns (fields of the longest record).</summary>
		public uint ColCount { get; private set; }

		public bool HasCell (int row, int col) { return GetCell(row, col) != null; }

		/// <summary>The cell, or null when it is empty or outside the sheet.</summary>
		public CellEntry GetCell (int row, int col) {
			if (row < 1 || col < 1 || row > _rows.Count || col > _rows[row - 1].Count) return null;
			string value = _rows[row - 1][col - 1];
			return value.Length == 0 ? null : new CellEntry((uint)row, (uint)col, value);
		}

		public CellEntry GetCell (string address) {
			int row, col;
			ParseAddress(address, out row, out col);
			return GetCell(row, col);
		}

		/// <summary>The cell's text, null for an empty or absent cell.</summary>
		public string GetStringValue (int row, int col) { return Text(GetCell(row, col)); }

		/// <summary>The cell as a number; 0 for an empty or absent cell. A decimal is cut toward zero.</summary>
		public int GetIntValue (int row, int col) { return (int)Number(GetCell(row, col)); }
		public int GetIntValue (string address) { return (int)Number(GetCell(address)); }

		public float GetFloatValue (int row, int col) { return (float)Number(GetCell(row, col)); }
		public float GetFloatValue (string address) { return (float)Number(GetCell(address)); }

		// (The name's spelling is the one the game calls.)
		public ulong GetULongtValue (int row, int col) { return ULong(GetCell(row, col)); }

		static string Text (CellEntry cell) {
			return cell == null ? null : cell.Value;
		}

		static double Number (CellEntry cell) {
			if (cell == null) return 0;
			return double.Parse(cell.Value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		}

		static ulong ULong (CellEntry cell) {
			if (cell == null) return 0;
			ulong v;
			if (ulong.TryParse(cell.Value.Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v)) return v;
			return (ulong)Number(cell);
		}

		/// <summary>"C2" gives row 2, column 3; "AB10" gives row 10, column 28.</summary>
		public static void ParseAddress (string address, out int row, out int col) {
			int i = 0;
			col = 0;
			while (i < address.Length && char.IsLetter(address[i]))
				col = col * 26 + (char.ToUpperInvariant(address[i++]) - 'A' + 1);
			if (col == 0 || !int.TryParse(address.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row))
				throw new ArgumentException("Bad cell address: " + address);
		}

		/// <summary>Records of RFC 4180 CSV text (line breaks CRLF, LF or CR; a leading BOM is skipped).</summary>
		public static List<List<string>> ParseCsv (string text) {
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool quoted = false, fieldStarted = false;
			int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
			for (; i < text.Length; i++) {
				char c = text[i];
				if (quoted) {
					if (c != '"') field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				} else if (c == '"') {
					quoted = true;
					fieldStarted = true;
				} else if (c == ',') {
					row.Add(field.ToString());
					field.Clear();
					fieldStarted = true;
				} else if (c == '\r' || c == '\n') {
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					row.Add(field.ToString());
					field.Clear();
					rows.Add(row);
					row = new List<string>();
					fieldStarted = false;
				} else {
					field.Append(c);
					fieldStarted = true;
				}
			}
			if (fieldStarted || field.Length > 0) { // last record without a final line break
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
