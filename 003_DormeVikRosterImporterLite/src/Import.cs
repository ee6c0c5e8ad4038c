/*
 * Console entry point that exits at once if another copy of the same executable is running. It can
 * first point the temporary and organization configuration paths at a subfolder named by the first
 * argument. It then deletes four CSV files from the temporary folder, builds importers from
 * configuration and runs each one as a full comparison. Errors are reported and printed, and each
 * importer is cleaned up and disposed once Execute returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DormeVik.Exceptions;
using DormeVik.Management;
using DormeVik.Roster.Import;
using DormeVik.Connectors;

namespace DormeVik.Roster.ImporterLite
{
    class Import
    {
        [STAThread]
        static void Main(string[] args)
        {
            // This check comes before any path or file change, so a second copy exits without
            // touching the temporary folder.
            if (PriorProcess() != null)
            {
                Console.WriteLine("Another instance of the roster importerLite is already running.");
                return;
            }

            // Only the first argument is used; for example, "SchoolA" makes the paths end in
            // \ImportTemp\SchoolA and \OrganizationConfiguration\SchoolA, which the cleanup below
            // then uses.
            if (args.Length != 0)
            {
                Console.WriteLine("Running RosterImportLite for " + args[0]);
                SetFilePaths(args[0]);
            }

            // Clean up the temporary directory before importing
            string tempDir = ConfigurationManager.TemporaryPath;
            DeleteIfExists(Path.Combine(tempDir, "staff.csv"));
            DeleteIfExists(Path.Combine(tempDir, "students.csv"));
            DeleteIfExists(Path.Combine(tempDir, "courses.csv"));
            DeleteIfExists(Path.Combine(tempDir, "roster.csv"));
            Thread.Sleep(1000);

            // Create a factory to create the importers
            DataImporterFactory factory = new DataImporterFactory(new DefaultDataImporterConfiguration(), new ConnectorNameResolver(), new DataImporterRegistry());
            IEnumerable<IDataImporter> importers = factory.CreateImportersForConfig();

            foreach (IDataImporter importer in importers)
            {
                if (!importer.Execute(ImportType.FullCompare))
                {
                    // A false result with no LastError produces no report or output.
                    if (importer.LastError != null)
                    {
                        ExceptionManager.ReportException(importer.LastError);
                        Console.WriteLine(importer.LastError.ToString());
                    }
                }
                importer.CleanUp();
                importer.Dispose();
            }
        }

        static void DeleteIfExists(string filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        static void SetFilePaths(string path)
        {
            ConfigurationManager.TemporaryPath = ConfigurationManager.ConfigurationDirectory + "\\ImportTemp\\" + path;
            ConfigurationManager.OrgConfigPath = ConfigurationManager.ConfigurationDirectory + "\\OrganizationConfiguration\\" + path;

            if (!Directory.Exists(ConfigurationManager.TemporaryPath))
                Directory.CreateDirectory(ConfigurationManager.TemporaryPath);
        }

        public static Process PriorProcess()
        {
            Process curr = Process.GetCurrentProcess();
            Process[] procs = Process.GetProcessesByName(curr.ProcessName);
            foreach (Process p in procs)
                if (p.Id != curr.Id && p.MainModule.FileName == curr.MainModule.FileName) return p;
            return null;
        }
    }
}
