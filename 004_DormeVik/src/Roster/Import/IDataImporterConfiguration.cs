/*
 * Interface that lists the configuration files available for importers.
 */
using System.Collections.Generic;
using System.IO;

namespace DormeVik.Roster.Import
{
    public interface IDataImporterConfiguration
    {
        IEnumerable<FileInfo> GetConfigurationFiles();
    }
}
