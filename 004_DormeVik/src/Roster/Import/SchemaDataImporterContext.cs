/*
 * Holds the shared state and services for one schema data import: roster writer, data source
 * factory, roster updater, logger, the campus list, and the last course and section seen. Missing
 * constructor arguments get default implementations, and the default updater receives this context
 * and its writer. Imported items can be registered by type and id with AddLookup and fetched with
 * LookupRosterItem, which otherwise creates a fresh instance. Disposing the context disposes the
 * writer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DormeVik.Connectors.Hosted.Models;
using DormeVik.Management;
using DormeVik.Roster;

namespace DormeVik.Roster.Import
{
    public class SchemaDataImporterContext : ISchemaDataImporterContext, IDisposable
    {
        /// <summary>
        /// Shared fallback returned by GetCampusById for ids not in Campuses, so callers get a
        /// campus object instead of null.
        /// </summary>
        private static readonly Campus s_blankCampus = new Campus {LocalCampusId = "XXX"};

        private readonly Action<string> _logger;
        private readonly Dictionary<string, IDataSynchronized> _lookupList = new Dictionary<string, IDataSynchronized>();

        public SchemaDataImporterContext(
            IRosterWriter rosterWriter = null,
            IDataSourceFactory dataSourceFactory = null,
            IRosterUpdater rosterUpdater = null,
            Action<string> logger = null
        )
        {
            // RosterWriter is set before RosterUpdater because the default updater is built with
            // it.
            RosterWriter = rosterWriter ??
                           new RosterWriter(ConfigurationManager.TemporaryPath);
            // LogData reads _logger at call time, and _logger is assigned last, so a message
            // logged during construction is dropped by the null check.
            DataSourceFactory = dataSourceFactory ?? new DefaultSchemaDataSourceFactory(LogData);
            RosterUpdater = rosterUpdater ?? new RosterUpdater(this, RosterWriter);

            _logger = logger ?? DefaultLog;
        }

        private void DefaultLog(string message)
        {
            RosterLog.LogData(message);
        }

        public int RecordLocation { get; set; } = 1;
        public Campuses Campuses { get; set; } = null;

        public Course LastCourse { get; set; }
        public Section LastSection { get; set; }

        /// <summary>
        /// Campuses is null until a caller sets it, so it has to be assigned before this is called.
        /// </summary>
        public Campus GetCampusById(int campusId)
        {
            var campus = Campuses.FindById(campusId);

            return campus ?? s_blankCampus;
        }

        public IDataSourceFactory DataSourceFactory { get; }

        /// <summary>
        /// A second registration with the same key replaces the first.
        /// </summary>
        public void AddLookup(string key, IDataSynchronized sync) => _lookupList[key] = sync;

        /// <summary>
        /// Returns a registered item when one exists; otherwise a new, unregistered instance of the
        /// type named "DormeVik.Roster." plus type, from this assembly.
        /// </summary>
        public IDataSynchronized LookupRosterItem(int objectId, string type)
        {
            // For example, type Course and id 12 give the key Course12.
            var key = type + objectId.ToString();
            if (_lookupList.ContainsKey(key))
            {
                return _lookupList[key];
            }
            var assembly = Assembly.GetExecutingAssembly();
            // Type lookup ignores case; the result is null when the created object does not
            // implement IDataSynchronized.
            return assembly.CreateInstance("DormeVik.Roster." + type, true, BindingFlags.CreateInstance, null, null, null, null) as IDataSynchronized;
        }

        public IRosterUpdater RosterUpdater { get; }

        public IRosterWriter RosterWriter { get; }

        public void LogData(string message)
        {
            _logger?.Invoke(message);
        }

        public void Dispose()
        {
            ((IDisposable)RosterWriter)?.Dispose();
        }
    }
}
