/*
 * Turns cells of a ClosedXML worksheet row into feature definition and symbology records. The two
 * readers pull fixed columns through TryToParseCellValue, which converts a raw cell value to the
 * requested type and falls back to a default rather than throwing. ReadPathValue checks a single
 * reference cell instead of a whole row.
 */
using Bentley.OpenRoads.ContentManagementShuttle;
using System;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
namespace Features_ImportExport_Excel
{
    partial class ClosedXML_Excel
    {
        #region helpers
        /// <summary>
        /// Columns 1 to 5 hold name, feature path, description, name seed and item type, and a
        /// blank cell gives null. The feature path is then forced non-null and loses one trailing
        /// backslash, so "Roads\Lines\" becomes "Roads\Lines". Backslashes in the item type become
        /// "::::".
        /// </summary>
        static FeatureDefinition ReadBaseDefinition(IXLRow rowCurr)
        {
            var ret = new FeatureDefinition();

            ret.name = (string)TryToParseCellValue<string>(rowCurr.Cell(1).Value);
            ret.featurePath = (string)TryToParseCellValue<string>(rowCurr.Cell(2).Value);
            ret.description = (string)TryToParseCellValue<string>(rowCurr.Cell(3).Value);
            ret.nameSeed = (string)TryToParseCellValue<string>(rowCurr.Cell(4).Value);
            ret.itemType = (string)TryToParseCellValue<string>(rowCurr.Cell(5).Value);

            //Featurepath must exist
            if (ret.featurePath == null) { ret.featurePath = "";  }
            //If featurepath ends with an "\" then cut it off
            if (ret.featurePath.EndsWith("\\")) { ret.featurePath = ret.featurePath.Substring(0, ret.featurePath.Length-1); }

            //Replace \ with ::::
            if (ret.itemType != null) { ret.itemType = ret.itemType.Replace("\\", "::::"); }
            

            return ret;
        }

        /// <summary>
        /// Reads only the name and path columns. Unlike ReadBaseDefinition, a blank path stays
        /// null, so the trailing-backslash trim is guarded.
        /// </summary>
        static FeatureSymbology ReadBaseSymbology(IXLRow rowCurr)
        {
            var ret = new FeatureSymbology();

            ret.name = (string)TryToParseCellValue<string>(rowCurr.Cell(1).Value);
            ret.featurePath = (string)TryToParseCellValue<string>(rowCurr.Cell(2).Value);


            //If featurepath ends with an "\" then cut it off
            if (ret.featurePath!=null)
            {
            if (ret.featurePath.EndsWith("\\")) { ret.featurePath = ret.featurePath.Substring(0, ret.featurePath.Length - 1); }
            }

            return ret;
        }
        /// <summary>
        /// A blank cell returns null without any check. A non-empty value with no backslash throws
        /// an ArgumentException naming the sheet, the column's row-1 header and the value.
        /// </summary>
        private static string ReadPathValue(IXLCell Cell)
        {
            var ret = (string)TryToParseCellValue<string>(Cell.Value);

            if (!String.IsNullOrEmpty(ret))
            {
                if (!ret.Contains('\\'))
                {
                    throw new ArgumentException("Reference field does not include a path: " + Cell.Worksheet.Name + " - " + Cell.WorksheetColumn().Cell(1).Value.ToString() + " - " + ret);
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Dispatches on T and returns a boxed value for the caller to cast. Strings are trimmed,
        /// and an empty result gives null. A failed bool parse gives false, and a failed int parse
        /// gives 0, because TryParse overwrites the -1 with 0. Any other T returns null.
        /// </summary>
        private static object TryToParseCellValue<T>(object Source)
        {
            if (typeof(T) == typeof(string))
            {
                var retstring = Source.ToString().Trim();

                if (String.IsNullOrEmpty(retstring)) { return null; }
                return retstring;
            }

            if (typeof(T) == typeof(bool))
            {
                var retbool = false;
                bool.TryParse(Source.ToString().Trim(), out retbool);
                return retbool;
            }


            if (typeof(T) == typeof(int))
            {
                int retint = -1;
                int.TryParse(Source.ToString().Trim(), out retint);
                return retint;
            }

            if (typeof(T) == typeof(decimal))
            {
                decimal retdecimal = -1;
                //If its parsing a double, convert it to a decimal. This prevents an error that says "too many significant digits"
                double retdouble = -1;
                // Text that parses as a double goes through double, so "1.5" yields 1.5m. Only
                // text that double rejects reaches decimal.TryParse, which yields 0 on failure.
                if (double.TryParse(Source.ToString().Trim(), out retdouble))
                {
                    return (decimal)retdouble;
                }

                decimal.TryParse(Source.ToString().Trim(), out retdecimal);
                return retdecimal;
            }

            if (typeof(T) == typeof(VolumeOption))
            {
                try
                {
                    // Any parse failure, such as an unknown name or blank text, returns
                    // default(VolumeOption).
                    return (VolumeOption)Enum.Parse(typeof(VolumeOption), Source.ToString().Trim());
                }
                catch
                {
                    return default(VolumeOption);
                }
            }

            return null;
        }
        #endregion
    }

    public enum FeatureFileTypes
    {
        DEFINITION,
        SYMBOLOGY,
        NONE
    }
}
