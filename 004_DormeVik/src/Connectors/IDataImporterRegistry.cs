/*
 * Interface that returns the importer registered under a connector key.
 */
using DormeVik.Roster.Import;

namespace DormeVik.Connectors;

public interface IDataImporterRegistry
{
    IDataImporter Get(string connectorKey);
}
