/*
 * Lists every .xml file placed directly in the Roster folder under the organization configuration
 * path, without searching subfolders. A missing folder throws instead of giving an empty list.
 */
using System;
using System.IO;
using System.Collections.Generic;


using DormeVik.Management;

namespace DormeVik.Roster.Import
{
    public class DefaultDataImporterConfiguration : IDataImporterConfiguration
    {
        public IEnumerable<FileInfo> GetConfigurationFiles()
        {
            var dirInfo = new DirectoryInfo(Path.Combine(ConfigurationManager.OrgConfigPath, "Roster"));
            if (!dirInfo.Exists) throw new Exception("Organization configuration is not present at " + dirInfo.FullName);
            return dirInfo.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
        }
    }
}
