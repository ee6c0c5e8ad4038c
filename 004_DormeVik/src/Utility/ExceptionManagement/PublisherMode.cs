namespace DormeVik.Utility.ExceptionManagement;

/// <summary>
/// Defines various options for configuring whether the logging of an
/// exception is on or off.
/// </summary>
public enum PublisherMode
{
    /// <summary>
    /// The logging of an exception is ON.
    /// </summary>
    On = 1,

    /// <summary>
    /// The logging of an exception is OFF.
    /// </summary>
    Off = 0
}
