namespace Talmevel.Shared
{
    /// <summary>
    /// Method of access (protocol and type) for an ObjectAccessUrl.
    /// </summary>
    public enum StreamAccessMethod
    {
        /// <summary>
        /// HTTPS protocol, VSP binary stream type.
        /// </summary>
        VSP = 0
    }
}
