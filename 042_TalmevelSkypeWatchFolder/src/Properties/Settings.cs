namespace Talmevel.SkypeWatchFolder.Properties
{
    partial class Settings
    {
    }
}
