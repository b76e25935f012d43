namespace Talmevel.Recorder
{
    /// <summary>
    /// Handler for events carrying a single piece of content
    /// </summary>
    public delegate void ContentEventHandler<T>(object sender, ContentEventArgs<T> e);
}
