/*
 * Tests the round trip between feature XML and Excel workbooks by driving a MainForm's
 * ExportToExcel and ImportFromExcel with files from the build output's data folder and a per-test
 * temporary folder. Each test gets a new instance, so its form and folder are created before it
 * runs and removed in Dispose. Assertions read the form's status text and open the written
 * workbooks with ClosedXML to check sheet names, cell values, data validation and sheet
 * visibility. The round-trip theory exports, imports and exports again, then compares both
 * workbooks cell by cell.
 */
using System;
using System.IO;
using System.Linq;
using Bentley.OpenRoads.ContentManagementShuttle;
using ClosedXML.Excel;
using Features_ImportExport_Excel;
using Xunit;

public class ConversionTests : IDisposable
{
    /// <summary>
    /// A new folder named by a fresh GUID for each test instance, so tests do not share output
    /// files.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    private readonly MainForm form = new MainForm();

    public ConversionTests()
    {
        // Program.MainForm is static, so it is pointed at this test's form;
        // ExportDefinitions_ReportsUnrecognisedKinds calls a static export directly and still
        // reads its message from this form's status box.
        Program.MainForm = form;
    }

    public void Dispose()
    {
        form.Dispose();
        // The recursive delete removes every workbook and XML file the test wrote.
        Directory.Delete(dir, true);
    }

    private static string Data(string name)
    {
        // Fixture files are read from a data folder beside the test assembly, so they must be
        // copied to the build output.
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
    }

    private string Temp(string name)
    {
        return Path.Combine(dir, name);
    }

    /// <summary>
    /// Checks sheet names in order, each sheet's visibility, then cell values compared by their
    /// string form, so values of different types that print alike still pass.
    /// </summary>
    private static void AssertSameWorkbook(string expectedFile, string actualFile)
    {
        using (var expected = new XLWorkbook(expectedFile))
        using (var actual = new XLWorkbook(actualFile))
        {
            Assert.Equal(expected.Worksheets.Select(w => w.Name), actual.Worksheets.Select(w => w.Name));
            foreach (var sheet in expected.Worksheets)
            {
                var other = actual.Worksheet(sheet.Name);
                Assert.Equal(sheet.Visibility, other.Visibility);
                // The union of used addresses from both sheets means a cell filled only in the
                // actual workbook also fails, not just one missing from it.
                var cells = sheet.CellsUsed().Concat(other.CellsUsed()).Select(c => c.Address.ToString()).Distinct();
                foreach (var address in cells)
                    Assert.True(sheet.Cell(address).Value.ToString() == other.Cell(address).Value.ToString(),
                        sheet.Name + "!" + address + ": " + sheet.Cell(address).Value + " <> " + other.Cell(address).Value);
            }
        }
    }

    [Fact]
    public void ExportDefinitions_WritesEveryKindToItsSheet()
    {
        form.ExportToExcel(Data("definitions.xml"), Temp("definitions.xlsx"));

        Assert.Equal("16 items exported to " + Temp("definitions.xlsx") + Environment.NewLine, form.txtStatus.Text);
        using (var workbook = new XLWorkbook(Temp("definitions.xlsx")))
        {
            Assert.Equal("Symb\\Point", workbook.Worksheet("Point").Cell(2, 6).Value.ToString());
            Assert.Equal("Point\\Survey", workbook.Worksheet("Point").Cell(2, 5).Value.ToString());
            Assert.Equal("Existing", workbook.Worksheet("Terrain").Cell(2, 7).Value.ToString());
            Assert.Equal("Soft Breakline", workbook.Worksheet("Survey").Cell(2, 6).Value.ToString());
            Assert.Equal("Element(1)", workbook.Worksheet("Rail_Turnout_Simple").Cell(3, 23).Value.ToString());
            Assert.Equal("Branch(1)", workbook.Worksheet("Rail_Crossing_Diamond").Cell(3, 12).Value.ToString());
            var linearTemplate = workbook.Worksheet("Linear Template");
            // Columns 6 and 7 must hold real booleans, not text, because Value is compared with
            // bool values.
            Assert.Equal(true, linearTemplate.Cell(2, 6).Value);
            Assert.Equal(false, linearTemplate.Cell(2, 7).Value);
            // Validation is expected on these columns and absent on their neighbours, so any shift
            // in column layout makes the test fail.
            foreach (int column in new[] { 9, 11, 16, 19 })
                Assert.True(linearTemplate.Cell(2, column).HasDataValidation, "Linear Template column " + column);
            foreach (int column in new[] { 10, 12, 18, 21 })
                Assert.False(linearTemplate.Cell(2, column).HasDataValidation, "Linear Template column " + column);
            var corridor = workbook.Worksheet("Corridor");
            foreach (int column in new[] { 14, 16, 21, 24 })
                Assert.True(corridor.Cell(2, column).HasDataValidation, "Corridor column " + column);
            foreach (int column in new[] { 15, 17, 23, 26 })
                Assert.False(corridor.Cell(2, column).HasDataValidation, "Corridor column " + column);
            var tools = workbook.Worksheet("Tools");
            // The Tools sheet is hidden but still holds values, such as Soft Breakline at C3,
            // which also appears on the Survey sheet.
            Assert.Equal(XLWorksheetVisibility.Hidden, tools.Visibility);
            Assert.Equal("Soft Breakline", tools.Cell(3, 3).Value.ToString());
        }
    }

