/*
 * Interface that exposes an importer's mapping schema as an XmlDocument.
 */
using System.Xml;

namespace DormeVik.Roster.Import
{
    public interface ISchemaHolder
    {
        XmlDocument GetSchemaXmlDocument();
    }
}
