/*
 * Formats worksheets made with ClosedXML. One helper styles a header range as a bold,
 * left-aligned, light blue, bottom-bordered locked band and fits its row height. The other marks
 * the used cells of the first four columns as text.
 */
using Bentley.OpenRoads.ContentManagementShuttle;

namespace Features_ImportExport_Excel
{
    internal partial class ClosedXML_Excel
    {
        private static void SetHeaderStyle(ClosedXML.Excel.IXLRange HeaderRange)
        {
            HeaderRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
            HeaderRange.Style.Font.Bold = true;
            HeaderRange.Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.LightBlue;
            HeaderRange.Style.Border.BottomBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
            // Locking only takes effect once the worksheet itself is protected.
            HeaderRange.Style.Protection.SetLocked(true);
            // Runs after the font is set to bold so the fitted height matches the styled text.
            HeaderRange.FirstCell().WorksheetRow().AdjustToContents();
        }

        private static void SetTextColumns(ClosedXML.Excel.IXLWorksheet wsToSet)
        {
            // CellsUsed skips empty cells, so blank cells keep their default type.
            wsToSet.Column(1).CellsUsed().SetDataType(ClosedXML.Excel.XLDataType.Text);
            wsToSet.Column(2).CellsUsed().SetDataType(ClosedXML.Excel.XLDataType.Text);
            wsToSet.Column(3).CellsUsed().SetDataType(ClosedXML.Excel.XLDataType.Text);
            wsToSet.Column(4).CellsUsed().SetDataType(ClosedXML.Excel.XLDataType.Text);
        }
    }
}
