using System;

namespace DormeVik.Roster.Import;

/// <summary>
/// Lifecycle: Prepare, then Execute, then CleanUp. Failures are reported by a false return, with
/// details in LastError.
/// </summary>
public interface IDataImporter : IDisposable
{
    /// <summary>
    /// Call before anything else is done, to prepare the import system for either a change set or full import / compare.
    /// </summary>
    bool Prepare(string configFile);

    /// <summary>
    /// Releases state from Prepare; Prepare must run again before any later use.
    /// </summary>
    bool CleanUp();

    /// <summary>
    /// Called to have the connector create it's default set of configuration xml - should not prompt the user, but should call Save at the end.
    /// </summary>       
    bool Create(string configFile, int importerId);

    /// <summary>
    /// Called by our client, to request the connector serialize its configuration settings to it's configuration stream/file.
    /// </summary>
    bool Save();

    /// <summary>
    /// Returns the custom xml configuration control used to control 
    /// </summary>
    /// <returns></returns>
    RosterImporterConfigControl GetConfigurationControl();


    /// <summary>
    /// Holds the most recent failure; it is not cleared by a later success.
    /// </summary>
    Exception LastError { get; }

    SyncMode SynchronizationMode { get; }

    bool AllowFullCompare { get; }

    bool AllowChangeSet { get; }

    string ImporterName { get; }

    string ConfiguredName { get; }

    /// <summary>
    /// Returns the registered ImporterId as returned from the ImportPermissions.CheckPermissions function.
    /// </summary>
    int ImporterId { get; }

    /// <summary>
    /// Returns false on failure instead of throwing.
    /// </summary>
    bool Execute(ImportType importType);
}
