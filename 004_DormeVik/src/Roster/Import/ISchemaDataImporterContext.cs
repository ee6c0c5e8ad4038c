using System;
using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Roster.Import;

/// <summary>
/// Shared state for one schema import run; dispose it when the run ends.
/// </summary>
public interface ISchemaDataImporterContext : IDisposable
{
    /// <summary>
    /// Gets the two interfaces that helps the reader to access the datasource objects.
    /// </summary>
    IRosterUpdater RosterUpdater { get; }
    IRosterWriter RosterWriter { get; }
    IDataSourceFactory DataSourceFactory { get; }

    /* Special Cases */

    /// <summary>
    /// Two special cases exist, in regards to Campus and Course/Section/Term.  Usually, because of the nature of our organization/campus
    /// setup, no special cases are needed, but when verifying an "Organization" import, we need to first cache Campuses, and secondly, 
    /// because they come in from the flat file as schoolyear documents with no associations into the DB (no reference to courses), 
    /// we have to have special cases in the logic to track which Course and Section we last saw so we can attach them to the proper
    /// course. In the case of the GSISchema import, there's a global lookup key cache key "last-course", which is checked every time
    /// a Term is processed, and the last course is kept track of there.
    /// </summary>
    Campuses Campuses { get; set; }
    /// <summary>
    /// Together with LastSection, carries the most recently seen course and section forward so
    /// later Term rows can attach to them; order of rows matters.
    /// </summary>
    Course LastCourse { get; set; }
    Section LastSection { get; set; }
    /// <summary>
    /// Position of the current record within the source, for progress and logging.
    /// </summary>
    int RecordLocation { get; set; }

    /* Delegated Methods */
    Campus GetCampusById(int campusId);
    void LogData(string message);
    /// <summary>
    /// Finds an already-imported record by id and type name; AddLookup registers records for this
    /// purpose.
    /// </summary>
    IDataSynchronized LookupRosterItem(int objectId, string type);
    void AddLookup(string key, IDataSynchronized sync);
}
