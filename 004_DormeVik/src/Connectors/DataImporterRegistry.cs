/*
 * Builds a map from connector key to importer instance. The constructor creates one instance of
 * each listed importer up front and files it under the name that instance reports through
 * ConfiguredName. Get hands back that same shared instance on every later request for the key. Any
 * key that is not found gets a new general schema-driven importer instead of an error.
 */
using System;
using System.Collections.Generic;
using DormeVik.Roster.Import;

namespace DormeVik.Connectors
{
    public class DataImporterRegistry : IDataImporterRegistry
    {
        /// <summary>
        /// Keys use the default case-sensitive comparer, so "Discovery" and "discovery" are
        /// different keys. The map holds live instances, so state one caller sets on an importer is
        /// seen by the next caller asking for that key.
        /// </summary>
        private readonly Dictionary<string, IDataImporter> _importersByConfiguredName = new Dictionary<string, IDataImporter>();

        public DataImporterRegistry()
        {
            // Dictionary.Add throws ArgumentException on the first repeated ConfiguredName, which
            // aborts this constructor and with it the whole registry.
            Register<GarlatroRosterImporter>(() => new GarlatroRosterImporter());
            Register<CampuswareRosterImporter>(() => new CampuswareRosterImporter());
            Register<Campusware2RosterImporter>(() => new Campusware2RosterImporter());
            Register<CarterPertainRosterImporter>(() => new CarterPertainRosterImporter());
            Register<Chancery2RosterImporter>(() => new Chancery2RosterImporter());
            Register<ChanceryHDFileRosterImporter>(() => new ChanceryHDFileRosterImporter());
            Register<ChanceryHDRosterImporter>(() => new ChanceryHDRosterImporter());
            Register<ChanceryRosterImporter>(() => new ChanceryRosterImporter(null));
            Register<DiscoveryRosterImporter>(() => new DiscoveryRosterImporter());
            Register<EDPRosterImporter>(() => new EDPRosterImporter(null));
            Register<EschoolPlusFileRosterImporter>(() => new EschoolPlusFileRosterImporter(null));
            Register<EschoolPlusRosterImporter>(() => new EschoolPlusRosterImporter(null));
            Register<FloridaRosterImporter>(() => new FloridaRosterImporter());
            Register<FocusFLRosterImporter>(() => new FocusFLRosterImporter());
            Register<ITCCSRosterImporter>(() => new ITCCSRosterImporter());
            Register<PentamationNETASPRosterImporter>(() => new PentamationNETASPRosterImporter(null));
            Register<PentamationNETRosterImporter>(() => new PentamationNETRosterImporter(null));
            Register<PowerSchool8FileRosterImporter>(() => new PowerSchool8FileRosterImporter());
            Register<PowerSchool8RosterImporter>(() => new PowerSchool8RosterImporter());
            Register<PowerSchoolRosterImporter>(() => new PowerSchoolRosterImporter(null));
            Register<PrologicRosterImporter>(() => new PrologicRosterImporter(null));
            Register<Region10RosterImporter>(() => new Region10RosterImporter(null));
            Register<RSCCCRosterImporter>(() => new RSCCCRosterImporter(null));
            Register<SkywardRosterImporter>(() => new SkywardRosterImporter(null));
            Register<TEMSRosterImporter>(() => new TEMSRosterImporter(null));
            Register<WebSmartJR3RosterImporter>(() => new WebSmartJR3RosterImporter(null));
            Register<ZangleRosterImporter>(() => new ZangleRosterImporter());
        }

        public IDataImporter Get(string connectorKey)
        {
            // A null key makes ContainsKey throw ArgumentNullException. Any other unknown key gets
            // a fresh SchemaDataImporter on each call, so that importer is never shared.
            if (!_importersByConfiguredName.ContainsKey(connectorKey))
                return new SchemaDataImporter(null, true, true);

            return _importersByConfiguredName[connectorKey];
        }

        private void Register<T>(Func<T> factory) where T : IDataImporter
        {
            // Each factory runs right here, so every importer's constructor executes while the
            // registry is being built.
            var importer = factory();
            _importersByConfiguredName.Add(importer.ConfiguredName, importer);
        }
    }
}
