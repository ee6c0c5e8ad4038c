using System.Collections.Generic;

namespace DormeVik.Roster.ImporterLite
{
    class Import
    {
        [System.STAThread]
        static void Main(string[] args)
        {
            // Any other running copy of this executable blocks the run, whatever organization
            // argument it was given.
            if (PriorProcess() != null)
            {
                System.Console.WriteLine("Another instance of the roster importerLite is already running.");
                return;
            }

            // With no argument, the configured temporary and organization paths are used
            // unchanged.
            if (args.Length != 0)
            {
                System.Console.WriteLine("Running RosterImportLite for " + args[0]);
                // Must run before the cleanup below, which reads TemporaryPath and so would clear
                // the default folder instead.
                SetFilePaths(args[0]);
            }

            // Clean up the temporary directory before importing
            string tempDir = DormeVik.Management.ConfigurationManager.TemporaryPath;
            DeleteIfExists(System.IO.Path.Combine(tempDir, "staff.csv"));
            DeleteIfExists(System.IO.Path.Combine(tempDir, "students.csv"));
            DeleteIfExists(System.IO.Path.Combine(tempDir, "courses.csv"));
            DeleteIfExists(System.IO.Path.Combine(tempDir, "roster.csv"));
            // Waits one second after the deletes before the importers start.
            System.Threading.Thread.Sleep(1000);

            // Create a factory to create the importers
            DormeVik.Roster.Import.DataImporterFactory factory = new DormeVik.Roster.Import.DataImporterFactory(new DormeVik.Roster.Import.DefaultDataImporterConfiguration(), new DormeVik.Roster.Import.ConnectorNameResolver(), new DormeVik.Connectors.DataImporterRegistry());
            IEnumerable<DormeVik.Roster.Import.IDataImporter> importerEnum = factory.CreateImportersForConfig();

            foreach (DormeVik.Roster.Import.IDataImporter importer in importerEnum)
            {
                // A failed import with no LastError is neither reported nor printed.
                if (!importer.Execute(DormeVik.Roster.Import.ImportType.FullCompare))
                {
                    if (importer.LastError != null)
                    {
                        DormeVik.Exceptions.ExceptionManager.ReportException(importer.LastError);
                        System.Console.WriteLine(importer.LastError.ToString());
                    }
                }
                // Cleanup and disposal run whether or not Execute succeeded.
                importer.CleanUp();
                importer.Dispose();
            }
        }

        static void DeleteIfExists(string filePath)
        {
            if (System.IO.File.Exists(filePath))
                System.IO.File.Delete(filePath);
        }

        static void SetFilePaths(string path)
        {
            // The argument is appended as a subfolder name, e.g. "abc" gives
            // ConfigurationDirectory\ImportTemp\abc.
            DormeVik.Management.ConfigurationManager.TemporaryPath = DormeVik.Management.ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\" + path;
            DormeVik.Management.ConfigurationManager.OrgConfigPath = DormeVik.Management.ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\" + path;

            if (!System.IO.Directory.Exists(DormeVik.Management.ConfigurationManager.TemporaryPath))
                System.IO.Directory.CreateDirectory(DormeVik.Management.ConfigurationManager.TemporaryPath);
        }

        public static System.Diagnostics.Process PriorProcess()
        {
            System.Diagnostics.Process curr = System.Diagnostics.Process.GetCurrentProcess();
            // Matches by process name, then by executable path below, so a copy started from
            // another folder is not treated as a prior instance.
            System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcessesByName(curr.ProcessName);
            foreach (System.Diagnostics.Process p in procs)
                if (p.Id != curr.Id && p.MainModule.FileName == curr.MainModule.FileName) return p;
            return null;
        }
    }
}
