/*
 * Runs the two conversions behind the form's buttons. Each click asks first for a source file and
 * then for a target file, and converts only when both dialogs return OK. Export deserializes a
 * ContentManagement XML file and passes it to ClosedXML_Excel.SaveContentToExcel. Import takes the
 * content from ClosedXML_Excel.ReadContentFromExcel, checks what kind of Item it holds, and
 * serializes it. Results and exceptions are appended to txtStatus as lines, so a failed run is
 * reported in the window and does not leave the click handler.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Bentley.OpenRoads.ContentManagementShuttle;

namespace Features_ImportExport_Excel
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            using (var open = new OpenFileDialog { Filter = "Feature XML (*.xml)|*.xml" })
            using (var save = new SaveFileDialog { Filter = "Excel workbook (*.xlsx)|*.xlsx" })
            {
                // The && short-circuits, so cancelling the open dialog skips the save dialog.
                // Cancelling either dialog converts nothing and adds no status line.
                if (open.ShowDialog(this) == DialogResult.OK && save.ShowDialog(this) == DialogResult.OK)
                    ExportToExcel(open.FileName, save.FileName);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            using (var open = new OpenFileDialog { Filter = "Excel workbook (*.xlsx)|*.xlsx" })
            using (var save = new SaveFileDialog { Filter = "Feature XML (*.xml)|*.xml" })
            {
                if (open.ShowDialog(this) == DialogResult.OK && save.ShowDialog(this) == DialogResult.OK)
                    ImportFromExcel(open.FileName, save.FileName);
            }
        }

        /// <summary>
        /// Reads a feature definition or symbology XML file and writes it as a workbook.
        /// </summary>
        internal void ExportToExcel(string XmlFileName, string ExcelFileName)
        {
            // Any exception from reading, deserializing or saving is reported as one status line
            // with its Message. This includes a missing file, and malformed XML, which
            // XmlSerializer reports as InvalidOperationException.
            try
            {
                ContentManagement content;
                // The using block closes the XML file before the workbook is written, so the
                // source is not held open during the export.
                using (var reader = new StreamReader(XmlFileName))
                {
                    // The root element must match ContentManagement; otherwise Deserialize throws
                    // and the catch below reports it.
                    content = (ContentManagement)new XmlSerializer(typeof(ContentManagement)).Deserialize(reader);
                }
                // The count shown is whatever SaveContentToExcel returns, for example "12 items
                // exported to" followed by the path.
                int count = ClosedXML_Excel.SaveContentToExcel(ExcelFileName, content);
                txtStatus.Text += count + " items exported to " + ExcelFileName + Environment.NewLine;
            }
            catch (Exception ex)
            {
                txtStatus.Text += "Export failed: " + ex.Message + Environment.NewLine;
            }
        }

        /// <summary>
        /// Reads a workbook written by this program and writes its content as a feature XML file.
        /// </summary>
        internal void ImportFromExcel(string ExcelFileName, string XmlFileName)
        {
            try
            {
                ContentManagement content = ClosedXML_Excel.ReadContentFromExcel(ExcelFileName);
                // The file type is chosen by the runtime type of Item. A null Item fails both is
                // tests and gives NONE.
                FeatureFileTypes fileType = content.Item is FeatureDefinitions ? FeatureFileTypes.DEFINITION
                    : content.Item is FeatureSymbologies ? FeatureFileTypes.SYMBOLOGY : FeatureFileTypes.NONE;
                // Returning here, before the StreamWriter is created, means an existing target
                // file is neither created nor truncated.
                if (fileType == FeatureFileTypes.NONE)
                {
                    txtStatus.Text += ExcelFileName + " holds no feature definitions or symbologies; nothing was written" + Environment.NewLine;
                    return;
                }
                // StreamWriter creates the target or overwrites an existing one.
                using (var writer = new StreamWriter(XmlFileName))
                {
                    new XmlSerializer(typeof(ContentManagement)).Serialize(writer, content);
                }
                // The count is taken after serializing, from the array that matches the file type.
                // For example, three definitions give "3 Feature Definitions written to" followed
                // by the path.
                int count = fileType == FeatureFileTypes.DEFINITION
                    ? ((FeatureDefinitions)content.Item).FeatureDefinition.Length
                    : ((FeatureSymbologies)content.Item).FeatureSymbology.Length;
                txtStatus.Text += count + (fileType == FeatureFileTypes.DEFINITION ? " Feature Definitions" : " Feature Symbologies") + " written to " + XmlFileName + Environment.NewLine;
            }
            catch (Exception ex)
            {
                txtStatus.Text += "Import failed: " + ex.Message + Environment.NewLine;
            }
        }
    }
}
