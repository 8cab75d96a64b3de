/*
 * Sets up visual styles, then runs Setup and Start. Any exception from either call goes to
 * HandleException rather than leaving Main unhandled.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace TMS.Win
{
    static class Program
    {
        /// <summary>
        /// Starts the application on the database named by the ConnectionString entry of App.config.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TMSWindowsFormsApplication application = new TMSWindowsFormsApplication();
            ConnectionStringSettings connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"];
            // Without that entry, the application keeps its default connection string.
            if (connectionString != null)
            {
                application.ConnectionString = connectionString.ConnectionString;
            }
            try
            {
                application.Setup();
                application.Start();
            }
            catch (Exception e)
            {
                application.HandleException(e);
            }
        }
    }
}
