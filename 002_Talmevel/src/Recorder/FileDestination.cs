namespace Talmevel.Recorder
{
    /// <summary>
    /// Where an uploaded file is sent; members take the default values 0 and 1.
    /// </summary>
    public enum FileDestination
    {
        WebServer,
        DataServer,
        Video       // a stream's media file
    }
}
