using System;
using System.Net.NetworkInformation;
using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Utility.ExceptionManagement;

/// <summary>
/// Enumerates possible values defining what format a publisher expects the
/// exception details in.
/// </summary>
public enum PublisherFormat
{
    /// <summary>
    /// Indicates that the publisher favours the exception.
    /// </summary>
    Exception,

    /// <summary>
    /// Indicates that the publisher favours the exception as an Xml document.
    /// </summary>
    Xml
}
