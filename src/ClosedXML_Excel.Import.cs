/*
 * Rebuilds a ContentManagement object tree from a workbook of feature-definition or
 * feature-symbology sheets. The file is opened for reading through a shared stream, and the
 * workbook's Comments property picks one of two branches. Each branch looks up a fixed set of
 * sheets by name and skips any that are missing. Every data row below the header becomes one
 * definition or symbology, with fixed cell columns mapped to properties and to references built by
 * Helper. Turnout and crossing sheets work differently: consecutive rows are grouped into one
 * definition with branches and elements, and each group is closed when the next name row appears
 * or the sheet ends.
 */
using System.IO;
using System.Collections.Generic;
using ClosedXML.Excel;
using System.Linq;
using Bentley.OpenRoads.ContentManagementShuttle;
using System;

namespace Features_ImportExport_Excel
    {
    partial class ClosedXML_Excel
        {
        /// <summary>
        /// Builds a ContentManagement tree from a workbook. The workbook's Comments property picks
        /// the branch: text starting "From Feature Definition" yields FeatureDefinitions, and text
        /// starting "From Feature Symbology" yields FeatureSymbologies. With any other comment, or
        /// none, content.Item stays unset and only the version string is filled in.
        /// </summary>
        public static ContentManagement ReadContentFromExcel (string ExcelFileName)
            {
            // The object is created before the file is opened, so the method returns a non-null
            // result even when neither comment prefix matches and no sheet is read.
            ContentManagement content = new ContentManagement ();
            // The version string is fixed and does not depend on anything read from the workbook.
            content.version = "OpenRail Designer Update 4";

            // FileAccess.Read keeps the file unchanged, and FileShare.ReadWrite lets it be opened
            // while another process still holds it open for writing. FileMode.Open throws if the
            // file does not exist. Nothing in this method catches that, so the exception reaches
            // the caller.
            using (var fs = new FileStream (ExcelFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                // The workbook is loaded from the stream and disposed at the end of this block,
                // before the stream's own using block closes. Every sheet and cell access below
                // must therefore stay inside this block.
                using (XLWorkbook workBook = new XLWorkbook (fs))
                    {
                    // StartsWith is case-sensitive and culture-sensitive here, so the comment must
                    // begin with exactly this text. A null Comments value matches neither branch.
                    if (workBook.Properties.Comments?.StartsWith ("From Feature Definition") == true)
                        {
                        // Each sheet variable stays null when its sheet is absent, and every
                        // processing block below checks for null first. A workbook may therefore
                        // contain any subset of these sheets, and a missing one simply contributes
                        // no definitions.
                        IXLWorksheet pointWorkSheet = null;
                        IXLWorksheet linearWorkSheet = null;
                        IXLWorksheet alignmentWorkSheet = null;
                        IXLWorksheet superelevationWorkSheet = null;
                        IXLWorksheet corridorWorkSheet = null;
                        IXLWorksheet linear_templateWorkSheet = null;
                        IXLWorksheet surface_templateWorkSheet = null;
                        IXLWorksheet terrainWorkSheet = null;
                        IXLWorksheet meshWorkSheet = null;
                        IXLWorksheet surveyWorkSheet = null;
                        IXLWorksheet slopetraceWorkSheet = null;
                        IXLWorksheet aquaplaningWorkSheet = null;
                        IXLWorksheet cantWorkSheet = null;
                        IXLWorksheet sightvisibilityWorkSheet = null;
                        // Turnout and crossing sheets are collected in lists because they are
                        // matched by name prefix rather than exact name, so a workbook may hold
                        // several of each.
                        List<IXLWorksheet> turnoutWorkSheets = new List<IXLWorksheet> ();
                        List<IXLWorksheet> crossingWorkSheets = new List<IXLWorksheet> ();
                        // ClosedXML's Worksheet(name) throws when no sheet has that name. The
                        // empty catch swallows that exception, and any other, and leaves the
                        // variable null. The same try/catch pattern repeats for each fixed sheet
                        // name below.
                        try
                            {
                            pointWorkSheet = workBook.Worksheet ("Point");
                            }
                        catch
                            {
                            }
                        try
                            {
                            linearWorkSheet = workBook.Worksheet ("Linear");
                            }
                        catch
                            {
                            }
                        try
                            {
                            alignmentWorkSheet = workBook.Worksheet ("Alignment");
                            }
                        catch
                            {
                            }
                        try
                            {
                            superelevationWorkSheet = workBook.Worksheet ("Superelevation");
                            }
                        catch
                            {
                            }
                        try
                            {
                            corridorWorkSheet = workBook.Worksheet ("Corridor");
                            }
                        catch
                            {
                            }
                        try
                            {
                            linear_templateWorkSheet = workBook.Worksheet ("Linear Template");
                            }
                        catch
                            {
                            }
                        try
                            {
                            surface_templateWorkSheet = workBook.Worksheet ("Surface Template");
                            }
                        catch
                            {
                            }
                        try
                            {
                            terrainWorkSheet = workBook.Worksheet ("Terrain");
                            }
                        catch
                            {
                            }
                        try
                            {
                            meshWorkSheet = workBook.Worksheet ("Mesh");
                            }
                        catch
                            {
                            }
                        try
                            {
                            surveyWorkSheet = workBook.Worksheet ("Survey");
                            }
                        catch
                            {
                            }
                        // The sheet name here contains a space, so a sheet named without it is
                        // treated as missing.
                        try
                            {
                            slopetraceWorkSheet = workBook.Worksheet ("Slope Trace");
                            }
                        catch
                            {
                            }
                        try
                            {
                            aquaplaningWorkSheet = workBook.Worksheet ("Aquaplaning");
                            }
                        catch
                            {
                            }
                        try
                            {
                            cantWorkSheet = workBook.Worksheet ("Cant");
                            }
                        catch
                            {
                            }
                        try
                            {
                            // As with the other fixed names, the lookup uses the exact text given
                            // here, including the space.
                            sightvisibilityWorkSheet = workBook.Worksheet ("Sight Visibility");
                            }
                        catch
                            {
                            }

                        // Every sheet in the workbook is scanned, including the fixed-name ones
                        // already looked up, and sheets keep their workbook order within each
                        // list. Because the crossing test sits in an else-if, no sheet can land in
                        // both lists.
                        foreach (var worksheet in workBook.Worksheets)
                            {
                            // StartsWith with a string argument is case-sensitive, so a sheet
                            // whose name begins rail_turnout in lower case is ignored. Any longer
                            // name that begins with this prefix is accepted.
                            if (worksheet.Name.StartsWith ("Rail_Turnout"))
                                {
                                turnoutWorkSheets.Add (worksheet);
                                }
                            else if (worksheet.Name.StartsWith ("Rail_Crossing"))
                                {
                                crossingWorkSheets.Add (worksheet);
                                }
                            }

                        // All definition blocks append to this single list in a fixed sequence:
                        // point, linear, alignment, superelevation, corridor, linear template,
                        // surface template, terrain, mesh, survey, slope trace, aquaplaning, cant,
                        // sight visibility, then turnouts and crossings. The order of the result
                        // follows that sequence, not the order of sheets in the workbook.
                        List<FeatureDefinition> featureDefinitions = new List<FeatureDefinition> ();
                        // count sums data rows, which are used rows minus the header row. It is
                        // only accumulated and never returned, so changes to it do not affect the
                        // result.
                        int count = 0;
                        // Point rows carry one optional reference in column 6, tagged as
                        // symbology.
                        if (pointWorkSheet != null)
                            {
                            count += pointWorkSheet.RowsUsed ().Count () - 1;
                            // RowsUsed yields only rows that contain used cells. Blank rows
                            // between data rows therefore produce no definitions and are not
                            // counted.
                            foreach (var row in pointWorkSheet.RowsUsed ())
                                {
                                // The header is recognised by its sheet row number, not by its
                                // position among the used rows. If row 1 is blank, the first used
                                // row is read as data, while the count line above still subtracts
                                // one.
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                // The shared part of each definition comes from ReadBaseDefinition
                                // on the whole row. The type-specific object built next is
                                // attached to it through ApplicationFeatureDefinitions.Item.
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                PointFeatureDefinition pointFeatureDefinition = new PointFeatureDefinition ();
                                pointFeatureDefinition.ApplicationObjectSettingsProviderName = "Point";

                                // ClosedXML's Cell(int) takes a 1-based column number, so Cell(6)
                                // is column F. A null or empty result from ReadPathValue means no
                                // reference is created for this row.
                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    // When the cell is blank, TaggedFeatureSymbologyRef is left
                                    // unassigned here. Sheets that gather references in a list
                                    // always assign that list's array instead, which may be empty.
                                    pointFeatureDefinition.TaggedFeatureSymbologyRef = new TaggedFeatureRef[1];
                                    pointFeatureDefinition.TaggedFeatureSymbologyRef[0] = Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_Symbology);
                                    }
                                // A new wrapper is created for every row, so no two definitions
                                // share one ApplicationFeatureDefinitions instance.
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = pointFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Linear rows use column 6 for a boolean setting and columns 7 and 8 for
                        // optional horizontal and vertical alignment references.
                        if (linearWorkSheet != null)
                            {
                            count += linearWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in linearWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                LinearFeatureDefinition linearFeatureDefinition = new LinearFeatureDefinition ();
                                linearFeatureDefinition.ApplicationObjectSettingsProviderName = "Linear";
                                // The Specified flag is set to true unconditionally, so the
                                // boolean is marked present whatever the cell held.
                                linearFeatureDefinition.AlignmentObjectSettingsCreateTemplateGeometrySpecified = true;
                                // TryToParseCellValue returns an object, and the (bool) cast
                                // unboxes it. The result must therefore be a boxed bool at run
                                // time, or the cast throws InvalidCastException, or
                                // NullReferenceException on null.
                                linearFeatureDefinition.AlignmentObjectSettingsCreateTemplateGeometry = (bool)TryToParseCellValue<bool> (row.Cell (6).Value);

                                // Collecting into a list keeps only filled cells, in column order.
                                // For example, if only column 8 is filled, the array holds one
                                // entry: the vertical-alignment reference at index 0.
                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();
                                string tagFeatureRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_VerticalAlignment));
                                    }
                                // List.ToArray copies the list, so this property always receives
                                // an array, possibly of length zero, never null.
                                linearFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();

                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = linearFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Alignment rows use the same layout as linear rows for columns 7 and 8,
                        // but column 6 holds text instead of a boolean.
                        if (alignmentWorkSheet != null)
                            {
                            count += alignmentWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in alignmentWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                AlignmentFeatureDefinition alignmentFeatureDefinition = new AlignmentFeatureDefinition ();
                                alignmentFeatureDefinition.ApplicationObjectSettingsProviderName = "Alignment";

                                // The (string) cast on a null object gives null rather than
                                // throwing, and the next line then turns that null into an empty
                                // string.
                                alignmentFeatureDefinition.AlignmentObjectSettingsCorridorTemplate = (string)TryToParseCellValue<string> (row.Cell (6).Value);
                                // This keeps the corridor template property non-null. For example,
                                // a blank cell that parses to null is stored as "".
                                if (alignmentFeatureDefinition.AlignmentObjectSettingsCorridorTemplate == null)
                                    alignmentFeatureDefinition.AlignmentObjectSettingsCorridorTemplate = "";

                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();
                                string tagFeatureRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_VerticalAlignment));
                                    }
                                alignmentFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();

                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = alignmentFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Superelevation rows hold a tag in column 6, booleans in columns 7 and
                        // 10, and optional element template paths in columns 8 and 9.
                        if (superelevationWorkSheet != null)
                            {
                            count += superelevationWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in superelevationWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                SuperelevationFeatureDefinition superelevationFeatureDefinition = new SuperelevationFeatureDefinition ();
                                // The provider name spelling, with a capital E, is written exactly
                                // as given and differs from the sheet name.
                                superelevationFeatureDefinition.ApplicationObjectSettingsProviderName = "SuperElevation";

                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    superelevationFeatureDefinition.TaggedFeatureSymbologyRef = new TaggedFeatureRef[1];
                                    superelevationFeatureDefinition.TaggedFeatureSymbologyRef[0] = Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment);
                                    }

                                superelevationFeatureDefinition.SuperElevationObjectSettingsDisplayFillSpecified = true;
                                superelevationFeatureDefinition.SuperElevationObjectSettingsDisplayFill = (bool)TryToParseCellValue<bool> (row.Cell (7).Value);

                                // Both element template references use the corridor model feature
                                // type and the superelevation runoff aspect. They differ only in
                                // transition type: column 8 gives the median and column 9 the
                                // pavement.
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                string elementRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_SuperelevationRunoff, ETType.FE_SuperelevationTransitionMedian));
                                    }
                                elementRef = ReadPathValue (row.Cell (9));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_SuperelevationRunoff, ETType.FE_SuperelevationTransitionPavement));
                                    }
                                // ElementTemplateRef always receives an array, which is empty when
                                // neither path cell is filled.
                                superelevationFeatureDefinition.ElementTemplateRef = featureRefs.ToArray ();

                                superelevationFeatureDefinition.SuperElevationObjectSettingsEnableGradientSpecified = true;
                                superelevationFeatureDefinition.SuperElevationObjectSettingsEnableGradient = (bool)TryToParseCellValue<bool> (row.Cell (10).Value);

                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = superelevationFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Corridor rows are the widest sheet. Columns 6 to 36 hold settings and
                        // style names, and columns 38 to 41 hold further element template paths,
                        // each read at a fixed position.
                        if (corridorWorkSheet != null)
                            {
                            count += corridorWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in corridorWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                CorridorFeatureDefinition corridorFeatureDefinition = new CorridorFeatureDefinition ();
                                corridorFeatureDefinition.ApplicationObjectSettingsProviderName = "Corridor";
                                // The two lists collect different kinds of reference. Style names
                                // in columns 15, 17, 23 and 26 become feature definition
                                // references, while paths in columns 28, 31, 33, 35 and 38 to 41
                                // become element template references. Both are turned into arrays
                                // only after the whole row has been read.
                                List<FeatureRef> featureDefinitionRefs = new List<FeatureRef> ();
                                List<FeatureRef> elementTemplateRefs = new List<FeatureRef> ();

                                corridorFeatureDefinition.CorridorObjectSettings_TemplateDropIntervalMultiplierSpecified = true;
                                // The (decimal) cast unboxes and needs an exact boxed decimal. A
                                // boxed double or int would throw even though it holds a number,
                                // so TryToParseCellValue<decimal> must return a boxed decimal.
                                corridorFeatureDefinition.CorridorObjectSettings_TemplateDropIntervalMultiplier =(decimal)TryToParseCellValue<decimal> (row.Cell (6).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_HorizontalCardinalPointsDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_HorizontalCardinalPointsDisplay = (bool)TryToParseCellValue<bool> (row.Cell (7).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_VerticalCardinalPointsDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_VerticalCardinalPointsDisplay = (bool)TryToParseCellValue<bool> (row.Cell (8).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_ExternalControlPointsDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_ExternalControlPointsDisplay = (bool)TryToParseCellValue<bool> (row.Cell (9).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_DensifyHorizontalSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_DensifyHorizontal = (bool)TryToParseCellValue<bool> (row.Cell (10).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_DensifyVerticalSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_DensifyVertical = (bool)TryToParseCellValue<bool> (row.Cell (11).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_EnableClippingSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_EnableClipping = (bool)TryToParseCellValue<bool> (row.Cell (12).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_EnablePerpendicularTemplateDropsSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_EnablePerpendicularTemplateDrops = (bool)TryToParseCellValue<bool> (row.Cell (13).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_TopMeshDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_TopMeshDisplay = (bool)TryToParseCellValue<bool> (row.Cell (14).Value);
                                // Style names are read as plain strings through
                                // TryToParseCellValue, not through ReadPathValue as the element
                                // paths are. A null or empty name adds no reference.
                                string styleName = (string)TryToParseCellValue<string> (row.Cell (15).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    // Each style reference pairs the name with the corridor model
                                    // geometry aspect and a mesh or contour kind, here the top
                                    // surface.
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_TopSurface));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_BottomMeshDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_BottomMeshDisplay = (bool)TryToParseCellValue<bool> (row.Cell (16).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (17).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    // This is the same pattern as column 15, for the bottom
                                    // surface style in column 17.
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_BottomSurface));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_ComponentsDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_ComponentsDisplay = (bool)TryToParseCellValue<bool> (row.Cell (18).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_LinearFeaturesDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_LinearFeaturesDisplay = (bool)TryToParseCellValue<bool> (row.Cell (19).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_IncludeNullPointLinearFeaturesDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_IncludeNullPointLinearFeaturesDisplay = (bool)TryToParseCellValue<bool> (row.Cell (20).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_MajorContourDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_MajorContourDisplay = (bool)TryToParseCellValue<bool> (row.Cell (21).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_MajorContourIntervalSpecified = true;
                                // The contour interval is stored as a decimal, and its Specified
                                // flag is set whatever the cell held.
                                corridorFeatureDefinition.CorridorObjectSettings_MajorContourInterval = (decimal)TryToParseCellValue<decimal> (row.Cell (22).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (23).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    // The major contour style from column 23 becomes the third
                                    // possible feature definition reference. Its array position
                                    // depends on how many of columns 15 and 17 were filled.
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_MajorContours));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_MinorContourDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_MinorContourDisplay = (bool)TryToParseCellValue<bool> (row.Cell (24).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_MinorContourIntervalSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_MinorContourInterval = (decimal)TryToParseCellValue<decimal> (row.Cell (25).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (26).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_MinorContours));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_TransverseDisplaySpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_TransverseDisplay = (bool)TryToParseCellValue<bool> (row.Cell (27).Value);
                                // Column 28 is the first element template path, tagged with the
                                // boundaries element type. Every corridor element reference shares
                                // the corridor model feature type and geometry aspect.
                                string elementRef = ReadPathValue (row.Cell (28));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelBoundaries));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_CorridorHandleLengthFactorSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_CorridorHandleLengthFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (29).Value);
                                corridorFeatureDefinition.CorridorObjectSettings_CorridorHandleSpacingSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_CorridorHandleSpacing = (decimal)TryToParseCellValue<decimal> (row.Cell (30).Value);
                                // Path columns alternate with the handle length factor columns.
                                // Column 31 follows the handle spacing in column 30.
                                elementRef = ReadPathValue (row.Cell (31));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelParameterLines));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_TemplateDropHandleLengthFactorSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_TemplateDropHandleLengthFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (32).Value);
                                elementRef = ReadPathValue (row.Cell (33));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelReferenceLines));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_SingleStationDropHandleLengthFactorSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_SingleStationDropHandleLengthFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (34).Value);
                                elementRef = ReadPathValue (row.Cell (35));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelReferenceCurves));
                                    }
                                corridorFeatureDefinition.CorridorObjectSettings_TransitionHandleLengthFactorSpecified = true;
                                corridorFeatureDefinition.CorridorObjectSettings_TransitionHandleLengthFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (36).Value);
                                // After the transition factor in column 36, the remaining element
                                // paths are read from columns 38, 39, 40 and 41.
                                elementRef = ReadPathValue (row.Cell (38));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelOutput));
                                    }
                                elementRef = ReadPathValue (row.Cell (39));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelTopMesh));
                                    }
                                elementRef = ReadPathValue (row.Cell (40));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelBottomMesh));
                                    }
                                elementRef = ReadPathValue (row.Cell (41));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_CorridorModelGeometry, ETType.FE_CorridorModelRegions));
                                    }
                                // Both arrays are assigned on every row. A corridor row with no
                                // references therefore gets two empty arrays rather than null
                                // properties.
                                corridorFeatureDefinition.ElementTemplateRef = elementTemplateRefs.ToArray ();
                                corridorFeatureDefinition.FeatureDefinitionRef = featureDefinitionRefs.ToArray ();

                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = corridorFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Linear template rows follow the corridor layout in a shorter form.
                        // Settings start at column 6, style names sit in columns 10, 12, 18 and
                        // 21, and element paths sit in columns 23, 26 and 28.
                        if (linear_templateWorkSheet != null)
                            {
                            count += linear_templateWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in linear_templateWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                LinearTemplateFeatureDefinition linearTemplateFeatureDefinition = new LinearTemplateFeatureDefinition ();
                                linearTemplateFeatureDefinition.ApplicationObjectSettingsProviderName = "LinearTemplate";
                                List<FeatureRef> featureDefinitionRefs = new List<FeatureRef> ();
                                List<FeatureRef> elementTemplateRefs = new List<FeatureRef> ();
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_EnableClippingSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_EnableClipping = (bool)TryToParseCellValue<bool> (row.Cell (6).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_EnablePerpendicularTemplateDropsSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_EnablePerpendicularTemplateDrops = (bool)TryToParseCellValue<bool> (row.Cell (7).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_ExternalControlPointsSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_ExternalControlPoints = (bool)TryToParseCellValue<bool> (row.Cell (8).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_TopMeshDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_TopMeshDisplay = (bool)TryToParseCellValue<bool> (row.Cell (9).Value);
                                string styleName = (string)TryToParseCellValue<string> (row.Cell (10).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    // Style references here use the linear template geometry
                                    // aspect instead of the corridor one, with the same mesh and
                                    // contour kinds.
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_LinearTemplateModelGeometry, FDType.FD_FDTMesh_TopSurface));
                                    }
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_BottomMeshDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_BottomMeshDisplay = (bool)TryToParseCellValue<bool> (row.Cell (11).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (12).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_LinearTemplateModelGeometry, FDType.FD_FDTMesh_BottomSurface));
                                    }
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_ComponentsDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_ComponentsDisplay = (bool)TryToParseCellValue<bool> (row.Cell (13).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_LinearFeaturesDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_LinearFeaturesDisplay = (bool)TryToParseCellValue<bool> (row.Cell (14).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_IncludeNullPointLinearFeaturesDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_IncludeNullPointLinearFeaturesDisplay = (bool)TryToParseCellValue<bool> (row.Cell (15).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MajorContoursDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MajorContoursDisplay = (bool)TryToParseCellValue<bool> (row.Cell (16).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MajorContourIntervalSpecified = true;
                                // As on the corridor sheet, contour intervals are unboxed as
                                // decimal.
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MajorContourInterval = (decimal)TryToParseCellValue<decimal> (row.Cell (17).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (18).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_LinearTemplateModelGeometry, FDType.FD_FDTMesh_MajorContours));
                                    }
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MinorContoursDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MinorContoursDisplay = (bool)TryToParseCellValue<bool> (row.Cell (19).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MinorContourIntervalSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_MinorContourInterval = (decimal)TryToParseCellValue<decimal> (row.Cell (20).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (21).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_LinearTemplateModelGeometry, FDType.FD_FDTMesh_MinorContours));
                                    }
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_TransverseDisplaySpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_TransverseDisplay = (bool)TryToParseCellValue<bool> (row.Cell (22).Value);
                                string elementRef = ReadPathValue (row.Cell (23));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    // The element template references keep the corridor model
                                    // feature type and the corridor element types. Only the
                                    // geometry aspect differs from the corridor sheet.
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_LinearTemplateModelGeometry, ETType.FE_CorridorModelBoundaries));
                                    }
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_CorridorHandleLengthFactorSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_CorridorHandleLengthFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (24).Value);
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_CorridorHandleSpacingSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_CorridorHandleSpacing = (decimal)TryToParseCellValue<decimal> (row.Cell (25).Value);
                                elementRef = ReadPathValue (row.Cell (26));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_LinearTemplateModelGeometry, ETType.FE_CorridorModelParameterLines));
                                    }
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_TemplateDropHandleLengthFactorSpecified = true;
                                linearTemplateFeatureDefinition.LinearTemplateObjectSettings_TemplateDropHandleLengthFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (27).Value);
                                elementRef = ReadPathValue (row.Cell (28));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    elementTemplateRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_CorridorModel, GeometryAspectType.FD_LinearTemplateModelGeometry, ETType.FE_CorridorModelOutput));
                                    }
                                // Both arrays are assigned after the whole row is read, so their
                                // entries appear in column order. For example, styles in columns
                                // 10 and 21 give a two-entry array of top surface then minor
                                // contours.
                                linearTemplateFeatureDefinition.FeatureDefinitionRef = featureDefinitionRefs.ToArray ();
                                linearTemplateFeatureDefinition.ElementTemplateRef = elementTemplateRefs.ToArray ();
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = linearTemplateFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Surface template rows run from column 6 to column 17. They hold only
                        // style references, with no element template paths.
                        if (surface_templateWorkSheet != null)
                            {
                            count += surface_templateWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in surface_templateWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                List<FeatureRef> featureDefinitionRefs = new List<FeatureRef> ();
                                SurfaceTemplateFeatureDefinition surfaceTemplateFeatureDefinition = new SurfaceTemplateFeatureDefinition ();
                                surfaceTemplateFeatureDefinition.ApplicationObjectSettingsProviderName = "SurfaceTemplate";
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_3dLinearFeaturesDisplaySpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_3dLinearFeaturesDisplay = (bool)TryToParseCellValue<bool> (row.Cell (6).Value);
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_TopMeshDisplaySpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_TopMeshDisplay = (bool)TryToParseCellValue<bool> (row.Cell (7).Value);
                                string styleName = (string)TryToParseCellValue<string> (row.Cell (8).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    // Style references on this sheet use the corridor model
                                    // geometry aspect, not a surface template one.
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_TopSurface));
                                    }
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_BottomMeshDisplaySpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_BottomMeshDisplay = (bool)TryToParseCellValue<bool> (row.Cell (9).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (10).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_BottomSurface));
                                    }
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_ComponentsDisplaySpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_ComponentsDisplay = (bool)TryToParseCellValue<bool> (row.Cell (11).Value);
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MajorContourDisplaySpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MajorContourDisplay = (bool)TryToParseCellValue<bool> (row.Cell (12).Value);

                                styleName = (string)TryToParseCellValue<string> (row.Cell (13).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_MajorContours));
                                    }
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MajorContourIntervalSpecified = true;
                                // This interval is unboxed as int, unlike the decimal intervals on
                                // the corridor and linear template sheets, so the parse must
                                // return a boxed int.
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MajorContourInterval = (int)TryToParseCellValue<int> (row.Cell (14).Value);
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MinorContourDisplaySpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MinorContourDisplay = (bool)TryToParseCellValue<bool> (row.Cell (15).Value);
                                styleName = (string)TryToParseCellValue<string> (row.Cell (16).Value);
                                if (!string.IsNullOrEmpty (styleName))
                                    {
                                    featureDefinitionRefs.Add (
                                        Helper.CreateFeatureDefinitionRef (styleName, GeometryAspectType.FD_CorridorModelGeometry, FDType.FD_FDTMesh_MinorContours));
                                    }
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MinorContourIntervalSpecified = true;
                                surfaceTemplateFeatureDefinition.SurfaceTemplateObjectSettings_MinorContourInterval = (int)TryToParseCellValue<int> (row.Cell (17).Value);
                                // Only FeatureDefinitionRef is assigned for this sheet. It is
                                // always an array, possibly empty.
                                surfaceTemplateFeatureDefinition.FeatureDefinitionRef = featureDefinitionRefs.ToArray ();

                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = surfaceTemplateFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Terrain rows hold an optional computed terrain surface tag in column 6
                        // and a volume option in column 7.
                        if (terrainWorkSheet != null)
                            {
                            count += terrainWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in terrainWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                TerrainFeatureDefinition terrainFeatureDefinition = new TerrainFeatureDefinition ();
                                terrainFeatureDefinition.ApplicationObjectSettingsProviderName = "Terrain";
                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    terrainFeatureDefinition.TaggedFeatureSymbologyRef = new TaggedFeatureRef[1];
                                    terrainFeatureDefinition.TaggedFeatureSymbologyRef[0] = Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_ComputedTerrainSurface);
                                    }
                                terrainFeatureDefinition.TerrainObjectSettingsVolumeOptionSpecified = true;
                                // The cell is parsed as VolumeOption, unboxed to that enum and
                                // then stored as its integer value. The property therefore holds a
                                // number, not the enum.
                                terrainFeatureDefinition.TerrainObjectSettingsVolumeOption = (int)(VolumeOption)TryToParseCellValue<VolumeOption> (row.Cell (7).Value);
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = terrainFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Mesh rows hold a tag in column 6, settings in columns 7 to 10 and two
                        // feature symbology paths in columns 11 and 12.
                        if (meshWorkSheet != null)
                            {
                            count += meshWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in meshWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                MeshFeatureDefinition meshFeatureDefinition = new MeshFeatureDefinition ();
                                meshFeatureDefinition.ApplicationObjectSettingsProviderName = "Mesh";
                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();

                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_ComputedTerrainSurface));
                                    }
                                // Unlike the terrain sheet, this path always assigns an array, so
                                // a blank column 6 gives an empty array rather than an unassigned
                                // property.
                                meshFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();

                                // Columns 11 and 12 are read before the settings in columns 7 to
                                // 10. Each becomes a feature symbology reference with a fixed
                                // label, NotReplaced then Replaced, so with both filled the
                                // NotReplaced entry comes first.
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                string elementRef = ReadPathValue (row.Cell (11));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateFeatureSymbologyRef (elementRef, "NotReplaced"));
                                    }
                                elementRef = ReadPathValue (row.Cell (12));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateFeatureSymbologyRef (elementRef, "Replaced"));
                                    }
                                meshFeatureDefinition.FeatureSymbologyRef = featureRefs.ToArray ();

                                meshFeatureDefinition.MeshObjectSettingsVolumeOptionSpecified = true;
                                // The volume option is parsed the same way as on the terrain
                                // sheet, then kept as its integer value.
                                meshFeatureDefinition.MeshObjectSettingsVolumeOption = (int)(VolumeOption)TryToParseCellValue<VolumeOption> (row.Cell (7).Value);
                                meshFeatureDefinition.MeshObjectSettingsCutFactorSpecified = true;
                                // The cut and fill factors are unboxed as decimal, with their
                                // Specified flags always set.
                                meshFeatureDefinition.MeshObjectSettingsCutFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (8).Value);
                                meshFeatureDefinition.MeshObjectSettingsFillFactorSpecified = true;
                                meshFeatureDefinition.MeshObjectSettingsFillFactor = (decimal)TryToParseCellValue<decimal> (row.Cell (9).Value);
                                meshFeatureDefinition.MeshObjectSettingsSplitMaterialSpecified = true;
                                meshFeatureDefinition.MeshObjectSettingsSplitMaterial = (bool)TryToParseCellValue<bool> (row.Cell (10).Value);

                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = meshFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Survey rows take an attribute type name from column 6, a zone from
                        // column 7, alpha and numeric codes from columns 8 and 9, and two optional
                        // tags from columns 10 and 11.
                        if (surveyWorkSheet != null)
                            {
                            count += surveyWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in surveyWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                SurveyFeatureDefinition surveyFeatureDefinition = new SurveyFeatureDefinition ();
                                surveyFeatureDefinition.ApplicationObjectSettingsProviderName = "Survey";
                                // The attribute type text has spaces replaced by underscores so it
                                // matches TMAttributeTypeOption member names. For example, a
                                // cell "Soft Breakline" looks up Soft_Breakline. A blank cell gives
                                // a null string here, and Replace on null throws; an unknown name
                                // makes Enum.Parse throw.
                                surveyFeatureDefinition.PROP_TMAttributeType = (int)Enum.Parse (typeof (TMAttributeTypeOption), ((string)TryToParseCellValue<string> (row.Cell (6).Value)).Replace (' ', '_'));
                                // The flag is true only for values 0 through 14. For example, a
                                // parsed value of 15 stays stored in PROP_TMAttributeType but is
                                // marked unspecified.
                                surveyFeatureDefinition.PROP_TMAttributeTypeSpecified = surveyFeatureDefinition.PROP_TMAttributeType > -1  && surveyFeatureDefinition.PROP_TMAttributeType < 15;
                                surveyFeatureDefinition.PROP_Zone = (int)TryToParseCellValue<int> (row.Cell (7).Value);
                                // A negative zone, such as -1, is stored but marked unspecified.
                                // Zone 0 and above are marked present.
                                surveyFeatureDefinition.PROP_ZoneSpecified = surveyFeatureDefinition.PROP_Zone > -1;
                                // The alpha and numeric codes have no Specified flag and are
                                // stored as whatever string the parse returns, possibly null.
                                surveyFeatureDefinition.PROP_AlphaCode = (string)TryToParseCellValue<string> (row.Cell (8).Value);
                                surveyFeatureDefinition.PROP_NumericCode = (string)TryToParseCellValue<string> (row.Cell (9).Value);
                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();

                                // Column 11 is read before column 10. A row with both filled
                                // therefore puts the symbology reference at index 0 and the
                                // horizontal alignment reference at index 1.
                                string tagFeatureRef = ReadPathValue (row.Cell (11));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_Symbology));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (10));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment));
                                    }
                                surveyFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = surveyFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        if (slopetraceWorkSheet != null)
                            {
                            count += slopetraceWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in slopetraceWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                // The provider name is "TraceSlope", unlike the sheet name "Slope
                                // Trace".
                                SlopeTraceFeatureDefinition slopeTraceFeatureDefinition = new SlopeTraceFeatureDefinition ();
                                slopeTraceFeatureDefinition.ApplicationObjectSettingsProviderName = "TraceSlope";
                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();

                                // Columns 6, 7 and 8 map in that order to trace edge lines, side
                                // slope strings and trace edge points. Blank cells are left out,
                                // so the indices shift.
                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_Symbologies_TraceEdgeLines));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_Symbologies_SideSlopeStrings));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_Symbologies_TraceEdgePoints));
                                    }
                                slopeTraceFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = slopeTraceFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Aquaplaning rows hold a formula option in column 6 and up to six tag
                        // references in columns 7 to 12.
                        if (aquaplaningWorkSheet != null)
                            {
                            count += aquaplaningWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in aquaplaningWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                AquaplaningFeatureDefinition aquaplaningFeatureDefinition = new AquaplaningFeatureDefinition ();
                                aquaplaningFeatureDefinition.ApplicationObjectSettingsProviderName = "Aquaplaning";
                                aquaplaningFeatureDefinition.FlowLineSettingsFormulaOption = (int)TryToParseCellValue<int> (row.Cell (6).Value);
                                // A negative option, for example -1, leaves the formula option
                                // unspecified. Zero and above mark it present.
                                aquaplaningFeatureDefinition.FlowLineSettingsFormulaOptionSpecified = aquaplaningFeatureDefinition.FlowLineSettingsFormulaOption > -1;

                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();

                                // The six tag types follow the columns in order: computed terrain
                                // surface, horizontal alignment, synthesized horizontal profile,
                                // then highest, lowest and problem flow lines.
                                string tagFeatureRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_ComputedTerrainSurface));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (9));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_SynthesizedHorizontalProfile));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (10));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_FlowLines_Highest));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (11));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_FlowLines_Lowest));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (12));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_FlowLines_Problem));
                                    }
                                aquaplaningFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = aquaplaningFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Cant rows carry only one optional horizontal alignment tag in column 6.
                        // A blank cell leaves the tag array unassigned, as on the point sheet.
                        if (cantWorkSheet != null)
                            {
                            count += cantWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in cantWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                CantFeatureDefinition cantFeatureDefinition = new CantFeatureDefinition ();
                                cantFeatureDefinition.ApplicationObjectSettingsProviderName = "Cant";

                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    cantFeatureDefinition.TaggedFeatureSymbologyRef = new TaggedFeatureRef[1];
                                    cantFeatureDefinition.TaggedFeatureSymbologyRef[0] = Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment);
                                    }
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = cantFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }
                        // Sight visibility rows hold three optional tags in columns 6 to 8: sight
                        // horizontal alignments, sight vertical profiles and sight obstacles.
                        if (sightvisibilityWorkSheet != null)
                            {
                            count += sightvisibilityWorkSheet.RowsUsed ().Count () - 1;
                            foreach (var row in sightvisibilityWorkSheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureDefinition featureDefinition = ReadBaseDefinition (row);
                                SightVisibilitySectionFeatureDefinition sightvisibilityFeatureDefinition = new SightVisibilitySectionFeatureDefinition ();
                                sightvisibilityFeatureDefinition.ApplicationObjectSettingsProviderName = "SightVisibility";
                                List<TaggedFeatureRef> taggedFeatureRefs = new List<TaggedFeatureRef> ();

                                string tagFeatureRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_SightVisibility_SightHorizontalAlignments));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_SightVisibility_SightVerticalProfiles));
                                    }
                                tagFeatureRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (tagFeatureRef))
                                    {
                                    taggedFeatureRefs.Add (Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_SightVisibility_SightObstacles));
                                    }
                                sightvisibilityFeatureDefinition.TaggedFeatureSymbologyRef = taggedFeatureRefs.ToArray ();
                                featureDefinition.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                featureDefinition.ApplicationFeatureDefinitions.Item = sightvisibilityFeatureDefinition;
                                featureDefinitions.Add (featureDefinition);
                                }
                            }

                        // Each turnout sheet is read as a stream of rows. A filled column 6 starts
                        // a turnout, a filled column 12 starts a branch, and a filled column 23
                        // adds an element to the open branch, and one row may do all three. For
                        // example, row 2 (name A, branch X, element e1), row 3 (element e2), row 4
                        // (branch Y, element e3) and row 5 (name B) give turnout A with branches X
                        // [e1, e2] and Y [e3].
                        if (turnoutWorkSheets.Count > 0)
                            {
                            foreach (var workSheet in turnoutWorkSheets)
                                {
                                // All grouping state is declared inside the sheet loop. A turnout
                                // never continues onto another sheet, and every sheet starts with
                                // no open turnout or branch.
                                FeatureDefinition fd = null;
                                TurnoutFeatureDefinition tfd = null;
                                Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings branchSetting = null;
                                List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings> branchSettings = 
                                    new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings>();
                                List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> elementSettings = 
                                    new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings>();
                                // The type is the text after the last underscore of the sheet name
                                // and is shared by every turnout on the sheet. For example, a
                                // sheet named Rail_Turnout_Left gives Left, while a sheet named
                                // just Rail_Turnout gives Turnout.
                                string ECBaseTurnout_Type = workSheet.Name.Substring (workSheet.Name.LastIndexOf ('_') + 1);
                                count += workSheet.RowsUsed ().Count () - 1;
                                foreach (var row in workSheet.RowsUsed ())
                                    {
                                    if (row.RowNumber () == 1)
                                        continue;

                                    // ToString turns any cell into text. An empty cell gives "",
                                    // which is the test for "no new turnout on this row".
                                    if (row.Cell (6).Value.ToString () != "")
                                        {
                                        // A new name closes the previous turnout. Its open branch
                                        // receives the elements gathered so far, the branch list
                                        // becomes its Branch array, and the wrapped definition is
                                        // appended. fd and tfd are assigned in the same block, so
                                        // tfd is non-null whenever fd is.
                                        if (fd != null)
                                            {
                                            if (branchSetting != null)
                                                {
                                                branchSetting.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element = elementSettings.ToArray ();
                                                branchSettings.Add (branchSetting);
                                                }
                                            if (tfd != null)
                                                {
                                                tfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch = branchSettings.ToArray ();
                                                }
                                            tfd.ApplicationObjectSettingsProviderName = "Turnout";
                                            fd.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                            fd.ApplicationFeatureDefinitions.Item = tfd;
                                            featureDefinitions.Add (fd);
                                            count++;
                                            }
                                        // Fresh lists keep the previous turnout's branches and
                                        // elements out of the new one. The arrays already handed
                                        // over came from ToArray, which copies, so replacing the
                                        // lists leaves them intact.
                                        branchSettings = new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings> ();
                                        elementSettings = new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> ();
                                        tfd = new TurnoutFeatureDefinition ();
                                        tfd.ECBaseTurnout_Type = ECBaseTurnout_Type;
                                        // Column 9 holds the turnout's optional horizontal
                                        // alignment tag. A blank cell leaves
                                        // TaggedFeatureSymbologyRef unassigned.
                                        string tagFeatureRef = ReadPathValue (row.Cell (9));
                                        if (!string.IsNullOrEmpty (tagFeatureRef))
                                            {
                                            tfd.TaggedFeatureSymbologyRef = new TaggedFeatureRef[1];
                                            tfd.TaggedFeatureSymbologyRef[0] = Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment);
                                            }
                                        // Name, description, bending method and length along are
                                        // kept as cell text, so a number in column 10 is stored as
                                        // its string form. Only the minimum bending radius in
                                        // column 11 is parsed, as a decimal.
                                        tfd.ECBaseTurnout_Name = row.Cell (6).Value.ToString ();
                                        tfd.ECBaseTurnout_Description = row.Cell (7).Value.ToString ();
                                        tfd.ECBaseTurnout_BendingMethod = row.Cell (8).Value.ToString ();
                                        tfd.ECBaseTurnout_LengthAlong = row.Cell (10).Value.ToString ();
                                        tfd.ECBaseTurnout_MininumBendingRadius = (decimal)TryToParseCellValue<decimal> (row.Cell (11).Value);
                                        tfd.ECBaseTurnout_MininumBendingRadiusSpecified = true;
                                        // fd is replaced only after the flush above has used the
                                        // previous value. Reading it earlier would pair the
                                        // previous turnout's settings with this row's base
                                        // definition and drop the previous base.
                                        fd = ReadBaseDefinition (row);
                                        // Cleared because the previous turnout's last branch was
                                        // already added during the flush. Otherwise the next
                                        // branch row would add that branch again, this time into
                                        // the new turnout's list.
                                        branchSetting = null;
                                        }

                                    // A branch may start on the same row that names the turnout.
                                    // Branch rows that come before any name row are ignored
                                    // because tfd is still null.
                                    if (row.Cell (12).Value.ToString () != "" && tfd != null)
                                        {
                                        // Starting a branch closes the previous branch of the same
                                        // turnout by giving it the elements gathered since that
                                        // branch began.
                                        if (branchSetting != null)
                                            {
                                            branchSetting.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element = elementSettings.ToArray ();
                                            branchSettings.Add (branchSetting);
                                            }
                                        branchSetting = new Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings ();
                                        // Branch values in columns 13 to 19 are unboxed as decimal
                                        // and column 20 as bool, and every Specified flag is set
                                        // to true.
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_TheoreticalToActual = (decimal)TryToParseCellValue<decimal> (row.Cell (13).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_TheoreticalToActualSpecified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LengthAlongMainline = (decimal)TryToParseCellValue<decimal> (row.Cell (14).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LengthAlongMainlineSpecified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To2 = (decimal)TryToParseCellValue<decimal> (row.Cell (15).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To2Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To3 = (decimal)TryToParseCellValue<decimal> (row.Cell (16).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To3Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt0 = (decimal)TryToParseCellValue<decimal> (row.Cell (17).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt0Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt1 = (decimal)TryToParseCellValue<decimal> (row.Cell (18).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt1Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_DistanceLLSlpr = (decimal)TryToParseCellValue<decimal> (row.Cell (19).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_DistanceLLSlprSpecified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LeadingLinear = (bool)TryToParseCellValue<bool> (row.Cell (20).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LeadingLinearSpecified = true;
                                        // Each branch gets its own element list, so elements never
                                        // carry over from one branch to the next.
                                        elementSettings = new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> ();
                                        }

                                    // Elements attach to the most recent branch. Element rows that
                                    // come before a turnout's first branch row are skipped because
                                    // branchSetting is null at that point.
                                    if (row.Cell (23).Value.ToString () != "" && branchSetting != null)
                                        {
                                        Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings elementSetting = new Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings ();
                                        // Element length, entrance radius and exit radius come
                                        // from columns 24, 25 and 26. Column 23 only decides
                                        // whether the row carries an element and is not stored.
                                        elementSetting.ECBaseTurnoutElementObjectSettings_Length = (decimal)TryToParseCellValue<decimal> (row.Cell (24).Value);
                                        elementSetting.ECBaseTurnoutElementObjectSettings_LengthSpecified = true;
                                        elementSetting.ECBaseTurnoutElementObjectSettings_EntranceRadius = (decimal)TryToParseCellValue<decimal> (row.Cell (25).Value);
                                        elementSetting.ECBaseTurnoutElementObjectSettings_EntranceRadiusSpecified = true;
                                        elementSetting.ECBaseTurnoutElementObjectSettings_ExitRadius = (decimal)TryToParseCellValue<decimal> (row.Cell (26).Value);
                                        elementSetting.ECBaseTurnoutElementObjectSettings_ExitRadiusSpecified = true;
                                        elementSettings.Add (elementSetting);
                                        }
                                    }
                                // A turnout is only closed when the next name row appears, so the
                                // last turnout on the sheet is completed here. Without this block
                                // it would never be added.
                                if (fd != null)
                                    {
                                    // Here the Branch array is assigned only inside the
                                    // open-branch check, so it requires at least one branch row
                                    // since the last name row.
                                    if (branchSetting != null)
                                        {
                                        branchSetting.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element = elementSettings.ToArray ();
                                        branchSettings.Add (branchSetting);
                                        if (tfd != null)
                                            {
                                            tfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch = branchSettings.ToArray ();
                                            }
                                        }
                                    tfd.ApplicationObjectSettingsProviderName = "Turnout";
                                    fd.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                    fd.ApplicationFeatureDefinitions.Item = tfd;
                                    featureDefinitions.Add (fd);
                                    count++;
                                    }
                                }
                            }
                        // Crossing sheets are read with the same row rules as turnout sheets,
                        // using the same branch and element setting types, but each group becomes
                        // a CrossingFeatureDefinition.
                        if (crossingWorkSheets.Count > 0)
                            {
                            foreach (var workSheet in crossingWorkSheets)
                                {
                                // As for turnouts, this state is reset for every sheet, so groups
                                // do not span sheets.
                                FeatureDefinition fd = null;
                                CrossingFeatureDefinition cfd = null;
                                Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings branchSetting = null;
                                List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings> branchSettings =
                                    new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings> ();
                                List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> elementSettings =
                                    new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> ();
                                // The type is again the text after the last underscore of the
                                // sheet name. For example, Rail_Crossing_Diamond gives Diamond.
                                string ECBaseTurnout_Type = workSheet.Name.Substring (workSheet.Name.LastIndexOf ('_') + 1);
                                count += workSheet.RowsUsed ().Count () - 1;
                                foreach (var row in workSheet.RowsUsed ())
                                    {
                                    if (row.RowNumber () == 1)
                                        continue;

                                    if (row.Cell (6).Value.ToString () != "")
                                        {
                                        // The previous crossing is closed when a new name arrives:
                                        // its open branch takes the gathered elements, the branch
                                        // list becomes its Branch array, and the definition is
                                        // appended with provider name Crossing.
                                        if (fd != null)
                                            {
                                            if (branchSetting != null)
                                                {
                                                branchSetting.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element = elementSettings.ToArray ();
                                                branchSettings.Add (branchSetting);
                                                }
                                            if (cfd != null)
                                                {
                                                cfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch = branchSettings.ToArray ();
                                                }
                                            cfd.ApplicationObjectSettingsProviderName = "Crossing";
                                            fd.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                            fd.ApplicationFeatureDefinitions.Item = cfd;
                                            featureDefinitions.Add (fd);
                                            count++;
                                            }
                                        // New lists stop earlier branches and elements from
                                        // leaking into the crossing that starts on this row.
                                        branchSettings = new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings> ();
                                        elementSettings = new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> ();
                                        cfd = new CrossingFeatureDefinition ();
                                        cfd.ECBaseTurnout_Type = ECBaseTurnout_Type;
                                        string tagFeatureRef = ReadPathValue (row.Cell (9));
                                        if (!string.IsNullOrEmpty (tagFeatureRef))
                                            {
                                            cfd.TaggedFeatureSymbologyRef = new TaggedFeatureRef[1];
                                            cfd.TaggedFeatureSymbologyRef[0] = Helper.CreateTaggedFeatureSymbologyRef (tagFeatureRef, TagType.TagType_HorizontalAlignment);
                                            }
                                        // As with turnouts, only column 11 is parsed, and the
                                        // other header cells are stored as text.
                                        cfd.ECBaseTurnout_Name = row.Cell (6).Value.ToString ();
                                        cfd.ECBaseTurnout_Description = row.Cell (7).Value.ToString ();
                                        cfd.ECBaseTurnout_BendingMethod = row.Cell (8).Value.ToString ();
                                        cfd.ECBaseTurnout_LengthAlong = row.Cell (10).Value.ToString ();
                                        cfd.ECBaseTurnout_MininumBendingRadius = (decimal)TryToParseCellValue<decimal> (row.Cell (11).Value);
                                        cfd.ECBaseTurnout_MininumBendingRadiusSpecified = true;
                                        // The base definition is read from this row only after the
                                        // previous crossing has been flushed with its own base.
                                        fd = ReadBaseDefinition (row);
                                        // Cleared so the previous crossing's last branch, already
                                        // flushed, is not added again into this crossing's list.
                                        branchSetting = null;
                                        }

                                    // A filled column 12 opens a new branch, but only once a
                                    // crossing exists. The earlier open branch is first closed
                                    // with its elements.
                                    if (row.Cell (12).Value.ToString () != "" && cfd != null)
                                        {
                                        if (branchSetting != null)
                                            {
                                            branchSetting.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element = elementSettings.ToArray ();
                                            branchSettings.Add (branchSetting);
                                            }
                                        branchSetting = new Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutBranchObjectSettings ();
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_TheoreticalToActual = (decimal)TryToParseCellValue<decimal> (row.Cell (13).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_TheoreticalToActualSpecified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LengthAlongMainline = (decimal)TryToParseCellValue<decimal> (row.Cell (14).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LengthAlongMainlineSpecified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To2 = (decimal)TryToParseCellValue<decimal> (row.Cell (15).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To2Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To3 = (decimal)TryToParseCellValue<decimal> (row.Cell (16).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_Length0To3Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt0 = (decimal)TryToParseCellValue<decimal> (row.Cell (17).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt0Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt1 = (decimal)TryToParseCellValue<decimal> (row.Cell (18).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_RatioAt1Specified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_DistanceLLSlpr = (decimal)TryToParseCellValue<decimal> (row.Cell (19).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_DistanceLLSlprSpecified = true;
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LeadingLinear = (bool)TryToParseCellValue<bool> (row.Cell (20).Value);
                                        branchSetting.ECBaseTurnoutBranchObjectSettings_LeadingLinearSpecified = true;
                                        // Each crossing branch starts with an empty element list.
                                        elementSettings = new List<Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings> ();
                                        }

                                    // Element rows are kept only while a branch is open. Column 23
                                    // triggers the element, and columns 24 to 26 supply its
                                    // values.
                                    if (row.Cell (23).Value.ToString () != "" && branchSetting != null)
                                        {
                                        Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings elementSetting = new Bentley_Civil__Model_Rail_ContentManagementECBaseTurnoutElementObjectSettings ();
                                        elementSetting.ECBaseTurnoutElementObjectSettings_Length = (decimal)TryToParseCellValue<decimal> (row.Cell (24).Value);
                                        elementSetting.ECBaseTurnoutElementObjectSettings_LengthSpecified = true;
                                        elementSetting.ECBaseTurnoutElementObjectSettings_EntranceRadius = (decimal)TryToParseCellValue<decimal> (row.Cell (25).Value);
                                        elementSetting.ECBaseTurnoutElementObjectSettings_EntranceRadiusSpecified = true;
                                        elementSetting.ECBaseTurnoutElementObjectSettings_ExitRadius = (decimal)TryToParseCellValue<decimal> (row.Cell (26).Value);
                                        elementSetting.ECBaseTurnoutElementObjectSettings_ExitRadiusSpecified = true;
                                        elementSettings.Add (elementSetting);
                                        }
                                    }
                                // The sheet's final crossing is closed here, because no further
                                // name row will trigger its flush.
                                if (fd != null)
                                    {
                                    if (branchSetting != null)
                                        {
                                        branchSetting.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettingsBranch__Element = elementSettings.ToArray ();
                                        branchSettings.Add (branchSetting);
                                        if (cfd != null)
                                            {
                                            cfd.Bentley_Civil__Model_Rail_ContentManagementRailBaseTurnoutSettings__Branch = branchSettings.ToArray ();
                                            }
                                        }
                                    cfd.ApplicationObjectSettingsProviderName = "Crossing";
                                    fd.ApplicationFeatureDefinitions = new ApplicationFeatureDefinitions ();
                                    fd.ApplicationFeatureDefinitions.Item = cfd;
                                    featureDefinitions.Add (fd);
                                    count++;
                                    }
                                }
                            }
                        // When none of the definition sheets exist, FeatureDefinition is still
                        // set, to an empty array rather than null.
                        FeatureDefinitions definitions = new FeatureDefinitions ();
                        definitions.FeatureDefinition = featureDefinitions.ToArray ();
                        content.Item = definitions;
                        }
                    else if (workBook.Properties.Comments?.StartsWith ("From Feature Symbology") == true)
                        {
                        // The symbology branch looks up five fixed sheet names. Point and Linear
                        // reuse names from the definition branch but are read with different
                        // column layouts here.
                        IXLWorksheet pointSymbologySheet = null;
                        IXLWorksheet linearSymbologySheet = null;
                        IXLWorksheet profileSymbologySheet = null;
                        IXLWorksheet surfaceSymbologySheet = null;
                        IXLWorksheet solidSymbologySheet = null;
                        // A missing sheet is handled as in the definition branch: the exception is
                        // swallowed and the variable stays null.
                        try
                            {
                            pointSymbologySheet = workBook.Worksheet ("Point");
                            }
                        catch
                            {
                            }
                        try
                            {
                            linearSymbologySheet = workBook.Worksheet ("Linear");
                            }
                        catch
                            {
                            }
                        try
                            {
                            profileSymbologySheet = workBook.Worksheet ("Profile");
                            }
                        catch
                            {
                            }
                        try
                            {
                            surfaceSymbologySheet = workBook.Worksheet ("Surface");
                            }
                        catch
                            {
                            }
                        try
                            {
                            solidSymbologySheet = workBook.Worksheet ("Solid");
                            }
                        catch
                            {
                            }

                        // Symbologies are appended in a fixed sequence, point, linear, profile,
                        // surface, then solid, whatever order the sheets have in the workbook.
                        List<FeatureSymbology> featureSymbologys = new List<FeatureSymbology> ();
                        // As in the definition branch, this count is only summed and never read
                        // afterwards.
                        int count = 0;
                        // These locals are shared by every row and sheet. Each one is overwritten
                        // before it is read within a row, so no value from an earlier row reaches
                        // a later one.
                        string elementRef = "";
                        string annoGroup = "";
                        AnnotationGroupReferenceRef annoGroupReferenceRef = null;
                        if (pointSymbologySheet != null)
                            {
                            count += pointSymbologySheet.RowsUsed ().Count () - 1;
                            foreach (var row in pointSymbologySheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                // ReadBaseSymbology supplies the shared wrapper, and the
                                // type-specific symbology is set directly on its Item, with no
                                // ApplicationFeatureDefinitions layer.
                                FeatureSymbology featureSymbology = ReadBaseSymbology (row);
                                PointFeatureSymbology pointFeatureSymbology = new PointFeatureSymbology ();
                                List<AnnotationGroupReferenceRef> annoGroupReferenceRefs = new List<AnnotationGroupReferenceRef> ();

                                // Column 4 names a point annotation group and column 5 a line
                                // annotation group. Each filled cell creates its own reference
                                // object, so the list entries are distinct even though they share
                                // one variable.
                                annoGroup = (string)TryToParseCellValue<string> (row.Cell (4).Value);
                                if (!string.IsNullOrEmpty (annoGroup))
                                    {
                                    annoGroupReferenceRef =
                                        Helper.CreateAnnotationGroupReferenceRef (AnnotationTagType.AnnotationTagType_Point);
                                    annoGroupReferenceRef.AnnotationGroupRef = Helper.CreateAnnotationGroupRef (annoGroup);
                                    annoGroupReferenceRefs.Add (annoGroupReferenceRef);
                                    }
                                annoGroup = (string)TryToParseCellValue<string> (row.Cell (5).Value);
                                if (!string.IsNullOrEmpty (annoGroup))
                                    {
                                    annoGroupReferenceRef =
                                        Helper.CreateAnnotationGroupReferenceRef (AnnotationTagType.AnnotationTagType_Line);
                                    annoGroupReferenceRef.AnnotationGroupRef = Helper.CreateAnnotationGroupRef (annoGroup);
                                    annoGroupReferenceRefs.Add (annoGroupReferenceRef);
                                    }
                                // AnnotationGroupReferenceRef always receives an array here, which
                                // is empty when columns 4 and 5 are blank.
                                pointFeatureSymbology.AnnotationGroupReferenceRef = annoGroupReferenceRefs.ToArray ();
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                // Element paths come from columns 3, 6, 7 and 8, skipping the
                                // annotation columns. If only column 7 is filled, the array holds
                                // just the text-in-node reference at index 0.
                                elementRef = ReadPathValue (row.Cell (3));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_Point));
                                    }
                                elementRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_LineInPointSymbologyNode));
                                    }
                                elementRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_TextInPointSymbologyNode));
                                    }
                                elementRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_ConceptualSymbolsInPointSymbologyNode));
                                    }
                                pointFeatureSymbology.ElementTemplateRef = featureRefs.ToArray ();
                                featureSymbology.Item = pointFeatureSymbology;
                                featureSymbologys.Add (featureSymbology);
                                }
                            }
                        // Linear symbology rows use columns 4 and 5 for left and right
                        // cross-section annotation groups, and columns 3 and 6 to 11 for element
                        // paths.
                        if (linearSymbologySheet != null)
                            {
                            count += linearSymbologySheet.RowsUsed ().Count () - 1;
                            foreach (var row in linearSymbologySheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureSymbology featureSymbology = ReadBaseSymbology (row);
                                LinearFeatureSymbology linearFeatureSymbology = new LinearFeatureSymbology ();
                                List<AnnotationGroupReferenceRef> annoGroupReferenceRefs = new List<AnnotationGroupReferenceRef> ();

                                // This reuses the shared annoGroup variable, but reads it only
                                // after it has been reassigned from this row's column 4.
                                annoGroup = (string)TryToParseCellValue<string> (row.Cell (4).Value);
                                if (!string.IsNullOrEmpty (annoGroup))
                                    {
                                    annoGroupReferenceRef =
                                        Helper.CreateAnnotationGroupReferenceRef (AnnotationTagType.AnnotationTagType_ProfileCrossSectionLeft);
                                    annoGroupReferenceRef.AnnotationGroupRef = Helper.CreateAnnotationGroupRef (annoGroup);
                                    annoGroupReferenceRefs.Add (annoGroupReferenceRef);
                                    }
                                annoGroup = (string)TryToParseCellValue<string> (row.Cell (5).Value);
                                if (!string.IsNullOrEmpty (annoGroup))
                                    {
                                    annoGroupReferenceRef =
                                        Helper.CreateAnnotationGroupReferenceRef (AnnotationTagType.AnnotationTagType_ProfileCrossSectionRight);
                                    annoGroupReferenceRef.AnnotationGroupRef = Helper.CreateAnnotationGroupRef (annoGroup);
                                    annoGroupReferenceRefs.Add (annoGroupReferenceRef);
                                    }
                                linearFeatureSymbology.AnnotationGroupReferenceRef = annoGroupReferenceRefs.ToArray ();
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                elementRef = ReadPathValue (row.Cell (3));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_Point));
                                    }
                                elementRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_LineInPointSymbologyNode));
                                    }
                                elementRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    // Columns 7, 8 and 11 use the linear symbology aspect, while
                                    // columns 3, 6, 9 and 10 keep the point symbology aspect. All
                                    // of them use the point symbology feature type.
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.LinearSymbology, ETType.VE_Segment));
                                    }
                                elementRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.LinearSymbology, ETType.VE_Leader));
                                    }
                                elementRef = ReadPathValue (row.Cell (9));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_ConceptualSymbolsInPointSymbologyNode));
                                    }
                                elementRef = ReadPathValue (row.Cell (10));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_CrossSectionStations));
                                    }
                                elementRef = ReadPathValue (row.Cell (11));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.LinearSymbology, ETType.VE_Ellipse));
                                    }
                                // The element template array is assigned on every row, so a row
                                // with no paths gets an empty array.
                                linearFeatureSymbology.ElementTemplateRef = featureRefs.ToArray ();
                                featureSymbology.Item = linearFeatureSymbology;
                                featureSymbologys.Add (featureSymbology);
                                }
                            }
                        // Profile symbology rows have a single optional annotation group in column
                        // 4. Unlike the point and linear sheets, a blank cell leaves the
                        // annotation array unassigned instead of empty.
                        if (profileSymbologySheet != null)
                            {
                            count += profileSymbologySheet.RowsUsed ().Count () - 1;
                            foreach (var row in profileSymbologySheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureSymbology featureSymbology = ReadBaseSymbology (row);
                                ProfileFeatureSymbology profileFeatureSymbology = new ProfileFeatureSymbology ();
                                annoGroup = (string)TryToParseCellValue<string> (row.Cell (4).Value);
                                if (!string.IsNullOrEmpty (annoGroup))
                                    {
                                    profileFeatureSymbology.AnnotationGroupReferenceRef = new AnnotationGroupReferenceRef[1];
                                    profileFeatureSymbology.AnnotationGroupReferenceRef[0] =
                                        Helper.CreateAnnotationGroupReferenceRef (AnnotationTagType.AnnotationTagType_ProfileView);
                                    profileFeatureSymbology.AnnotationGroupReferenceRef[0].AnnotationGroupRef = Helper.CreateAnnotationGroupRef (annoGroup);
                                    }
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                elementRef = ReadPathValue (row.Cell (3));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_Point));
                                    }
                                // On this sheet column 5 is an element path, not an annotation
                                // group as on the point and linear sheets. Columns 6 to 8 use the
                                // new point symbology aspect.
                                elementRef = ReadPathValue (row.Cell (5));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_TextInPointSymbologyNode));
                                    }
                                elementRef = ReadPathValue (row.Cell (6));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.NewPointSymbology, ETType.VE_NewPointLine));
                                    }
                                elementRef = ReadPathValue (row.Cell (7));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.NewPointSymbology, ETType.VE_NewPointText));
                                    }
                                elementRef = ReadPathValue (row.Cell (8));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.NewPointSymbology, ETType.VE_Ellipse));
                                    }
                                profileFeatureSymbology.ElementTemplateRef = featureRefs.ToArray ();
                                featureSymbology.Item = profileFeatureSymbology;
                                featureSymbologys.Add (featureSymbology);
                                }
                            }
                        // Surface symbology rows read element paths from columns 3 to 5 and then
                        // an optional contour annotation group from column 6.
                        if (surfaceSymbologySheet != null)
                            {
                            count += surfaceSymbologySheet.RowsUsed ().Count () - 1;
                            foreach (var row in surfaceSymbologySheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureSymbology featureSymbology = ReadBaseSymbology (row);
                                SurfaceFeatureSymbology surfaceFeatureSymbology = new SurfaceFeatureSymbology ();
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                elementRef = ReadPathValue (row.Cell (3));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_Point));
                                    }
                                elementRef = ReadPathValue (row.Cell (4));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_TextInPointSymbologyNode));
                                    }
                                elementRef = ReadPathValue (row.Cell (5));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_ConceptualSymbolsInPointSymbologyNode));
                                    }
                                // The element array is assigned before the annotation cell is
                                // examined. Only the annotation array may be left unassigned, when
                                // column 6 is blank.
                                surfaceFeatureSymbology.ElementTemplateRef = featureRefs.ToArray ();
                                annoGroup = (string)TryToParseCellValue<string> (row.Cell (6).Value);
                                if (!string.IsNullOrEmpty (annoGroup))
                                    {
                                    surfaceFeatureSymbology.AnnotationGroupReferenceRef = new AnnotationGroupReferenceRef[1];
                                    surfaceFeatureSymbology.AnnotationGroupReferenceRef[0] =
                                        Helper.CreateAnnotationGroupReferenceRef (AnnotationTagType.AnnotationTagType_Contour);
                                    surfaceFeatureSymbology.AnnotationGroupReferenceRef[0].AnnotationGroupRef = Helper.CreateAnnotationGroupRef (annoGroup);
                                    }
                                featureSymbology.Item = surfaceFeatureSymbology;
                                featureSymbologys.Add (featureSymbology);
                                }
                            }
                        // Solid symbology rows have no annotation group, only element paths in
                        // columns 3 to 5. Columns 4 and 5 use the solid symbology aspect for
                        // corner and middle points.
                        if (solidSymbologySheet != null)
                            {
                            count += solidSymbologySheet.RowsUsed ().Count () - 1;
                            foreach (var row in solidSymbologySheet.RowsUsed ())
                                {
                                if (row.RowNumber () == 1)
                                    {
                                    continue;
                                    }
                                FeatureSymbology featureSymbology = ReadBaseSymbology (row);
                                SolidFeatureSymbology solidFeatureSymbology = new SolidFeatureSymbology ();
                                List<FeatureRef> featureRefs = new List<FeatureRef> ();
                                elementRef = ReadPathValue (row.Cell (3));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.PointSymbology, ETType.VE_Point));
                                    }
                                elementRef = ReadPathValue (row.Cell (4));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.SolidSymbology, ETType.VE_SolidCornerPoints));
                                    }
                                elementRef = ReadPathValue (row.Cell (5));
                                if (!string.IsNullOrEmpty (elementRef))
                                    {
                                    featureRefs.Add (Helper.CreateElementTemplateRef (elementRef, FeatureType.FeatureType_PointSymbology, GeometryAspectType.SolidSymbology, ETType.VE_SolidMiddlePoints));
                                    }
                                solidFeatureSymbology.ElementTemplateRef = featureRefs.ToArray ();
                                featureSymbology.Item = solidFeatureSymbology;
                                featureSymbologys.Add (featureSymbology);
                                }
                            }
                        // When none of the symbology sheets exist, FeatureSymbology is set to an
                        // empty array rather than left null.
                        FeatureSymbologies symbologies = new FeatureSymbologies ();
                        symbologies.FeatureSymbology = featureSymbologys.ToArray ();
                        content.Item = symbologies;

                        }
                    }
                }
            // The stream and workbook have been disposed by this point, and content carries only
            // values already copied out of the cells.
            return content;
            
            }
        }
    }
