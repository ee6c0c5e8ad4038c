/*
 * Checks one data-source row against its XML object mapping.
 */
using System.Xml;

namespace DormeVik.Roster.Import
{
    public interface IRosterVerifier
    {
        void CheckRow(IDataSource source, XmlElement objMap);
    }
}
