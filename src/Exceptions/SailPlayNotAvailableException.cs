using System;

namespace Clients.SailPlay.Exceptions;

/// <summary>
/// Raised when SailPlay is unavailable due to configuration, timeout, DNS, or connection failure.
/// </summary>
public class SailPlayNotAvailableException : Exception
{
    public SailPlayNotAvailableException()
    {
    }

    public SailPlayNotAvailableException(string message) : base(message)
    {
    }

    public SailPlayNotAvailableException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
