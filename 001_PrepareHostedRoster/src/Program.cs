using System;
using System.IO;
using System.Windows.Forms;
using DormeVik.Management;

namespace PrepareHostedRoster
{
    static class Program
    {
        /// <summary>
        /// Opens the window; with -run (the scheduled task's argument) runs the import and upload
        /// silently instead, with no window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // the folders the window and the importer read without creating them
            Directory.CreateDirectory(ConfigurationManager.OrgConfigPath + "\\Roster");
            Directory.CreateDirectory(ConfigurationManager.TemporaryPath);
            Directory.CreateDirectory(ConfigurationManager.ConfigurationDirectory + "\\Exceptions");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form = new Form1();
            form.verifyOrgConfigFile();
            form.backupOrgConfigFile();

            if (args.Length > 0 && args[0] == "-run")
            {
                form.silent = true;
                form.ProcessData();
            }
            else
            {
                Application.Run(form);
            }
        }
    }
}
