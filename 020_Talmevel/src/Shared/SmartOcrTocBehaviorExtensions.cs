namespace Talmevel.Shared
{
    /// <summary>
    /// Extension method class.
    /// </summary>
    public static class SmartOcrTocBehaviorExtensions
    {
        /// <summary>
        /// Determines if the toc behavior indicates generation
        /// </summary>
        /// <param name="smartOcrTocBehavior">The behavior</param>
        public static bool ShouldGenerate(this SmartOcrTocBehavior smartOcrTocBehavior)
        {
            // Every value except Disabled counts as generation, so any new enum member added later
            // will generate by default.
            return smartOcrTocBehavior != SmartOcrTocBehavior.Disabled;
        }

        /// <summary>
        /// Determines if the toc behavior indicates auto import
        /// </summary>
        /// <param name="smartOcrTocBehavior">The behavior</param>
        public static bool ShouldAutomaticallyImport(this SmartOcrTocBehavior smartOcrTocBehavior)
        {
            // Only Automatic imports; any other value that generates still leaves the import to a
            // separate step.
            return smartOcrTocBehavior == SmartOcrTocBehavior.Automatic;
        }
    }
}
