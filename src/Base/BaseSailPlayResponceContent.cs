namespace Clients.SailPlay.Base;

/// <summary>
/// Base class of the content of SailPlay responses.
/// </summary>
public class BaseSailPlayResponceContent
{
}
