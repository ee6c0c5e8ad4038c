using System.Collections.Specialized;
using System.Xml;
using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Utility.ExceptionManagement;

/// <summary>
/// Defines a method an exception xml publisher must implement.
/// Custom Exception XML Publishers must use this interface.
/// </summary>
public interface IExceptionXmlPublisher
{
    /// <summary>
    /// Receives the exception already serialized to XML, for publishers whose format is Xml.
    /// </summary>
    void Publish(XmlDocument exceptionInfo, NameValueCollection configSettings);
}
