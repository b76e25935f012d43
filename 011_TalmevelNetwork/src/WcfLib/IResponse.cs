namespace Talmevel.Network.WcfLib
{
    /// <summary>
    /// The kind of answer a receiver gave (the newer sender generation's counterpart of StreamPostResponseType).
    /// </summary>
    public enum ResponseType
    {
    }

    /// <summary>
    /// An answer a receiver gave a sender.
    /// </summary>
    public interface IResponse
    {
    }
}
