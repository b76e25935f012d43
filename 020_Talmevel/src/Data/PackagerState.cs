namespace Talmevel.Data
{
    /// <summary>
    /// Defines the possible states for the rows in the PackagerState table 
    /// NOTE: MUST STAY IN SYNC WITH THE PackagerDefinitions.h FILE IN THE PACKAGING SERVER AND THE PackagerState.cpp FILE IN THE COMMON FOLDER
    /// </summary>
    public enum PackagerState
    {
        /// <summary>
        /// Numbers must match the packaging server definitions exactly; changing one here alone
        /// misreads stored rows.
        /// </summary>
        WaitingForData = 0,
        Packaging = 1,
        PackagingFailure = 2,
        Complete = 3,
        PermanentFailure = 4,
    }
}
