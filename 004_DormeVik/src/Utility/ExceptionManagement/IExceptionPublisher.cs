using System.Collections.Specialized;
using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Utility.ExceptionManagement;

/// <summary>
/// Defines a method an exception publisher must implement.
/// Custom Exception Publishers must use this interface.
/// </summary>
public interface IExceptionPublisher
{
    /// <summary>
    /// additionalInfo adds context to the exception; configSettings come from the publisher's own
    /// configuration entry.
    /// </summary>
    void Publish(System.Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings);
}
