/*
 * Builds a data source from its XML element, optionally writing debug output.
 */
using System.Xml;


namespace DormeVik.Roster.Import;

public interface IDataSourceFactory
{
    IDataSource Create(XmlElement dataSourceXmlElement, bool writeDebugToConsole);
}
