// Stand-in for Google's GData .NET client (Google.GData.Spreadsheets): CellEntry, one non-empty
// cell of a worksheet (its text; the row and column it is made with are not kept), as
// MTWorksheet.GetCell gives it.
namespace Google.GData.Spreadsheets {
	public class CellEntry {
		public CellEntry (uint row, uint column, string value) {
			Value = value;
		}

		/// <summary>The cell's text.</summary>
		public string Value { get; set; }
	}
}
