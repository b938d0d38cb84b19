// Stand-in for Google's GData .NET client (Google.GData.Spreadsheets): CellEntry, one non-empty
// cell of a worksheet, as MTWorksheet.GetCell gives it.
namespace Google.GData.Spreadsheets {
	public class CellEntry {
		public CellEntry (uint row, uint column, string value) {
			Row = row;
			Column = column;
			Value = value;
		}

		/// <summary>Row, counted from 1.</summary>
		public uint Row { get; private set; }
		/// <summary>Column, counted from 1.</summary>
		public uint Column { get; private set; }
		/// <summary>The cell's text.</summary>
		public string Value { get; set; }

		public override string ToString () { return Value; }
	}
}
