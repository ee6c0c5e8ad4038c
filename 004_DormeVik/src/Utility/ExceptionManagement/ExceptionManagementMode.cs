using System;
using System.Runtime.CompilerServices;
using DormeVik.Connectors.Hosted.Models;

namespace DormeVik.Utility.ExceptionManagement;

/// <summary>
/// Defines various options for configuring whether exception management
/// is on or off.
/// </summary>
public enum ExceptionManagementMode
{
    /// <summary>
    /// Exception management is on.
    /// </summary>
    On = 1,

    /// <summary>
    /// Exception management is off.
    /// </summary>
    Off = 0
}
