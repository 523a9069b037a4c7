namespace Clients.SailPlay.Enums;

/// <summary>
/// Why SailPlay was found unavailable.
/// </summary>
public enum SailPlayFailureReason
{
    Configuration,
    Timeout,
    Dns,
    Connection
}
