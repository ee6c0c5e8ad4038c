/*
 * Builds one prepared importer for each configuration file. The configuration lists the files, the
 * resolver turns each file into a connector name, and the registry returns the importer for that
 * name. Each importer then receives its file's full path through Prepare.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DormeVik.Management;


namespace DormeVik.Roster.Import
{
    public class DataImporterFactory
    {
        private readonly DormeVik.Connectors.IDataImporterRegistry _registry;
        private readonly IDataImporterConfiguration _config;
        private readonly IConnectorNameResolver _resolver;
        
        public DataImporterFactory(IDataImporterConfiguration config, IConnectorNameResolver resolver, DormeVik.Connectors.IDataImporterRegistry registry)
        {
            _config = config;
            _resolver = resolver;
            _registry = registry;
        }//end constructor

        public IEnumerable<IDataImporter> CreateImportersForConfig()
        {
            // ToList runs the whole pipeline inside this call, so every Prepare happens here
            // rather than when the caller enumerates the result. An exception from any file stops
            // the whole list from being returned.
            return _config.GetConfigurationFiles()
                .Select(configFile =>
                {
                    var connectorName = _resolver.GetConnectorConfiguredName(configFile);
                    var importer = _registry.Get(connectorName);
                    importer.Prepare(configFile.FullName);
                    return importer;
                })
                .ToList();
        }//end method
    }//end class
}//end namespace
