/*
 * Exports a deserialized content-management document to an Excel workbook with ClosedXML and
 * returns how many items it wrote. For feature definitions, it builds one headed sheet per
 * definition kind and a hidden Tools sheet of dropdown values. It sends each definition, by its
 * exact runtime type, to a new row on the matching sheet, and creates rail turnout and crossing
 * sheets as needed. Once all rows are in, it adds list validations that point into Tools, sizes
 * and text-formats every sheet, and sorts the non-rail data rows by path, then name. Feature
 * symbologies follow the same pattern on five sheets, without Tools or validations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bentley.OpenRoads.ContentManagementShuttle;
using ClosedXML.Excel;
using System.Xml.Serialization;
using System.IO;

namespace Features_ImportExport_Excel
{
    partial class ClosedXML_Excel
    {
        /// <summary>
        /// FileName reaches ClosedXML only through the SaveAs at the end, so no file is written
        /// unless every sheet has been built without an exception. The branch is chosen from the
        /// exact runtime type of Content.Item. The result is the shared Count. For definitions, it
        /// is one per recognised definition with a non-null application item; a turnout or crossing
        /// that fills several rows still counts once. For symbologies, it is one per recognised
        /// symbology.
        /// </summary>
        public static int SaveContentToExcel(string FileName, ContentManagement Content)
        {
            using XLWorkbook workbook = new XLWorkbook();
            // Count runs across every sheet in the chosen branch and is passed to
            // SaveBaseDefinition with each definition row. Row is worked out afresh for each item
            // from its target sheet before any cell of that item is written.
            int Count = 0, Row;
            // GetType() == typeof(...) is an exact type test, so a subclass of FeatureDefinitions
            // would not take this branch. If Content.Item matches neither this type nor
            // FeatureSymbologies, no worksheet is added and Count is still 0 when SaveAs runs.
            if (Content.Item.GetType() == typeof(FeatureDefinitions))
            {
                // Every definition sheet repeats the same five leading headers. No statement in
                // this method writes columns 1 to 5 of a data row, so those cells depend only on
                // SaveBaseDefinition. Point rows fill just column 6, from the first tagged
                // symbology reference.
                var pointWks = workbook.Worksheets.Add("Point");
                pointWks.Cell(1, 1).Value = "Feature Definition Name";
                pointWks.Cell(1, 2).Value = "Feature Definition Path";
                pointWks.Cell(1, 3).Value = "Feature Definition Description";
                pointWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                pointWks.Cell(1, 5).Value = "Feature Definition ItemType";
                pointWks.Cell(1, 6).Value = "Point Feature Symbology";
                // SetHeaderStyle gets exactly the header span, and FreezeRows(1) keeps the header
                // in view while scrolling. Because row 1 is now in use, the LastRowUsed lookups in
                // the loop place the first data row of this sheet at 2.
                SetHeaderStyle(pointWks.Range(1, 1, 1, 6));
                pointWks.SheetView.FreezeRows(1);

                // Column 6 is copied straight from the definition and later gets the TRUE/FALSE
                // dropdown. Columns 7 and 8 are filled by matching tag text on the symbology
                // references, linear first and then profile.
                var linearWks = workbook.Worksheets.Add("Linear");
                linearWks.Cell(1, 1).Value = "Feature Definition Name";
                linearWks.Cell(1, 2).Value = "Feature Definition Path";
                linearWks.Cell(1, 3).Value = "Feature Definition Description";
                linearWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                linearWks.Cell(1, 5).Value = "Feature Definition ItemType";
                linearWks.Cell(1, 6).Value = "Create Template Geometry";
                linearWks.Cell(1, 7).Value = "Linear Feature Symbology";
                linearWks.Cell(1, 8).Value = "Profile Feature Symbology";
                SetHeaderStyle(linearWks.Range(1, 1, 1, 8));
                linearWks.SheetView.FreezeRows(1);

                // Alignment uses the Linear layout except that column 6 holds the corridor
                // template setting. Unlike Linear, no dropdown is attached to that column after
                // the loop.
                var AlignmentWks = workbook.Worksheets.Add("Alignment");
                AlignmentWks.Cell(1, 1).Value = "Feature Definition Name";
                AlignmentWks.Cell(1, 2).Value = "Feature Definition Path";
                AlignmentWks.Cell(1, 3).Value = "Feature Definition Description";
                AlignmentWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                AlignmentWks.Cell(1, 5).Value = "Feature Definition ItemType";
                AlignmentWks.Cell(1, 6).Value = "Corridor Template";
                AlignmentWks.Cell(1, 7).Value = "Linear Feature Symbology";
                AlignmentWks.Cell(1, 8).Value = "Profile Feature Symbology";
                SetHeaderStyle(AlignmentWks.Range(1, 1, 1, 8));
                AlignmentWks.SheetView.FreezeRows(1);

                // Column 6 is a symbology path passed through CleanFeaturePath. Columns 8 and 9
                // are element template paths copied as they are. Columns 7 and 10 later receive
                // TRUE/FALSE dropdowns.
                var SuperWks = workbook.Worksheets.Add("Superelevation");
                SuperWks.Cell(1, 1).Value = "Feature Definition Name";
                SuperWks.Cell(1, 2).Value = "Feature Definition Path";
                SuperWks.Cell(1, 3).Value = "Feature Definition Description";
                SuperWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                SuperWks.Cell(1, 5).Value = "Feature Definition ItemType";
                SuperWks.Cell(1, 6).Value = "Linear Feature Symbology";
                SuperWks.Cell(1, 7).Value = "Display Fill";
                SuperWks.Cell(1, 8).Value = "Left-Side Element Template";
                SuperWks.Cell(1, 9).Value = "Right-Side Element Template";
                SuperWks.Cell(1, 10).Value = "Enable Distance Gradation";
                SetHeaderStyle(SuperWks.Range(1, 1, 1, 10));
                SuperWks.SheetView.FreezeRows(1);

                // The corridor layout pairs each display switch with the reference it uses; for
                // example, Top Mesh Display is column 14 and its feature definition is column 15.
                // The loop first writes the scalar settings in column order. It then fills the
                // reference columns by scanning the feature definition and element template
                // arrays, so the column numbers in both scans must stay in step with these
                // headers.
                var CorridorWks = workbook.Worksheets.Add("Corridor");
                CorridorWks.Cell(1, 1).Value = "Feature Definition Name";
                CorridorWks.Cell(1, 2).Value = "Feature Definition Path";
                CorridorWks.Cell(1, 3).Value = "Feature Definition Description";
                CorridorWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                CorridorWks.Cell(1, 5).Value = "Feature Definition ItemType";
                CorridorWks.Cell(1, 6).Value = "Template Drop Interval Multiplier";
                CorridorWks.Cell(1, 7).Value = "Horizontal Cardinal Points Display";
                CorridorWks.Cell(1, 8).Value = "Vertical Cardinal Points Display";
                CorridorWks.Cell(1, 9).Value = "External Control Points Display";
                CorridorWks.Cell(1, 10).Value = "Densify Horizontal";
                CorridorWks.Cell(1, 11).Value = "Densify Vertical";
                CorridorWks.Cell(1, 12).Value = "Enable Clipping";
                CorridorWks.Cell(1, 13).Value = "Enable Perp. Template Drops";
                CorridorWks.Cell(1, 14).Value = "Top Mesh Display";
                CorridorWks.Cell(1, 15).Value = "Top Mesh Feature Definition";
                CorridorWks.Cell(1, 16).Value = "Bottom Mesh Display";
                CorridorWks.Cell(1, 17).Value = "Bottom Mesh Feature Definition";
                CorridorWks.Cell(1, 18).Value = "Components Display";
                CorridorWks.Cell(1, 19).Value = "Linear Features Display";
                CorridorWks.Cell(1, 20).Value = "Include Null Point Linear Features Display";
                CorridorWks.Cell(1, 21).Value = "Major Contours Display";
                CorridorWks.Cell(1, 22).Value = "Major Contours Interval";
                CorridorWks.Cell(1, 23).Value = "Major Contours Feature Definition";
                CorridorWks.Cell(1, 24).Value = "Minor Contours Display";
                CorridorWks.Cell(1, 25).Value = "Minor Contours Interval";
                CorridorWks.Cell(1, 26).Value = "Minor Contours Feature Definition";
                CorridorWks.Cell(1, 27).Value = "Transverse Display";
                CorridorWks.Cell(1, 28).Value = "Corridor Element Template";
                CorridorWks.Cell(1, 29).Value = "Corridor Handle Length Factor";
                CorridorWks.Cell(1, 30).Value = "Corridor Handle Spacing";
                CorridorWks.Cell(1, 31).Value = "Template Drop Element Template";
                CorridorWks.Cell(1, 32).Value = "Template Drop Handle Length Factor";
                CorridorWks.Cell(1, 33).Value = "Single Station Drop Element Template";
                CorridorWks.Cell(1, 34).Value = "Single Station Drop Handle Length Factor";
                CorridorWks.Cell(1, 35).Value = "Transition Element Template";
                CorridorWks.Cell(1, 36).Value = "Transition Handle Length Factor";
                CorridorWks.Cell(1, 37).Value = "Enable Tunnel";
                CorridorWks.Cell(1, 38).Value = "Point Control Element Template";
                CorridorWks.Cell(1, 39).Value = "Key Station Element Template";
                CorridorWks.Cell(1, 40).Value = "End Condition Exception Element Template";
                CorridorWks.Cell(1, 41).Value = "Secondary Alignment Element Template";
                SetHeaderStyle(CorridorWks.Range(1, 1, 1, 41));
                CorridorWks.SheetView.FreezeRows(1);

                // This layout is the corridor layout without the cardinal point, densify,
                // single-station, transition and tunnel columns and several element template
                // columns. Every later column therefore shifts. The writes for linear templates
                // use these numbers, not the corridor ones, and so do the dropdown ranges added
                // after the loop.
                var LinearTemplateWks = workbook.Worksheets.Add("Linear Template");
                LinearTemplateWks.Cell(1, 1).Value = "Feature Definition Name";
                LinearTemplateWks.Cell(1, 2).Value = "Feature Definition Path";
                LinearTemplateWks.Cell(1, 3).Value = "Feature Definition Description";
                LinearTemplateWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                LinearTemplateWks.Cell(1, 5).Value = "Feature Definition ItemType";
                LinearTemplateWks.Cell(1, 6).Value = "Enable Clipping";
                LinearTemplateWks.Cell(1, 7).Value = "Enable Perp. Template Drops";
                LinearTemplateWks.Cell(1, 8).Value = "External Control Points Display";
                LinearTemplateWks.Cell(1, 9).Value = "Top Mesh Display";
                LinearTemplateWks.Cell(1, 10).Value = "Top Mesh Feature Definition";
                LinearTemplateWks.Cell(1, 11).Value = "Bottom Mesh Display";
                LinearTemplateWks.Cell(1, 12).Value = "Bottom Mesh Feature Definition";
                LinearTemplateWks.Cell(1, 13).Value = "Components Display";
                LinearTemplateWks.Cell(1, 14).Value = "Linear Features Display";
                LinearTemplateWks.Cell(1, 15).Value = "Include Null Point Linear Features Display";
                LinearTemplateWks.Cell(1, 16).Value = "Major Contours Display";
                LinearTemplateWks.Cell(1, 17).Value = "Major Contours Interval";
                LinearTemplateWks.Cell(1, 18).Value = "Major Contours Feature Definition";
                LinearTemplateWks.Cell(1, 19).Value = "Minor Contours Display";
                LinearTemplateWks.Cell(1, 20).Value = "Minor Contours Interval";
                LinearTemplateWks.Cell(1, 21).Value = "Minor Contours Feature Definition";
                LinearTemplateWks.Cell(1, 22).Value = "Transverse Display";
                LinearTemplateWks.Cell(1, 23).Value = "Corridor Element Template";
                LinearTemplateWks.Cell(1, 24).Value = "Corridor Handle Length Factor";
                LinearTemplateWks.Cell(1, 25).Value = "Corridor Handle Spacing";
                LinearTemplateWks.Cell(1, 26).Value = "Template Drop Element Template";
                LinearTemplateWks.Cell(1, 27).Value = "Template Drop Handle Length Factor";
                LinearTemplateWks.Cell(1, 28).Value = "Point Control Element Template";
                SetHeaderStyle(LinearTemplateWks.Range(1, 1, 1, 28));
                LinearTemplateWks.SheetView.FreezeRows(1);

                // Here each contour group runs display, feature definition, then interval (columns
                // 12 to 14 and 15 to 17). On the corridor and linear template sheets the interval
                // comes before the feature definition, so the column numbers cannot be copied
                // between the blocks.
                var SurfaceTemplateWks = workbook.Worksheets.Add("Surface Template");
                SurfaceTemplateWks.Cell(1, 1).Value = "Feature Definition Name";
                SurfaceTemplateWks.Cell(1, 2).Value = "Feature Definition Path";
                SurfaceTemplateWks.Cell(1, 3).Value = "Feature Definition Description";
                SurfaceTemplateWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                SurfaceTemplateWks.Cell(1, 5).Value = "Feature Definition ItemType";
                SurfaceTemplateWks.Cell(1, 6).Value = "Display 3d Linear Features";
                SurfaceTemplateWks.Cell(1, 7).Value = "Top Mesh Display";
                SurfaceTemplateWks.Cell(1, 8).Value = "Top Mesh Feature Definition";
                SurfaceTemplateWks.Cell(1, 9).Value = "Bottom Mesh Display";
                SurfaceTemplateWks.Cell(1, 10).Value = "Bottom Mesh Feature Definition";
                SurfaceTemplateWks.Cell(1, 11).Value = "Components Display";
                SurfaceTemplateWks.Cell(1, 12).Value = "Major Contours Display";
                SurfaceTemplateWks.Cell(1, 13).Value = "Major Contours Feature Definition";
                SurfaceTemplateWks.Cell(1, 14).Value = "Major Contours Interval";
                SurfaceTemplateWks.Cell(1, 15).Value = "Minor Contours Display";
                SurfaceTemplateWks.Cell(1, 16).Value = "Minor Contours Feature Definition";
                SurfaceTemplateWks.Cell(1, 17).Value = "Minor Contours Interval";
                SetHeaderStyle(SurfaceTemplateWks.Range(1, 1, 1, 17));
                SurfaceTemplateWks.SheetView.FreezeRows(1);

                // Column 6 is filled from the TagSurface symbology reference. Column 7 holds a
                // volume option name and later gets a dropdown over Tools B1:B5.
                var TerrainWks = workbook.Worksheets.Add("Terrain");
                TerrainWks.Cell(1, 1).Value = "Feature Definition Name";
                TerrainWks.Cell(1, 2).Value = "Feature Definition Path";
                TerrainWks.Cell(1, 3).Value = "Feature Definition Description";
                TerrainWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                TerrainWks.Cell(1, 5).Value = "Feature Definition ItemType";
                TerrainWks.Cell(1, 6).Value = "Surface Feature Symbology";
                TerrainWks.Cell(1, 7).Value = "Volume Option";
                SetHeaderStyle(TerrainWks.Range(1, 1, 1, 7));
                TerrainWks.SheetView.FreezeRows(1);

                // Mesh extends the terrain columns with cut and fill factors, a split-material
                // flag and two symbology columns that are told apart by their relationship text.
                // Its volume option dropdown covers all nine entries in Tools column B, not the
                // five Terrain uses.
                var MeshWks = workbook.Worksheets.Add("Mesh");
                MeshWks.Cell(1, 1).Value = "Feature Definition Name";
                MeshWks.Cell(1, 2).Value = "Feature Definition Path";
                MeshWks.Cell(1, 3).Value = "Feature Definition Description";
                MeshWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                MeshWks.Cell(1, 5).Value = "Feature Definition ItemType";
                MeshWks.Cell(1, 6).Value = "Surface Feature Symbology";
                MeshWks.Cell(1, 7).Value = "Volume Option";
                MeshWks.Cell(1, 8).Value = "Cut Factor";
                MeshWks.Cell(1, 9).Value = "Fill Factor";
                MeshWks.Cell(1, 10).Value = "Split Material";
                MeshWks.Cell(1, 11).Value = "Remove Only Feature Symbology";
                MeshWks.Cell(1, 12).Value = "Remove and Replace Feature Symbology";
                SetHeaderStyle(MeshWks.Range(1, 1, 1, 12));
                MeshWks.SheetView.FreezeRows(1);

                // Column 6 holds the attribute type name with underscores turned into spaces, the
                // same form as the Tools column C list that becomes its dropdown. Zone and the two
                // codes are copied directly. The two symbology columns are chosen by tag.
                var SurveyWks = workbook.Worksheets.Add("Survey");
                SurveyWks.Cell(1, 1).Value = "Feature Definition Name";
                SurveyWks.Cell(1, 2).Value = "Feature Definition Path";
                SurveyWks.Cell(1, 3).Value = "Feature Definition Description";
                SurveyWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                SurveyWks.Cell(1, 5).Value = "Feature Definition ItemType";
                SurveyWks.Cell(1, 6).Value = "Attribute Type";
                SurveyWks.Cell(1, 7).Value = "Zone";
                SurveyWks.Cell(1, 8).Value = "Alpha Code";
                SurveyWks.Cell(1, 9).Value = "Numeric Code";
                SurveyWks.Cell(1, 10).Value = "Survey Linear Symbology";
                SurveyWks.Cell(1, 11).Value = "Survey Point Symbology";
                SetHeaderStyle(SurveyWks.Range(1, 1, 1, 13));
                SurveyWks.SheetView.FreezeRows(1);

                // Columns 6 to 8 are filled only by tag matching on the symbology references:
                // trace, pond and low point, in that order.
                var TraceWks = workbook.Worksheets.Add("Slope Trace");
                TraceWks.Cell(1, 1).Value = "Feature Definition Name";
                TraceWks.Cell(1, 2).Value = "Feature Definition Path";
                TraceWks.Cell(1, 3).Value = "Feature Definition Description";
                TraceWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                TraceWks.Cell(1, 5).Value = "Feature Definition ItemType";
                TraceWks.Cell(1, 6).Value = "Trace Feature Symbology";
                TraceWks.Cell(1, 7).Value = "Pond Feature Symbology";
                TraceWks.Cell(1, 8).Value = "Low Point Feature Symbology";
                SetHeaderStyle(TraceWks.Range(1, 1, 1, 8));
                TraceWks.SheetView.FreezeRows(1);

                // Column 6 is copied directly from the formula option. Columns 7 to 12 are filled
                // by six tag texts, one per column; no tag here is a substring of another, so the
                // order of the checks does not change where a path lands.
                var AqpWks = workbook.Worksheets.Add("Aquaplaning");
                AqpWks.Cell(1, 1).Value = "Feature Definition Name";
                AqpWks.Cell(1, 2).Value = "Feature Definition Path";
                AqpWks.Cell(1, 3).Value = "Feature Definition Description";
                AqpWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                AqpWks.Cell(1, 5).Value = "Feature Definition ItemType";
                AqpWks.Cell(1, 6).Value = "Flow Line Settings Formula Option";
                AqpWks.Cell(1, 7).Value = "Surface Feature Symbology";
                AqpWks.Cell(1, 8).Value = "Linear Feature Symbology";
                AqpWks.Cell(1, 9).Value = "Low Risk Feature Symbology";
                AqpWks.Cell(1, 10).Value = "Acceptable Risk Feature Symbology";
                AqpWks.Cell(1, 11).Value = "High Risk Feature Symbology";
                AqpWks.Cell(1, 12).Value = "Unacceptable Risk Feature Symbology";
                SetHeaderStyle(AqpWks.Range(1, 1, 1, 12));
                AqpWks.SheetView.FreezeRows(1);

                // Cant rows fill only column 6, from the first tagged symbology reference, the
                // same way Point rows do.
                var CantWks = workbook.Worksheets.Add("Cant");
                CantWks.Cell(1, 1).Value = "Feature Definition Name";
                CantWks.Cell(1, 2).Value = "Feature Definition Path";
                CantWks.Cell(1, 3).Value = "Feature Definition Description";
                CantWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                CantWks.Cell(1, 5).Value = "Feature Definition ItemType";
                CantWks.Cell(1, 6).Value = "Linear Feature Symbology";
                SetHeaderStyle(CantWks.Range(1, 1, 1, 6));
                CantWks.SheetView.FreezeRows(1);

                // The desired, relaxed and unacceptable symbologies each go to their own column by
                // tag; a tag that matches none of the three is ignored.
                var SightWks = workbook.Worksheets.Add("Sight Visibility");
                SightWks.Cell(1, 1).Value = "Feature Definition Name";
                SightWks.Cell(1, 2).Value = "Feature Definition Path";
                SightWks.Cell(1, 3).Value = "Feature Definition Description";
                SightWks.Cell(1, 4).Value = "Feature Definition NameSeed";
                SightWks.Cell(1, 5).Value = "Feature Definition ItemType";
                SightWks.Cell(1, 6).Value = "Desired Feature Symbology";
                SightWks.Cell(1, 7).Value = "Relaxed Feature Symbology";
                SightWks.Cell(1, 8).Value = "Unacceptable Feature Symbology";
                SetHeaderStyle(SightWks.Range(1, 1, 1, 8));
                SightWks.SheetView.FreezeRows(1);

                // Tools is a hidden lookup sheet. Each of its columns is a value list that the
                // validations on the other sheets point to: A1:A2 for booleans, B1:B5 or B1:B9 for
                // volume options, C1:Cn for attribute types, and D1:D2 and E1:E3 for the rail
                // sheets. Moving any entry changes what those dropdowns offer. Because it is added
                // after the fixed content sheets, the formatting loop also reaches it and must
                // skip it when sorting.
                var ToolWks = workbook.Worksheets.Add("Tools");
                ToolWks.Visibility = XLWorksheetVisibility.Hidden;
                ToolWks.Range(1, 1, 2, 1).SetDataType(XLDataType.Text);
                ToolWks.Cell(1, 1).Value = "TRUE";
                ToolWks.Cell(2, 1).Value = "FALSE";
                // Column B lists volume option names. Terrain takes only the first five as its
                // list and Mesh takes all nine, so inserting a name above row 6 changes both
                // dropdowns, while one added below row 9 reaches neither.
                ToolWks.Cell(1, 2).Value = "Design";
                ToolWks.Cell(2, 2).Value = "Existing";
                ToolWks.Cell(3, 2).Value = "None";
                ToolWks.Cell(4, 2).Value = "Subgrade";
                ToolWks.Cell(5, 2).Value = "Substrata";
                ToolWks.Cell(6, 2).Value = "Cut";
                ToolWks.Cell(7, 2).Value = "Fill";
                ToolWks.Cell(8, 2).Value = "Unsuitable";
                ToolWks.Cell(9, 2).Value = "Custom";
                ToolWks.Range(1, 2, 5, 2).SetDataType(XLDataType.Text);
                ToolWks.Range(1, 2, 9, 2).SetDataType(XLDataType.Text);
                // Column C is built at run time from the TMAttributeTypeOption enum, one name per
                // row starting at row 1. Underscores are turned into spaces exactly as the Survey
                // rows are written, so the stored value and the dropdown text agree. With n names
                // the list fills C1:Cn, and the Survey validation reuses names.Length to cover
                // that same range.
                string[] names = Enum.GetNames(typeof(TMAttributeTypeOption));
                for (int i = 0; i < names.Length; i++) ToolWks.Cell(i + 1, 3).Value = names[i].Replace('_', ' ');
                ToolWks.Range(1, 3, names.Length, 3).SetDataType(XLDataType.Text);
                // Columns D and E feed the dropdowns for columns 8 and 10 of the rail sheets.
                // Those dropdowns are attached in the formatting loop, because rail sheets exist
                // only once a turnout or crossing has been written.
                ToolWks.Cell(1, 4).Value = "Swiss";
                ToolWks.Cell(2, 4).Value = "German";
                ToolWks.Range(1, 4, 2, 4).SetDataType(XLDataType.Text);
                ToolWks.Cell(1, 5).Value = "Centerline";
                ToolWks.Cell(2, 5).Value = "Inner";
                ToolWks.Cell(3, 5).Value = "Outer";
                ToolWks.Range(1, 5, 3, 5).SetDataType(XLDataType.Text);

                // Error counts definitions whose application item is present but matches none of
                // the recognised types. It is used only for the status message after the loop.
                int Error = 0;
                // The cast cannot fail here, because the enclosing test has already checked the
                // exact type of Content.Item.
                FeatureDefinitions fds = (FeatureDefinitions)Content.Item;
                foreach (FeatureDefinition fd in fds.FeatureDefinition)
                {
                    // A definition with no application item is skipped before Count++. It is
                    // neither counted nor included in Error.
                    if (fd.ApplicationFeatureDefinitions.Item == null) continue;
                    // Count is raised before the type is known and lowered again in the final
                    // else, so after the loop it equals the number of recognised definitions. For
                    // example, 10 definitions with 1 null item and 2 unknown types give Count 7
                    // and Error 2.
                    Count++;
                    if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(PointFeatureDefinition))
                    {
                        PointFeatureDefinition pfd = (PointFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        // LastRowUsed returns null only for a sheet with nothing in use, and the
                        // ?? 0 turns that into row 1. Because the header already fills row 1, the
                        // first point definition lands on row 2 and each later one on the next
                        // free row. Rows are therefore appended without gaps, which the validation
                        // ranges after the loop rely on.
                        Row = (pointWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        // SaveBaseDefinition receives the sheet by ref along with the row, the
                        // definition and the running Count. Every branch calls it for each row it
                        // writes, before or while filling its own columns.
                        SaveBaseDefinition(ref pointWks, Row, fd, Count);
                        // Only the first tagged reference is read. A point definition with a null
                        // or empty reference array leaves column 6 blank instead of failing.
                        if (pfd.TaggedFeatureSymbologyRef != null && pfd.TaggedFeatureSymbologyRef.Length > 0)
                        {
                            pointWks.Cell(Row, 6).Value = pfd.TaggedFeatureSymbologyRef[0].featurePath.CleanFeaturePath();
                        }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(LinearFeatureDefinition))
                    {
                        LinearFeatureDefinition lfd = (LinearFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (linearWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref linearWks, Row, fd, Count);
                        // The value is assigned as it is from the definition. Column 6 is also
                        // where the TRUE/FALSE dropdown is attached after the loop.
                        linearWks.Cell(Row, 6).Value = lfd.AlignmentObjectSettingsCreateTemplateGeometry;
                        // Tags are matched by substring and tested in order, so a tag containing
                        // both texts goes to column 7. When several references carry the same tag,
                        // each one overwrites the cell and the last one stays. Symbology paths
                        // pass through CleanFeaturePath, while element template and feature
                        // definition paths elsewhere are copied unchanged.
                        if (lfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in lfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagLinear"))
                                {
                                    linearWks.Cell(Row, 7).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagProfile"))
                                {
                                    linearWks.Cell(Row, 8).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(AlignmentFeatureDefinition))
                    {
                        AlignmentFeatureDefinition afd = (AlignmentFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (AlignmentWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref AlignmentWks, Row, fd, Count);
                        // Column 6 holds the alignment's corridor template setting. The symbology
                        // scan below mirrors the Linear one, with the same columns 7 and 8.
                        AlignmentWks.Cell(Row, 6).Value = afd.AlignmentObjectSettingsCorridorTemplate;
                        if (afd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in afd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagLinear"))
                                {
                                    AlignmentWks.Cell(Row, 7).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagProfile"))
                                {
                                    AlignmentWks.Cell(Row, 8).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(SuperelevationFeatureDefinition))
                    {
                        SuperelevationFeatureDefinition sfd = (SuperelevationFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (SuperWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref SuperWks, Row, fd, Count);
                        // Only the TagLinear reference is written here; references with other tags
                        // are passed over.
                        if (sfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in sfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagLinear"))
                                {
                                    SuperWks.Cell(Row, 6).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                        // Column 7 holds the display fill setting, which receives a TRUE/FALSE
                        // dropdown after the loop.
                        SuperWks.Cell(Row, 7).Value = sfd.SuperElevationObjectSettingsDisplayFill;
                        // Left and right element templates are told apart by relationship text and
                        // written as raw paths. A relationship that contains neither text is
                        // ignored.
                        if (sfd.ElementTemplateRef != null)
                            foreach (FeatureRef fr in sfd.ElementTemplateRef)
                            {
                                if (fr.relationship.Contains("LeftSideElementTemplate"))
                                {
                                    SuperWks.Cell(Row, 8).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("RightSideElementTemplate"))
                                {
                                    SuperWks.Cell(Row, 9).Value = fr.featurePath;
                                }
                            }
                        // The ...Specified flag follows the XmlSerializer convention for optional
                        // values: when it is false, the element was absent from the XML. Column 10
                        // is then left blank instead of showing the property's default.
                        if (sfd.SuperElevationObjectSettingsEnableGradientSpecified)
                        {
                            SuperWks.Cell(Row, 10).Value = sfd.SuperElevationObjectSettingsEnableGradient;
                        }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(CorridorFeatureDefinition))
                    {
                        CorridorFeatureDefinition cfd = (CorridorFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (CorridorWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref CorridorWks, Row, fd, Count);
                        // The scalar settings are written first. The multiplier and the display
                        // and enable flags are assigned as they are. The contour intervals, handle
                        // length factors and handle spacing go through ToString(), so those cells
                        // hold text. Columns 15, 17, 23 and 26 and the element template columns
                        // stay blank until the reference scans below fill them.
                        CorridorWks.Cell(Row, 6).Value = cfd.CorridorObjectSettings_TemplateDropIntervalMultiplier;
                        CorridorWks.Cell(Row, 7).Value = cfd.CorridorObjectSettings_HorizontalCardinalPointsDisplay;
                        CorridorWks.Cell(Row, 8).Value = cfd.CorridorObjectSettings_VerticalCardinalPointsDisplay;
                        CorridorWks.Cell(Row, 9).Value = cfd.CorridorObjectSettings_ExternalControlPointsDisplay;
                        CorridorWks.Cell(Row, 10).Value = cfd.CorridorObjectSettings_DensifyHorizontal;
                        CorridorWks.Cell(Row, 11).Value = cfd.CorridorObjectSettings_DensifyVertical;
                        CorridorWks.Cell(Row, 12).Value = cfd.CorridorObjectSettings_EnableClipping;
                        CorridorWks.Cell(Row, 13).Value = cfd.CorridorObjectSettings_EnablePerpendicularTemplateDrops;
                        CorridorWks.Cell(Row, 14).Value = cfd.CorridorObjectSettings_TopMeshDisplay;
                        CorridorWks.Cell(Row, 16).Value = cfd.CorridorObjectSettings_BottomMeshDisplay;
                        CorridorWks.Cell(Row, 18).Value = cfd.CorridorObjectSettings_ComponentsDisplay;
                        CorridorWks.Cell(Row, 19).Value = cfd.CorridorObjectSettings_LinearFeaturesDisplay;
                        CorridorWks.Cell(Row, 20).Value = cfd.CorridorObjectSettings_IncludeNullPointLinearFeaturesDisplay;
                        CorridorWks.Cell(Row, 21).Value = cfd.CorridorObjectSettings_MajorContourDisplay;
                        CorridorWks.Cell(Row, 22).Value = cfd.CorridorObjectSettings_MajorContourInterval.ToString();
                        CorridorWks.Cell(Row, 24).Value = cfd.CorridorObjectSettings_MinorContourDisplay;
                        CorridorWks.Cell(Row, 25).Value = cfd.CorridorObjectSettings_MinorContourInterval.ToString();
                        CorridorWks.Cell(Row, 27).Value = cfd.CorridorObjectSettings_TransverseDisplay;
                        CorridorWks.Cell(Row, 29).Value = cfd.CorridorObjectSettings_CorridorHandleLengthFactor.ToString();
                        CorridorWks.Cell(Row, 30).Value = cfd.CorridorObjectSettings_CorridorHandleSpacing.ToString();
                        CorridorWks.Cell(Row, 32).Value = cfd.CorridorObjectSettings_TemplateDropHandleLengthFactor.ToString();
                        CorridorWks.Cell(Row, 34).Value = cfd.CorridorObjectSettings_SingleStationDropHandleLengthFactor.ToString();
                        CorridorWks.Cell(Row, 36).Value = cfd.CorridorObjectSettings_TransitionHandleLengthFactor.ToString();
                        // Feature definition references fill the columns paired with their display
                        // switches: TopMesh to 15, BottomMesh to 17, MajorContours to 23 and
                        // MinorContours to 26. Each reference goes to the first text it contains,
                        // and later duplicates overwrite earlier ones.
                        if (cfd.FeatureDefinitionRef != null)
                            foreach (FeatureRef fr in cfd.FeatureDefinitionRef)
                            {
                                if (fr.relationship.Contains("TopMesh"))
                                {
                                    CorridorWks.Cell(Row, 15).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("BottomMesh"))
                                {
                                    CorridorWks.Cell(Row, 17).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("MajorContours"))
                                {
                                    CorridorWks.Cell(Row, 23).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("MinorContours"))
                                {
                                    CorridorWks.Cell(Row, 26).Value = fr.featurePath;
                                }
                            }
                        // Element template relationships fill columns 28, 31, 33, 35 and 38 to 41.
                        // None of the eight texts tested is a substring of another, so a
                        // relationship holding exactly one of them lands in the same column
                        // whatever the order of the checks.
                        if (cfd.ElementTemplateRef != null)
                            foreach (FeatureRef fr in cfd.ElementTemplateRef)
                            {
                                if (fr.relationship.Contains("CorridorElement"))
                                {
                                    CorridorWks.Cell(Row, 28).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("TemplateDropElement"))
                                {
                                    CorridorWks.Cell(Row, 31).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("SingleStationDropElement"))
                                {
                                    CorridorWks.Cell(Row, 33).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("TransitionElement"))
                                {
                                    CorridorWks.Cell(Row, 35).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("PointControlElement"))
                                {
                                    CorridorWks.Cell(Row, 38).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("KeyStationElement"))
                                {
                                    CorridorWks.Cell(Row, 39).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("EndConditionExceptionElement"))
                                {
                                    CorridorWks.Cell(Row, 40).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("SecondaryAlignmentElement"))
                                {
                                    CorridorWks.Cell(Row, 41).Value = fr.featurePath;
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(LinearTemplateFeatureDefinition))
                    {
                        LinearTemplateFeatureDefinition lfd = (LinearTemplateFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (LinearTemplateWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref LinearTemplateWks, Row, fd, Count);
                        // The linear template settings map to the shifted columns of this sheet.
                        // For example, major contour display goes to 16 and its interval to 17,
                        // not to 21 and 22 as on the corridor sheet. Intervals and factors are
                        // stored as text through ToString().
                        LinearTemplateWks.Cell(Row, 6).Value = lfd.LinearTemplateObjectSettings_EnableClipping;
                        LinearTemplateWks.Cell(Row, 7).Value = lfd.LinearTemplateObjectSettings_EnablePerpendicularTemplateDrops;
                        LinearTemplateWks.Cell(Row, 8).Value = lfd.LinearTemplateObjectSettings_ExternalControlPoints;
                        LinearTemplateWks.Cell(Row, 9).Value = lfd.LinearTemplateObjectSettings_TopMeshDisplay;
                        LinearTemplateWks.Cell(Row, 11).Value = lfd.LinearTemplateObjectSettings_BottomMeshDisplay;
                        LinearTemplateWks.Cell(Row, 13).Value = lfd.LinearTemplateObjectSettings_ComponentsDisplay;
                        LinearTemplateWks.Cell(Row, 14).Value = lfd.LinearTemplateObjectSettings_LinearFeaturesDisplay;
                        LinearTemplateWks.Cell(Row, 15).Value = lfd.LinearTemplateObjectSettings_IncludeNullPointLinearFeaturesDisplay;
                        LinearTemplateWks.Cell(Row, 16).Value = lfd.LinearTemplateObjectSettings_MajorContoursDisplay;
                        LinearTemplateWks.Cell(Row, 17).Value = lfd.LinearTemplateObjectSettings_MajorContourInterval.ToString();
                        LinearTemplateWks.Cell(Row, 19).Value = lfd.LinearTemplateObjectSettings_MinorContoursDisplay;
                        LinearTemplateWks.Cell(Row, 20).Value = lfd.LinearTemplateObjectSettings_MinorContourInterval.ToString();
                        LinearTemplateWks.Cell(Row, 22).Value = lfd.LinearTemplateObjectSettings_TransverseDisplay;
                        LinearTemplateWks.Cell(Row, 24).Value = lfd.LinearTemplateObjectSettings_CorridorHandleLengthFactor.ToString();
                        LinearTemplateWks.Cell(Row, 25).Value = lfd.LinearTemplateObjectSettings_CorridorHandleSpacing.ToString();
                        LinearTemplateWks.Cell(Row, 27).Value = lfd.LinearTemplateObjectSettings_TemplateDropHandleLengthFactor.ToString();
                        // The same four feature definition relationships as for corridors, written
                        // to this sheet's columns 10, 12, 18 and 21.
                        if (lfd.FeatureDefinitionRef != null)
                            foreach (FeatureRef fr in lfd.FeatureDefinitionRef)
                            {
                                if (fr.relationship.Contains("TopMesh"))
                                {
                                    LinearTemplateWks.Cell(Row, 10).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("BottomMesh"))
                                {
                                    LinearTemplateWks.Cell(Row, 12).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("MajorContours"))
                                {
                                    LinearTemplateWks.Cell(Row, 18).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("MinorContours"))
                                {
                                    LinearTemplateWks.Cell(Row, 21).Value = fr.featurePath;
                                }
                            }
                        // Only three element template relationships exist on this sheet: corridor
                        // to 23, template drop to 26 and point control to 28.
                        if (lfd.ElementTemplateRef != null)
                            foreach (FeatureRef fr in lfd.ElementTemplateRef)
                            {
                                if (fr.relationship.Contains("CorridorElement"))
                                {
                                    LinearTemplateWks.Cell(Row, 23).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("TemplateDropElement"))
                                {
                                    LinearTemplateWks.Cell(Row, 26).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("PointControlElement"))
                                {
                                    LinearTemplateWks.Cell(Row, 28).Value = fr.featurePath;
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(SurfaceTemplateFeatureDefinition))
                    {
                        SurfaceTemplateFeatureDefinition sfd = (SurfaceTemplateFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (SurfaceTemplateWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref SurfaceTemplateWks, Row, fd, Count);
                        // The surface template scalars go to 6, 7, 9, 11, 12, 14, 15 and 17,
                        // leaving 8, 10, 13 and 16 for the referenced feature definitions.
                        // Intervals are written as text.
                        SurfaceTemplateWks.Cell(Row, 6).Value = sfd.SurfaceTemplateObjectSettings_3dLinearFeaturesDisplay;
                        SurfaceTemplateWks.Cell(Row, 7).Value = sfd.SurfaceTemplateObjectSettings_TopMeshDisplay;
                        SurfaceTemplateWks.Cell(Row, 9).Value = sfd.SurfaceTemplateObjectSettings_BottomMeshDisplay;
                        SurfaceTemplateWks.Cell(Row, 11).Value = sfd.SurfaceTemplateObjectSettings_ComponentsDisplay;
                        SurfaceTemplateWks.Cell(Row, 12).Value = sfd.SurfaceTemplateObjectSettings_MajorContourDisplay;
                        SurfaceTemplateWks.Cell(Row, 14).Value = sfd.SurfaceTemplateObjectSettings_MajorContourInterval.ToString();
                        SurfaceTemplateWks.Cell(Row, 15).Value = sfd.SurfaceTemplateObjectSettings_MinorContourDisplay;
                        SurfaceTemplateWks.Cell(Row, 17).Value = sfd.SurfaceTemplateObjectSettings_MinorContourInterval.ToString();
                        // In this scan the contour feature definitions go to 13 and 16, next to
                        // their display columns, following this sheet's own order.
                        if (sfd.FeatureDefinitionRef != null)
                            foreach (FeatureRef fr in sfd.FeatureDefinitionRef)
                            {
                                if (fr.relationship.Contains("TopMesh"))
                                {
                                    SurfaceTemplateWks.Cell(Row, 8).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("BottomMesh"))
                                {
                                    SurfaceTemplateWks.Cell(Row, 10).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("MajorContours"))
                                {
                                    SurfaceTemplateWks.Cell(Row, 13).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("MinorContours"))
                                {
                                    SurfaceTemplateWks.Cell(Row, 16).Value = fr.featurePath;
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(TerrainFeatureDefinition))
                    {
                        TerrainFeatureDefinition tfd = (TerrainFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (TerrainWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref TerrainWks, Row, fd, Count);
                        // Only a TagSurface reference fills column 6; other tags on a terrain
                        // definition are ignored.
                        if (tfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in tfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagSurface"))
                                {
                                    TerrainWks.Cell(Row, 6).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                        // Enum.GetName turns the stored value into its member name, which is the
                        // text the Tools column B list offers. A value with no named member gives
                        // null.
                        TerrainWks.Cell(Row, 7).Value = Enum.GetName(typeof(VolumeOption), tfd.TerrainObjectSettingsVolumeOption);
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(MeshFeatureDefinition))
                    {
                        MeshFeatureDefinition mfd = (MeshFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (MeshWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref MeshWks, Row, fd, Count);
                        if (mfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in mfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagSurface"))
                                {
                                    MeshWks.Cell(Row, 6).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                        // These references are told apart by relationship text instead of by tag.
                        // They use CleanFeaturePath like the tagged symbologies.
                        if (mfd.FeatureSymbologyRef != null)
                            foreach (FeatureRef fr in mfd.FeatureSymbologyRef)
                            {
                                // NotReplaced must be tested before Replaced, because
                                // Contains("Replaced") is also true for any text that contains
                                // NotReplaced. With the checks swapped, every remove-only
                                // symbology would land in column 12.
                                if (fr.relationship.Contains("NotReplaced"))
                                {
                                    MeshWks.Cell(Row, 11).Value = fr.featurePath.CleanFeaturePath();
                                }
                                else if (fr.relationship.Contains("Replaced"))
                                {
                                    MeshWks.Cell(Row, 12).Value = fr.featurePath.CleanFeaturePath();
                                }
                            }
                        // The volume option is written as an enum name so it matches the
                        // nine-entry Tools list. Cut factor, fill factor and split material are
                        // assigned as they are, and split material later gets the TRUE/FALSE
                        // dropdown.
                        MeshWks.Cell(Row, 7).Value = Enum.GetName(typeof(VolumeOption), mfd.MeshObjectSettingsVolumeOption);
                        MeshWks.Cell(Row, 8).Value = mfd.MeshObjectSettingsCutFactor;
                        MeshWks.Cell(Row, 9).Value = mfd.MeshObjectSettingsFillFactor;
                        MeshWks.Cell(Row, 10).Value = mfd.MeshObjectSettingsSplitMaterial;
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(SurveyFeatureDefinition))
                    {
                        SurveyFeatureDefinition sfd = (SurveyFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (SurveyWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref SurveyWks, Row, fd, Count);
                        // The underscore-to-space conversion here must match the one used to fill
                        // Tools column C, or the written value would not appear in the Survey
                        // dropdown.
                        SurveyWks.Cell(Row, 6).Value = Enum.GetName(typeof(TMAttributeTypeOption), sfd.PROP_TMAttributeType).Replace('_', ' ');
                        SurveyWks.Cell(Row, 7).Value = sfd.PROP_Zone;
                        SurveyWks.Cell(Row, 8).Value = sfd.PROP_AlphaCode;
                        SurveyWks.Cell(Row, 9).Value = sfd.PROP_NumericCode;
                        if (sfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in sfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagLinear"))
                                {
                                    SurveyWks.Cell(Row, 10).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagPoint"))
                                {
                                    SurveyWks.Cell(Row, 11).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(SlopeTraceFeatureDefinition))
                    {
                        SlopeTraceFeatureDefinition tfd = (SlopeTraceFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (TraceWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref TraceWks, Row, fd, Count);
                        // Trace, pond and low-point symbologies each have their own tag; they are
                        // tested in that order and written through CleanFeaturePath.
                        if (tfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in tfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagTrace"))
                                {
                                    TraceWks.Cell(Row, 6).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagPond"))
                                {
                                    TraceWks.Cell(Row, 7).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagLowPoint"))
                                {
                                    TraceWks.Cell(Row, 8).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(AquaplaningFeatureDefinition))
                    {
                        AquaplaningFeatureDefinition afd = (AquaplaningFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (AqpWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref AqpWks, Row, fd, Count);
                        // The formula option is copied directly into column 6; the remaining
                        // columns come only from the tagged references below.
                        AqpWks.Cell(Row, 6).Value = afd.FlowLineSettingsFormulaOption;
                        if (afd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in afd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagSurface"))
                                {
                                    AqpWks.Cell(Row, 7).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagLinear"))
                                {
                                    AqpWks.Cell(Row, 8).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagLowRisk"))
                                {
                                    AqpWks.Cell(Row, 9).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagAcceptableRisk"))
                                {
                                    AqpWks.Cell(Row, 10).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagHighRisk"))
                                {
                                    AqpWks.Cell(Row, 11).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagUnacceptableRisk"))
                                {
                                    AqpWks.Cell(Row, 12).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(TurnoutFeatureDefinition))
                    {
                        TurnoutFeatureDefinition tfd = (TurnoutFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        // Each turnout type value gets its own sheet. The name is built from
                        // ECBaseTurnout_Type, so all turnouts of one type share a sheet, and the
                        // first turnout of a new type creates one. The "Rail" prefix is what the
                        // formatting loop later tests.
                        var name = "Rail_Turnout_" + tfd.ECBaseTurnout_Type;
                        IXLWorksheet worksheet = null;
                        // workbook.Worksheet(name) throws when no sheet has that name. The catch
                        // block is what handles the first turnout of a type: it creates the sheet
                        // with its 26 headers. Later turnouts of that type reach the try block's
                        // LastRowUsed path instead.
                        try
                        {
                            worksheet = workbook.Worksheet(name);
                            Row = (worksheet.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        }
                        catch
                        {
                            worksheet = workbook.Worksheets.Add(name);
                            worksheet.Cell(1, 1).Value = "Feature Definition Name";
                            worksheet.Cell(1, 2).Value = "Feature Definition Path";
                            worksheet.Cell(1, 3).Value = "Feature Definition Description";
                            worksheet.Cell(1, 4).Value = "Feature Definition NameSeed";
                            worksheet.Cell(1, 5).Value = "Feature Definition ItemType";
                            worksheet.Cell(1, 6).Value = "Turnout_Name";
                            worksheet.Cell(1, 7).Value = "Turnout_Description";
                            worksheet.Cell(1, 8).Value = "Turnout_BendingMethod";
                            worksheet.Cell(1, 9).Value = "Linear Feature Symbology";
                            worksheet.Cell(1, 10).Value = "Branches_LengthAlong";
                            worksheet.Cell(1, 11).Value = "Branches_MinimumBendingRadius";
                            worksheet.Cell(1, 12).Value = "Branch_Name";
                            worksheet.Cell(1, 13).Value = "Branch_TheoreticalToActual";
                            worksheet.Cell(1, 14).Value = "Branch_LengthAlongMainline";
                            worksheet.Cell(1, 15).Value = "Branch_Length0To2";
                            worksheet.Cell(1, 16).Value = "Branch_Length0To3";
                            worksheet.Cell(1, 17).Value = "Branch_RatioAt0";
                            worksheet.Cell(1, 18).Value = "Branch_RatioAt1";
                            worksheet.Cell(1, 19).Value = "Branch_DistanceLLSlpr";
                            worksheet.Cell(1, 20).Value = "Branch_LeadingLinear";
                            worksheet.Cell(1, 21).Value = "Branch_LinearSlpr";
                            worksheet.Cell(1, 22).Value = "Branch_CircularSlpr";
                            worksheet.Cell(1, 23).Value = "Element_Name";
                            worksheet.Cell(1, 24).Value = "Element_Length";
                            worksheet.Cell(1, 25).Value = "Element_EntranceRadius";
                            worksheet.Cell(1, 26).Value = "Element_ExitRadius";
                            SetHeaderStyle(worksheet.Range(1, 1, 1, 26));
                            worksheet.SheetView.FreezeRows(1);
                            // A sheet created here holds only its header, so the first data row is
                            // 2, the same value LastRowUsed would have given.
                            Row = 2;
                        }
                        // Columns 6 to 11 are turnout-level values and are written once, on the
                        // first row of this definition. Any further branch or element rows carry
                        // only their own columns plus whatever SaveBaseDefinition writes.
                        worksheet.Cell(Row, 6).Value = tfd.ECBaseTurnout_Name;
                        worksheet.Cell(Row, 7).Value = tfd.ECBaseTurnout_Description;
                        worksheet.Cell(Row, 8).Value = tfd.ECBaseTurnout_BendingMethod;
                        if (tfd.TaggedFeatureSymbologyRef != null)
                        {
                            if (tfd.TaggedFeatureSymbologyRef.Length > 0)
                            {
                                // As with Point and Cant, only the first tagged reference is used
                                // for column 9.
                                worksheet.Cell(Row, 9).Value = tfd.TaggedFeatureSymbologyRef[0].featurePath.CleanFeaturePath();
                            }
                        }
                        worksheet.Cell(Row, 10).Value = tfd.ECBaseTurnout_LengthAlong;
                        worksheet.Cell(Row, 11).Value = tfd.ECBaseTurnout_MininumBendingRadius;
                        // Each branch takes at least one row, and each element of a branch takes
                        // its own row, with Row advanced after every one. For example, starting at
                        // row 5, with branch 0 holding three elements and branch 1 none: rows 5 to
                        // 7 get Element(0) to Element(2) under Branch(0), row 8 gets Branch(1),
                        // and Row ends at 9. If the branch array is present but empty, the loop
                        // never runs and SaveBaseDefinition is not called for this definition.
                        if (tfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch != null)
                        {
                            // The index starts at -1 and is raised at the top of the loop, so
                            // branch labels are zero-based: Branch(0), Branch(1), and so on.
                            int i = -1;
                            foreach (var branch in tfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch)
                            {
                                i++;
                                // The branch label and settings are written on the branch's first
                                // row only; its later element rows leave columns 12 to 20 blank.
                                worksheet.Cell(Row, 12).Value = "Branch(" + i + ")";
                                worksheet.Cell(Row, 13).Value = branch.ECBaseTurnoutBranchObjectSettings_TheoreticalToActual;
                                worksheet.Cell(Row, 14).Value = branch.ECBaseTurnoutBranchObjectSettings_LengthAlongMainline;
                                worksheet.Cell(Row, 15).Value = branch.ECBaseTurnoutBranchObjectSettings_Length0To2;
                                worksheet.Cell(Row, 16).Value = branch.ECBaseTurnoutBranchObjectSettings_Length0To3;
                                worksheet.Cell(Row, 17).Value = branch.ECBaseTurnoutBranchObjectSettings_RatioAt0;
                                worksheet.Cell(Row, 18).Value = branch.ECBaseTurnoutBranchObjectSettings_RatioAt1;
                                worksheet.Cell(Row, 19).Value = branch.ECBaseTurnoutBranchObjectSettings_DistanceLLSlpr;
                                worksheet.Cell(Row, 20).Value = branch.ECBaseTurnoutBranchObjectSettings_LeadingLinear;
                                if (branch.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element != null)
                                {
                                    int j = -1;
                                    // The element index restarts for each branch, so every
                                    // branch's first element is labelled Element(0).
                                    foreach (var element in branch.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element)
                                    {
                                        j++;
                                        worksheet.Cell(Row, 23).Value = "Element(" + j + ")";
                                        worksheet.Cell(Row, 24).Value = element.ECBaseTurnoutElementObjectSettings_Length;
                                        worksheet.Cell(Row, 25).Value = element.ECBaseTurnoutElementObjectSettings_EntranceRadius;
                                        worksheet.Cell(Row, 26).Value = element.ECBaseTurnoutElementObjectSettings_ExitRadius;
                                        // SaveBaseDefinition runs once per written row, so every
                                        // element row repeats the definition's base data with the
                                        // same Count. Row++ then moves to the row for the next
                                        // element or branch.
                                        SaveBaseDefinition(ref worksheet, Row, fd, Count);
                                        Row++;
                                    }
                                }
                                else
                                {
                                    // A branch with no element array still takes one row, holding
                                    // its branch columns and the base data.
                                    SaveBaseDefinition(ref worksheet, Row, fd, Count);
                                    Row++;
                                }
                            }
                        }
                        else
                        {
                            // With no branch array at all, the definition gets one row: the
                            // turnout-level values already written plus the base data.
                            SaveBaseDefinition(ref worksheet, Row, fd, Count);
                            Row++;
                        }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(CrossingFeatureDefinition))
                    {
                        CrossingFeatureDefinition cfd = (CrossingFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        // Crossings follow the turnout path exactly, with the same 26 headers and
                        // the same row layout, but on sheets named Rail_Crossing_ plus the type.
                        // Both prefixes begin with "Rail", so crossings get the same dropdowns as
                        // turnouts and are likewise left unsorted.
                        var name = "Rail_Crossing_" + cfd.ECBaseTurnout_Type;
                        IXLWorksheet worksheet = null;
                        try
                        {
                            // The lookup works as in the turnout branch: a missing sheet throws
                            // and the catch block creates it.
                            worksheet = workbook.Worksheet(name);
                            Row = (worksheet.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        }
                        catch
                        {
                            worksheet = workbook.Worksheets.Add(name);
                            worksheet.Cell(1, 1).Value = "Feature Definition Name";
                            worksheet.Cell(1, 2).Value = "Feature Definition Path";
                            worksheet.Cell(1, 3).Value = "Feature Definition Description";
                            worksheet.Cell(1, 4).Value = "Feature Definition NameSeed";
                            worksheet.Cell(1, 5).Value = "Feature Definition ItemType";
                            worksheet.Cell(1, 6).Value = "Turnout_Name";
                            worksheet.Cell(1, 7).Value = "Turnout_Description";
                            worksheet.Cell(1, 8).Value = "Turnout_BendingMethod";
                            worksheet.Cell(1, 9).Value = "Linear Feature Symbology";
                            worksheet.Cell(1, 10).Value = "Branches_LengthAlong";
                            worksheet.Cell(1, 11).Value = "Branches_MinimumBendingRadius";
                            worksheet.Cell(1, 12).Value = "Branch_Name";
                            worksheet.Cell(1, 13).Value = "Branch_TheoreticalToActual";
                            worksheet.Cell(1, 14).Value = "Branch_LengthAlongMainline";
                            worksheet.Cell(1, 15).Value = "Branch_Length0To2";
                            worksheet.Cell(1, 16).Value = "Branch_Length0To3";
                            worksheet.Cell(1, 17).Value = "Branch_RatioAt0";
                            worksheet.Cell(1, 18).Value = "Branch_RatioAt1";
                            worksheet.Cell(1, 19).Value = "Branch_DistanceLLSlpr";
                            worksheet.Cell(1, 20).Value = "Branch_LeadingLinear";
                            worksheet.Cell(1, 21).Value = "Branch_LinearSlpr";
                            worksheet.Cell(1, 22).Value = "Branch_CircularSlpr";
                            worksheet.Cell(1, 23).Value = "Element_Name";
                            worksheet.Cell(1, 24).Value = "Element_Length";
                            worksheet.Cell(1, 25).Value = "Element_EntranceRadius";
                            worksheet.Cell(1, 26).Value = "Element_ExitRadius";
                            SetHeaderStyle(worksheet.Range(1, 1, 1, 26));
                            worksheet.SheetView.FreezeRows(1);
                            Row = 2;
                        }
                        worksheet.Cell(Row, 6).Value = cfd.ECBaseTurnout_Name;
                        worksheet.Cell(Row, 7).Value = cfd.ECBaseTurnout_Description;
                        worksheet.Cell(Row, 8).Value = cfd.ECBaseTurnout_BendingMethod;
                        if (cfd.TaggedFeatureSymbologyRef != null)
                        {
                            if (cfd.TaggedFeatureSymbologyRef.Length > 0)
                            {
                                worksheet.Cell(Row, 9).Value = cfd.TaggedFeatureSymbologyRef[0].featurePath.CleanFeaturePath();
                            }
                        }
                        worksheet.Cell(Row, 10).Value = cfd.ECBaseTurnout_LengthAlong;
                        worksheet.Cell(Row, 11).Value = cfd.ECBaseTurnout_MininumBendingRadius;
                        // Branch and element rows are laid out as for turnouts, including the case
                        // where a present but empty branch array produces no SaveBaseDefinition
                        // call.
                        if (cfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch != null)
                        {
                            int i = -1;
                            foreach (var branch in cfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch)
                            {
                                i++;
                                worksheet.Cell(Row, 12).Value = "Branch(" + i + ")";
                                worksheet.Cell(Row, 13).Value = branch.ECBaseTurnoutBranchObjectSettings_TheoreticalToActual;
                                worksheet.Cell(Row, 14).Value = branch.ECBaseTurnoutBranchObjectSettings_LengthAlongMainline;
                                worksheet.Cell(Row, 15).Value = branch.ECBaseTurnoutBranchObjectSettings_Length0To2;
                                worksheet.Cell(Row, 16).Value = branch.ECBaseTurnoutBranchObjectSettings_Length0To3;
                                worksheet.Cell(Row, 17).Value = branch.ECBaseTurnoutBranchObjectSettings_RatioAt0;
                                worksheet.Cell(Row, 18).Value = branch.ECBaseTurnoutBranchObjectSettings_RatioAt1;
                                worksheet.Cell(Row, 19).Value = branch.ECBaseTurnoutBranchObjectSettings_DistanceLLSlpr;
                                worksheet.Cell(Row, 20).Value = branch.ECBaseTurnoutBranchObjectSettings_LeadingLinear;
                                if (branch.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element != null)
                                {
                                    int j = -1;
                                    foreach (var element in branch.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element)
                                    {
                                        j++;
                                        worksheet.Cell(Row, 23).Value = "Element(" + j + ")";
                                        worksheet.Cell(Row, 24).Value = element.ECBaseTurnoutElementObjectSettings_Length;
                                        worksheet.Cell(Row, 25).Value = element.ECBaseTurnoutElementObjectSettings_EntranceRadius;
                                        worksheet.Cell(Row, 26).Value = element.ECBaseTurnoutElementObjectSettings_ExitRadius;
                                        SaveBaseDefinition(ref worksheet, Row, fd, Count);
                                        Row++;
                                    }
                                }
                                else
                                {
                                    SaveBaseDefinition(ref worksheet, Row, fd, Count);
                                    Row++;
                                }
                            }
                        }
                        else
                        {
                            SaveBaseDefinition(ref worksheet, Row, fd, Count);
                            Row++;
                        }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(CantFeatureDefinition))
                    {
                        CantFeatureDefinition cfd = (CantFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (CantWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref CantWks, Row, fd, Count);
                        // Only the first tagged reference is used, and a null or empty array
                        // leaves column 6 blank.
                        if (cfd.TaggedFeatureSymbologyRef != null && cfd.TaggedFeatureSymbologyRef.Length > 0)
                        {
                            CantWks.Cell(Row, 6).Value = cfd.TaggedFeatureSymbologyRef[0].featurePath.CleanFeaturePath();
                        }
                    }
                    else if (fd.ApplicationFeatureDefinitions.Item.GetType() == typeof(SightVisibilitySectionFeatureDefinition))
                    {
                        SightVisibilitySectionFeatureDefinition sfd = (SightVisibilitySectionFeatureDefinition)fd.ApplicationFeatureDefinitions.Item;
                        Row = (SightWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseDefinition(ref SightWks, Row, fd, Count);
                        // The three tag texts differ in their leading word, so each reference
                        // lands in at most one of columns 6 to 8.
                        if (sfd.TaggedFeatureSymbologyRef != null)
                            foreach (TaggedFeatureRef tfr in sfd.TaggedFeatureSymbologyRef)
                            {
                                if (tfr.tag.Contains("TagDesiredLinear"))
                                {
                                    SightWks.Cell(Row, 6).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagRelaxedLinear"))
                                {
                                    SightWks.Cell(Row, 7).Value = tfr.featurePath.CleanFeaturePath();
                                }
                                else if (tfr.tag.Contains("TagUnacceptableLinear"))
                                {
                                    SightWks.Cell(Row, 8).Value = tfr.featurePath.CleanFeaturePath();
                                }
                            }
                    }
                    else
                    {
                        // The type matched no branch, so the earlier Count++ is undone and the
                        // definition is tallied in Error. Nothing is written to any sheet for it.
                        Count--;
                        Error++;
                    }
                }
                // One line is added to the main form's status box only when at least one
                // definition was unrecognised; a clean run adds nothing there.
                if (Error > 0) Program.MainForm.txtStatus.Text += Error.ToString() + " Feature Definitions were not exported because their type was not recognized" + Environment.NewLine;
                // RowsUsed(false).Count() > 1 means at least one data row under the header. Since
                // rows are appended from row 2 without gaps, that count is also the last data row.
                // For example, a header and four linear rows give a count of 5 and a validation
                // range of F2:F5. Each List call points at Tools A1:A2 with the in-cell dropdown
                // turned on.
                if (linearWks.RowsUsed(false).Count() > 1)
                    linearWks.Range(2, 6, linearWks.RowsUsed(false).Count(), 6).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                // Superelevation gets the boolean dropdown on display fill (7) and distance
                // gradation (10).
                if (SuperWks.RowsUsed(false).Count() > 1)
                {
                    SuperWks.Range(2, 7, SuperWks.RowsUsed(false).Count(), 7).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    SuperWks.Range(2, 10, SuperWks.RowsUsed(false).Count(), 10).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                }
                // Corridor columns 7 to 14, 16, 18 to 21 and 24 get the TRUE/FALSE list. The
                // reference, interval and factor columns between them get no list. Each range is
                // recomputed from the row count, so it covers exactly the data rows.
                if (CorridorWks.RowsUsed(false).Count() > 1)
                {
                    CorridorWks.Range(2, 7, CorridorWks.RowsUsed(false).Count(), 7).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 8, CorridorWks.RowsUsed(false).Count(), 8).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 9, CorridorWks.RowsUsed(false).Count(), 9).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 10, CorridorWks.RowsUsed(false).Count(), 10).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 11, CorridorWks.RowsUsed(false).Count(), 11).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 12, CorridorWks.RowsUsed(false).Count(), 12).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 13, CorridorWks.RowsUsed(false).Count(), 13).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 14, CorridorWks.RowsUsed(false).Count(), 14).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 16, CorridorWks.RowsUsed(false).Count(), 16).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 18, CorridorWks.RowsUsed(false).Count(), 18).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 19, CorridorWks.RowsUsed(false).Count(), 19).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 20, CorridorWks.RowsUsed(false).Count(), 20).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 21, CorridorWks.RowsUsed(false).Count(), 21).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    CorridorWks.Range(2, 24, CorridorWks.RowsUsed(false).Count(), 24).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                }
                // On the linear template sheet, the boolean columns are 6 to 9, 11, 13 to 16 and
                // 19, following that sheet's own numbering.
                if (LinearTemplateWks.RowsUsed(false).Count() > 1)
                {
                    LinearTemplateWks.Range(2, 6, LinearTemplateWks.RowsUsed(false).Count(), 6).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 7, LinearTemplateWks.RowsUsed(false).Count(), 7).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 8, LinearTemplateWks.RowsUsed(false).Count(), 8).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 9, LinearTemplateWks.RowsUsed(false).Count(), 9).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 11, LinearTemplateWks.RowsUsed(false).Count(), 11).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 13, LinearTemplateWks.RowsUsed(false).Count(), 13).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 14, LinearTemplateWks.RowsUsed(false).Count(), 14).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 15, LinearTemplateWks.RowsUsed(false).Count(), 15).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 16, LinearTemplateWks.RowsUsed(false).Count(), 16).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    LinearTemplateWks.Range(2, 19, LinearTemplateWks.RowsUsed(false).Count(), 19).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                }
                // Surface template columns 6, 7, 9, 11, 12 and 15 get the boolean list.
                if (SurfaceTemplateWks.RowsUsed(false).Count() > 1)
                {
                    SurfaceTemplateWks.Range(2, 6, SurfaceTemplateWks.RowsUsed(false).Count(), 6).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    SurfaceTemplateWks.Range(2, 7, SurfaceTemplateWks.RowsUsed(false).Count(), 7).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    SurfaceTemplateWks.Range(2, 9, SurfaceTemplateWks.RowsUsed(false).Count(), 9).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    SurfaceTemplateWks.Range(2, 11, SurfaceTemplateWks.RowsUsed(false).Count(), 11).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    SurfaceTemplateWks.Range(2, 12, SurfaceTemplateWks.RowsUsed(false).Count(), 12).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    SurfaceTemplateWks.Range(2, 15, SurfaceTemplateWks.RowsUsed(false).Count(), 15).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                }
                // On Mesh, only split material (column 10) gets the TRUE/FALSE list; the volume
                // option dropdown is added separately below.
                if (MeshWks.RowsUsed(false).Count() > 1)
                {
                    MeshWks.Range(2, 10, MeshWks.RowsUsed(false).Count(), 10).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                }
                // Terrain offers only the first five volume names, B1:B5, as its list.
                if (TerrainWks.RowsUsed(false).Count() > 1)
                {
                    TerrainWks.Range(2, 7, TerrainWks.RowsUsed(false).Count(), 7).SetDataValidation().List(ToolWks.Range(1, 2, 5, 2), true);
                }
                // Mesh column 7 gets the full nine-entry list, B1:B9, so Cut, Fill, Unsuitable and
                // Custom are offered on Mesh rows but not on Terrain rows.
                if (MeshWks.RowsUsed(false).Count() > 1)
                {
                    MeshWks.Range(2, 7, MeshWks.RowsUsed(false).Count(), 7).SetDataValidation().List(ToolWks.Range(1, 2, 9, 2), true);
                }
                if (SurveyWks.RowsUsed(false).Count() > 1)
                {
                    // The Survey list range is sized from names.Length, the same count used to
                    // fill Tools column C, so it covers every attribute type name and nothing
                    // beyond.
                    SurveyWks.Range(2, 6, SurveyWks.RowsUsed(false).Count(), 6).SetDataValidation().List(ToolWks.Range(1, 3, names.Length, 3), true);
                }
                // This pass covers every sheet in the workbook, including Tools and any rail
                // sheets created in the loop, so each branch below must tell them apart by name.
                foreach (var wks in workbook.Worksheets)
                {
                    // Widths are first fitted to content and then widened by 3 characters, so the
                    // extra width is added to the fitted width rather than to the default.
                    wks.ColumnsUsed(false).ToList().ForEach(x => x.AdjustToContents());
                    // The text number format "@" is applied to the used area starting at A1, after
                    // all values are in. The area's size comes from the used row and column
                    // counts, which equal the last row and column because every sheet is filled
                    // from A1 without gaps.
                    wks.Range(1, 1, wks.RowsUsed(false).Count(), wks.ColumnsUsed(false).Count()).Style.NumberFormat.Format = "@";
                    foreach (var column in wks.ColumnsUsed(false)) column.Width += 3;
                    if (wks.Name.StartsWith("Rail"))
                    {
                        // On rail sheets, column 8 (bending method) gets Swiss/German from D1:D2,
                        // column 10 gets Centerline/Inner/Outer from E1:E3, and column 20 (leading
                        // linear) gets TRUE/FALSE. The ranges run to the used row count, so every
                        // branch and element row is covered.
                        wks.Range(2, 8, wks.RowsUsed(false).Count(), 8).SetDataValidation().List(ToolWks.Range(1, 4, 2, 4), true);
                        wks.Range(2, 10, wks.RowsUsed(false).Count(), 10).SetDataValidation().List(ToolWks.Range(1, 5, 3, 5), true);
                        wks.Range(2, 20, wks.RowsUsed(false).Count(), 20).SetDataValidation().List(ToolWks.Range(1, 1, 2, 1), true);
                    }
                    else if (!wks.Name.StartsWith("Tools"))
                    {
                        // Data rows only are sorted, starting at row 2 so the header stays on top.
                        // The "2,1" argument sorts by path in column 2, then by name in column 1,
                        // ascending, ignoring case and ignoring blanks. Rail sheets never reach
                        // this branch, so their element rows stay in written order under the first
                        // row of their turnout or branch. Tools is skipped as well, so its list
                        // ranges keep their positions.
                        if (wks.RowsUsed(false).Count() > 1)
                            wks.Range(2, 1, wks.RowsUsed(false).Count(), wks.ColumnsUsed(false).Count()).Sort("2,1", XLSortOrder.Ascending, false, true);
                    }
                }
                // The workbook's Comments property records which kind of content was exported; the
                // symbology branch writes a different text.
                workbook.Properties.Comments = "From Feature Definition XML";
            }
            else if (Content.Item.GetType() == typeof(FeatureSymbologies))
            {
                // Symbology sheets start with name and path, and most columns from 3 onward are
                // element template or annotation group paths copied as they are. No Tools sheet or
                // validations are built in this branch.
                var pointWks = workbook.Worksheets.Add("Point");
                pointWks.Cell(1, 1).Value = "Feature Symbology Name";
                pointWks.Cell(1, 2).Value = "Feature Symbology Path";
                pointWks.Cell(1, 3).Value = "Feature Symbology Default Element Template";
                pointWks.Cell(1, 4).Value = "Plan Annotation Group";
                pointWks.Cell(1, 5).Value = "Profile Annotation Group";
                pointWks.Cell(1, 6).Value = "Plan Element Template";
                pointWks.Cell(1, 7).Value = "Profile Element Template";
                pointWks.Cell(1, 8).Value = "3D Element Template";
                SetHeaderStyle(pointWks.Range(1, 1, 1, 8));
                pointWks.SheetView.FreezeRows(1);

                var linearWks = workbook.Worksheets.Add("Linear");
                linearWks.Cell(1, 1).Value = "Feature Symbology Name";
                linearWks.Cell(1, 2).Value = "Feature Symbology Path";
                linearWks.Cell(1, 3).Value = "Feature Symbology Default Element Template";
                linearWks.Cell(1, 4).Value = "Annotation Group";
                linearWks.Cell(1, 5).Value = "Annotation Group 3D";
                linearWks.Cell(1, 6).Value = "Plan Element Template";
                linearWks.Cell(1, 7).Value = "Plan Arc Element Template";
                linearWks.Cell(1, 8).Value = "Plan Spiral Element Template";
                linearWks.Cell(1, 9).Value = "3D Element Template";
                linearWks.Cell(1, 10).Value = "Crossing Point Element Template";
                linearWks.Cell(1, 11).Value = "Profile Intersection Element Template";
                SetHeaderStyle(linearWks.Range(1, 1, 1, 11));
                linearWks.SheetView.FreezeRows(1);

                var profileWks = workbook.Worksheets.Add("Profile");
                profileWks.Cell(1, 1).Value = "Feature Symbology Name";
                profileWks.Cell(1, 2).Value = "Feature Symbology Path";
                profileWks.Cell(1, 3).Value = "Feature Symbology Default Element Template";
                profileWks.Cell(1, 4).Value = "Annotation Group";
                profileWks.Cell(1, 5).Value = "Profile Element Template";
                profileWks.Cell(1, 6).Value = "Profile Curve Element Template";
                profileWks.Cell(1, 7).Value = "Profile Projection Element Template";
                profileWks.Cell(1, 8).Value = "Profile Intersection Element Template";
                SetHeaderStyle(profileWks.Range(1, 1, 1, 8));
                profileWks.SheetView.FreezeRows(1);

                var surfaceWks = workbook.Worksheets.Add("Surface");
                surfaceWks.Cell(1, 1).Value = "Feature Symbology Name";
                surfaceWks.Cell(1, 2).Value = "Feature Symbology Path";
                surfaceWks.Cell(1, 3).Value = "Feature Symbology Default Element Template";
                surfaceWks.Cell(1, 4).Value = "Profile Element Template";
                surfaceWks.Cell(1, 5).Value = "3D Element Template";
                surfaceWks.Cell(1, 6).Value = "Annotation Group";
                SetHeaderStyle(surfaceWks.Range(1, 1, 1, 6));
                surfaceWks.SheetView.FreezeRows(1);

                var solidWks = workbook.Worksheets.Add("Solid");
                solidWks.Cell(1, 1).Value = "Feature Symbology Name";
                solidWks.Cell(1, 2).Value = "Feature Symbology Path";
                solidWks.Cell(1, 3).Value = "Feature Symbology Default Element Template";
                solidWks.Cell(1, 4).Value = "3D Top Element Template";
                solidWks.Cell(1, 5).Value = "3D Bottom Element Template";
                SetHeaderStyle(solidWks.Range(1, 1, 1, 5));
                solidWks.SheetView.FreezeRows(1);

                // The cast cannot fail, since the enclosing test has already matched the exact
                // type of Content.Item.
                FeatureSymbologies fss = (FeatureSymbologies)Content.Item;
                foreach (FeatureSymbology fs in fss.FeatureSymbology)
                {
                    // Here Count is incremented first and taken back when the item is null or its
                    // type matches none of the branches below, so only exported rows are counted.
                    Count++;
                    if (fs.Item == null)
                    {
                        Count--;
                        continue;
                    }
                    else if (fs.Item.GetType() == typeof(PointFeatureSymbology))
                    {
                        PointFeatureSymbology pfs = (PointFeatureSymbology)fs.Item;
                        Row = (pointWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        // SaveBaseSymbology takes the sheet, row and symbology but no Count,
                        // unlike SaveBaseDefinition. Columns 3 onward are filled only by the
                        // annotation and element template scans.
                        SaveBaseSymbology(ref pointWks, Row, fs);
                        if (pfs.AnnotationGroupReferenceRef != null)
                            foreach (AnnotationGroupReferenceRef agf in pfs.AnnotationGroupReferenceRef)
                            {
                                // Annotation groups are matched by tag text, and the written path
                                // comes from the nested AnnotationGroupRef. A reference whose tag
                                // matches neither text is ignored.
                                if (agf.tag.Contains("PointGeometryAspect_Annotation_Point"))
                                {
                                    pointWks.Cell(Row, 4).Value = agf.AnnotationGroupRef.featurePath;
                                }
                                else if (agf.tag.Contains("PointGeometryAspect_Annotation_Profile_Point"))
                                {
                                    pointWks.Cell(Row, 5).Value = agf.AnnotationGroupRef.featurePath;
                                }
                            }
                        if (pfs.ElementTemplateRef != null)
                            foreach (FeatureRef fr in pfs.ElementTemplateRef)
                            {
                                // DefaultElementTemplate always goes to column 3. None of the four
                                // texts tested here contains another, so each relationship lands
                                // in the column of the one it contains.
                                if (fr.relationship.Contains("DefaultElementTemplate"))
                                {
                                    pointWks.Cell(Row, 3).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("PlanElementTemplate"))
                                {
                                    pointWks.Cell(Row, 6).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileElementTemplate"))
                                {
                                    pointWks.Cell(Row, 7).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ThreeDElementTemplate"))
                                {
                                    pointWks.Cell(Row, 8).Value = fr.featurePath;
                                }
                            }
                    }
                    else if (fs.Item.GetType() == typeof(LinearFeatureSymbology))
                    {
                        LinearFeatureSymbology lfs = (LinearFeatureSymbology)fs.Item;
                        Row = (linearWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseSymbology(ref linearWks, Row, fs);
                        if (lfs.AnnotationGroupReferenceRef != null)
                            foreach (AnnotationGroupReferenceRef agf in lfs.AnnotationGroupReferenceRef)
                            {
                                // The alignment annotation group goes to column 4 and the 3D
                                // linear entity group to column 5.
                                if (agf.tag.Contains("LinearGeometryAspect_Annotation_Alignment"))
                                {
                                    linearWks.Cell(Row, 4).Value = agf.AnnotationGroupRef.featurePath;
                                }
                                else if (agf.tag.Contains("LinearGeometryAspect_Annotation_LinearEntity3d"))
                                {
                                    linearWks.Cell(Row, 5).Value = agf.AnnotationGroupRef.featurePath;
                                }
                            }
                        if (lfs.ElementTemplateRef != null)
                            foreach (FeatureRef fr in lfs.ElementTemplateRef)
                            {
                                // Seven element template relationships map to columns 3 and 6 to
                                // 11. The relationship text CrossSectionElementTemplate fills
                                // column 10. Later references with the same relationship overwrite
                                // earlier ones.
                                if (fr.relationship.Contains("DefaultElementTemplate"))
                                {
                                    linearWks.Cell(Row, 3).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("PlanElementTemplate"))
                                {
                                    linearWks.Cell(Row, 6).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("PlanArcElementTemplate"))
                                {
                                    linearWks.Cell(Row, 7).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("PlanSpiralElementTemplate"))
                                {
                                    linearWks.Cell(Row, 8).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ThreeDElementTemplate"))
                                {
                                    linearWks.Cell(Row, 9).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("CrossSectionElementTemplate"))
                                {
                                    linearWks.Cell(Row, 10).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileIntersectionElementTemplate"))
                                {
                                    linearWks.Cell(Row, 11).Value = fr.featurePath;
                                }
                            }
                    }
                    else if (fs.Item.GetType() == typeof(ProfileFeatureSymbology))
                    {
                        ProfileFeatureSymbology pfs = (ProfileFeatureSymbology)fs.Item;
                        Row = (profileWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseSymbology(ref profileWks, Row, fs);
                        if (pfs.AnnotationGroupReferenceRef != null)
                            foreach (AnnotationGroupReferenceRef agf in pfs.AnnotationGroupReferenceRef)
                            {
                                // A profile symbology uses only one annotation group, which goes
                                // to column 4.
                                if (agf.tag.Contains("ProfileGeometryAspect_Annotation_Profile"))
                                {
                                    profileWks.Cell(Row, 4).Value = agf.AnnotationGroupRef.featurePath;
                                }
                            }
                        if (pfs.ElementTemplateRef != null)
                            foreach (FeatureRef fr in pfs.ElementTemplateRef)
                            {
                                // ProfileElementTemplate is tested before the curve, projection
                                // and intersection texts, but none of those contains it, so each
                                // still reaches its own column.
                                if (fr.relationship.Contains("DefaultElementTemplate"))
                                {
                                    profileWks.Cell(Row, 3).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileElementTemplate"))
                                {
                                    profileWks.Cell(Row, 5).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileCurveElementTemplate"))
                                {
                                    profileWks.Cell(Row, 6).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileProjectionElementTemplate"))
                                {
                                    profileWks.Cell(Row, 7).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileIntersectionElementTemplate"))
                                {
                                    profileWks.Cell(Row, 8).Value = fr.featurePath;
                                }
                            }
                    }
                    else if (fs.Item.GetType() == typeof(SurfaceFeatureSymbology))
                    {
                        SurfaceFeatureSymbology sfs = (SurfaceFeatureSymbology)fs.Item;
                        Row = (surfaceWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseSymbology(ref surfaceWks, Row, fs);
                        // On the Surface sheet, element templates fill columns 3 to 5 and the
                        // profile annotation group fills column 6, the reverse of the Point and
                        // Linear order, where annotations come first.
                        if (sfs.ElementTemplateRef != null)
                            foreach (FeatureRef fr in sfs.ElementTemplateRef)
                            {
                                if (fr.relationship.Contains("DefaultElementTemplate"))
                                {
                                    surfaceWks.Cell(Row, 3).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ProfileElementTemplate"))
                                {
                                    surfaceWks.Cell(Row, 4).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("ThreeDElementTemplate"))
                                {
                                    surfaceWks.Cell(Row, 5).Value = fr.featurePath;
                                }
                            }
                        if (sfs.AnnotationGroupReferenceRef != null)
                            foreach (AnnotationGroupReferenceRef agf in sfs.AnnotationGroupReferenceRef)
                            {
                                if (agf.tag.Contains("SurfaceGeometryAspect_Annotation_Profile"))
                                {
                                    surfaceWks.Cell(Row, 6).Value = agf.AnnotationGroupRef.featurePath;
                                }
                            }
                    }
                    else if (fs.Item.GetType() == typeof(SolidFeatureSymbology))
                    {
                        SolidFeatureSymbology sfs = (SolidFeatureSymbology)fs.Item;
                        Row = (solidWks.LastRowUsed()?.RowNumber() ?? 0) + 1;
                        SaveBaseSymbology(ref solidWks, Row, fs);
                        // Solid symbologies use only element templates: the default to 3, and the
                        // top and bottom holders to 4 and 5.
                        if (sfs.ElementTemplateRef != null)
                            foreach (FeatureRef fr in sfs.ElementTemplateRef)
                            {
                                if (fr.relationship.Contains("DefaultElementTemplate"))
                                {
                                    solidWks.Cell(Row, 3).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("TopElementTemplateHolder"))
                                {
                                    solidWks.Cell(Row, 4).Value = fr.featurePath;
                                }
                                else if (fr.relationship.Contains("BottomElementTemplateHolder"))
                                {
                                    solidWks.Cell(Row, 5).Value = fr.featurePath;
                                }
                            }
                    }
                    else
                    {
                        // Unlike the definition branch, an unrecognised symbology is not tallied
                        // anywhere else and produces no status message.
                        Count--;
                    }
                }
                // The symbology pass sorts every sheet that has data rows by path, then name, with
                // no sheet exempt. It adds no validations and does not widen columns past their
                // fitted width.
                foreach (var wks in workbook.Worksheets)
                {
                    wks.ColumnsUsed(false).ToList().ForEach(x => x.AdjustToContents());
                    wks.Range(1, 1, wks.RowsUsed(false).Count(), wks.ColumnsUsed(false).Count()).Style.NumberFormat.Format = "@";
                    if (wks.RowsUsed(false).Count() > 1)
                        wks.Range(2, 1, wks.RowsUsed(false).Count(), wks.ColumnsUsed(false).Count()).Sort("2,1", XLSortOrder.Ascending, false, true);
                }
                workbook.Properties.Comments = "From Feature Symbology XML";
            }
            // The workbook is written to FileName only here, after every sheet has been filled,
            // validated where applicable, formatted and sorted.
            workbook.SaveAs(FileName);
            // The returned count excludes skipped and unrecognised items.
            return Count;
        }
    }
}
