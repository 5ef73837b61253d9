/*
 * Writes one feature definition or symbology into a single row of a ClosedXML worksheet, one field
 * per fixed column. Definitions fill columns 1 to 5 and symbologies fill columns 1 and 2.
 */
using System;
using ClosedXML.Excel;
using System.Windows.Forms;
using Bentley.OpenRoads.ContentManagementShuttle;

namespace Features_ImportExport_Excel
{
    partial class ClosedXML_Excel
    {
        private static void SaveBaseDefinition(ref IXLWorksheet wsCurr, int intRowCurr, FeatureDefinition featDefCurr, int Index)
        {
            wsCurr.Cell(intRowCurr, 1).Value = featDefCurr.name;
            wsCurr.Cell(intRowCurr, 2).Value = featDefCurr.featurePath;
            wsCurr.Cell(intRowCurr, 3).Value = featDefCurr.description;
            wsCurr.Cell(intRowCurr, 4).Value = featDefCurr.nameSeed;
            // A null item type leaves column 5 unwritten.
            if (featDefCurr.itemType != null)
            {
                // Each "::::" becomes a backslash, so "A::::B" is stored as "A\B".
                wsCurr.Cell(intRowCurr, 5).Value = featDefCurr.itemType.Replace("::::", "\\");
            }
        }
        private static void SaveBaseSymbology(ref IXLWorksheet wsCurr, int intRowCurr, FeatureSymbology featSymbCurr)
        {
            wsCurr.Cell(intRowCurr, 1).SetValue(featSymbCurr.name);
            wsCurr.Cell(intRowCurr, 2).Value = featSymbCurr.featurePath;
        }
    }
}
