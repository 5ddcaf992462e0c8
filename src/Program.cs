/*
 * Entry point: asks UpdateHelper for update information and runs the download form with it, or
 * shows a no-update message.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using QuariVan.LARP64.Updater.Service;
using QuariVan.LARP64.Updater.Properties;

namespace QuariVan.LARP64.Updater
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The helper reports through this ref flag; it must be assigned first because ref
            // arguments need a definite value.
            bool hasUpdates = false;
            var app = UpdateHelper.GetUpdateInformation(ref hasUpdates);
            if (hasUpdates)
                Application.Run(new DownLoadForm(app));
            else
                XtraMessageBox.Show(Resources.strNoUpdate, "quariVan", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        }
    }
}
