/*
 * Appender settings for log files in a folder, adding the folder, a name prefix and suffix, and
 * limits on file count and size.
 */
namespace Talmevel.Media.Logging
{
    public class FolderConfig : AppenderConfig
    {
        public string LogFolder;
        public string FileNamePrefix = "log.";
        public string FileNameSuffix = ".txt";
        public int MaxLogFiles = 25;
        /// <summary>
        /// 1024 * 1024 = 1,048,576 bytes.
        /// </summary>
        public long MaxLogFileSize = 1024 * 1024;

        public static new FolderConfig Default()
        {
            return new FolderConfig()
            {
                Level = LogLevel.Info,
                LevelGstreamer = LogLevel.Warning,
                CategoryLevelsGstreamer = GstreamerLogspamWarningFilter(),
            };
        }
    }
}
