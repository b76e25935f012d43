/*
 * Lists six podcast access methods, numbered 0 to 5 in declaration order.
 */
namespace Talmevel.Shared
{
    public enum PodcastInvocationMethod
    {
        Download,
        Stream,
        Embed,
        Syndication,
        StreamInBrowser,
        Social
    }
}
