namespace Talmevel.Shared.Locations
{
    public static partial class FileLocations
    {
        /// <summary>
        /// Stream tags that appear in file names, "{stream id}.{tag}...".
        /// </summary>
        public static class Tag
        {
            public const string PrimaryEditStreamTag = "EDIT";
            public const string DvStreamTag = "DV";
            public const string AudioStreamTag = "AUDIO";
        }
    }
}
