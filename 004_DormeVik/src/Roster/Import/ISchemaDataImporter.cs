/*
 * Importer variant that can be prepared from an in-memory XML document.
 */
using System.Xml;

namespace DormeVik.Roster.Import
{
    public interface ISchemaDataImporter : IDataImporter
    {
        bool Prepare(XmlDocument config);
    }
}
