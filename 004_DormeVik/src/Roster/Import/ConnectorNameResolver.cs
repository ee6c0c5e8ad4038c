using System.IO;

namespace DormeVik.Roster.Import
{
    public class ConnectorNameResolver : IConnectorNameResolver
    {
        /// <summary>
        /// Resolve the configuration file name to a name that
        /// will match the type returned by CreateInstance for the
        /// current connector
        /// </summary>
        /// <param name="configFile">The file info of the config object</param>
        /// <returns>The name to look up in the resolver</returns>
        public string GetConnectorConfiguredName(FileInfo configFile)
        {
            // Strips the extension and the "DormeVik.Connectors." prefix. For example,
            // "DormeVik.Connectors.Foo.xml" becomes "Foo". Replace removes the extension text
            // wherever it occurs in the name, not only at the end.
            if (configFile.Name.StartsWith("DormeVik.Connectors"))
            {
                var fileName = configFile.Name.Replace(configFile.Extension, "");
                var resolved = fileName.Replace("DormeVik.Connectors.", "");
                return resolved;
            }

            // Any other file is looked up by its full path, so the registry has to hold entries
            // under that name.
            return configFile.FullName;
        }//end method
    }//end class
}//end namespace
