using System.IO;

namespace DormeVik.Roster.Import;

/// <summary>
/// Reads a connector's display name from its configuration file.
/// </summary>
public interface IConnectorNameResolver
{
    /// <summary>
    /// Given a configuration file, returns the configured name for this connector.
    /// </summary>
    string GetConnectorConfiguredName(FileInfo configFile);
}