    [Fact]
    public void ExportDefinitions_TurnoutWithoutBranchesKeepsItsName()
    {
        // A minimal turnout of type Simple with no branch elements; its row must still carry the
        // definition's name and path on the Rail_Turnout_Simple sheet.
        File.WriteAllText(Temp("turnout.xml"), "<ContentManagement><FeatureDefinitions><FeatureDefinition name=\"Tu\" featurePath=\"Defs\\Rail\">"
            + "<ApplicationFeatureDefinitions><TurnoutFeatureDefinition ECBaseTurnout_Type=\"Simple\" ECBaseTurnout_Name=\"T1\" />"
            + "</ApplicationFeatureDefinitions></FeatureDefinition></FeatureDefinitions></ContentManagement>");

        form.ExportToExcel(Temp("turnout.xml"), Temp("turnout.xlsx"));

        using (var workbook = new XLWorkbook(Temp("turnout.xlsx")))
        {
            Assert.Equal("Tu", workbook.Worksheet("Rail_Turnout_Simple").Cell(2, 1).Value.ToString());
            Assert.Equal("Defs\\Rail", workbook.Worksheet("Rail_Turnout_Simple").Cell(2, 2).Value.ToString());
        }
    }

    [Fact]
    public void ExportSymbologies_WritesEveryKindToItsSheet()
    {
        form.ExportToExcel(Data("symbologies.xml"), Temp("symbologies.xlsx"));

        Assert.Equal("5 items exported to " + Temp("symbologies.xlsx") + Environment.NewLine, form.txtStatus.Text);
        using (var workbook = new XLWorkbook(Temp("symbologies.xlsx")))
        {
            // Exactly these five sheets, in this order, one for each symbology kind.
            Assert.Equal(new[] { "Point", "Linear", "Profile", "Surface", "Solid" }, workbook.Worksheets.Select(w => w.Name));
            Assert.Equal("Profile Labels", workbook.Worksheet("Point").Cell(2, 5).Value.ToString());
            Assert.Equal("ET\\LnSpiral", workbook.Worksheet("Linear").Cell(2, 8).Value.ToString());
            Assert.Equal("ET\\SoBottom", workbook.Worksheet("Solid").Cell(2, 5).Value.ToString());
        }
    }

    /// <summary>
    /// The second export must match the first cell for cell, and the status must report the count
    /// written: 16 definitions or 5 symbologies.
    /// </summary>
    [Theory]
    [InlineData("definitions.xml", "16 Feature Definitions")]
    [InlineData("symbologies.xml", "5 Feature Symbologies")]
    public void Import_RoundTripGivesTheSameWorkbook(string xmlFile, string written)
    {
        form.ExportToExcel(Data(xmlFile), Temp("first.xlsx"));
        form.ImportFromExcel(Temp("first.xlsx"), Temp("imported.xml"));
        form.ExportToExcel(Temp("imported.xml"), Temp("second.xlsx"));

        Assert.Contains(written + " written to " + Temp("imported.xml"), form.txtStatus.Text);
        AssertSameWorkbook(Temp("first.xlsx"), Temp("second.xlsx"));
    }

    [Fact]
    public void ExportDefinitions_ReportsUnrecognisedKinds()
    {
        // Item holds a plain string, which matches no definition kind, so the export must count it
        // as unrecognized.
        var definition = new FeatureDefinition { name = "Odd", ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions { Item = "not a kind" } };
        var content = new ContentManagement { Item = new FeatureDefinitions { FeatureDefinition = new[] { definition } } };

        // The returned 0 matches nothing exported, while the skipped definition is reported on the
        // form through Program.MainForm.
        Assert.Equal(0, ClosedXML_Excel.SaveContentToExcel(Temp("odd.xlsx"), content));
        Assert.Equal("1 Feature Definitions were not exported because their type was not recognized" + Environment.NewLine, form.txtStatus.Text);
    }

    [Fact]
    public void Import_WorkbookOfNoKnownKind_WritesNothing()
    {
        using (var workbook = new XLWorkbook())
        {
            // The sheet name matches a kind, yet with these hand-set workbook properties the
            // import must write no XML file.
            workbook.Worksheets.Add("Point").Cell(2, 1).Value = "Pt";
            workbook.Properties.Comments = "Made by hand";
            workbook.SaveAs(Temp("other.xlsx"));
        }

        form.ImportFromExcel(Temp("other.xlsx"), Temp("other.xml"));

        Assert.Contains("holds no feature definitions or symbologies; nothing was written", form.txtStatus.Text);
        Assert.False(File.Exists(Temp("other.xml")));
    }

    [Fact]
    public void Import_ReferenceWithoutPath_ShowsTheBadCell()
    {
        form.ExportToExcel(Data("definitions.xml"), Temp("bad.xlsx"));
        using (var workbook = new XLWorkbook(Temp("bad.xlsx")))
        {
            // Replaces the reference that export wrote as Symb\Point with text that has no
            // backslash path part.
            workbook.Worksheet("Point").Cell(2, 6).Value = "NoPath";
            workbook.Save();
        }

        form.ImportFromExcel(Temp("bad.xlsx"), Temp("bad.xml"));

        // The message names the sheet, the field and the bad value, and the failed import must
        // leave no XML file behind.
        Assert.Contains("Import failed: Reference field does not include a path: Point - Point Feature Symbology - NoPath", form.txtStatus.Text);
        Assert.False(File.Exists(Temp("bad.xml")));
    }
}
