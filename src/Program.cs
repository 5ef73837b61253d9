using System;
using System.Windows.Forms;

namespace Features_ImportExport_Excel
{
    internal static class Program
    {
        /// <summary>
        /// The main window; SaveContentToExcel writes its status lines into it.
        /// </summary>
        internal static MainForm MainForm;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm = new MainForm();
            Application.Run(MainForm);
        }
    }
}
