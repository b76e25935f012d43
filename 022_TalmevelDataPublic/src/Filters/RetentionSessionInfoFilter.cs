/*
 * Carries a next-cleanup limit flag and an optional confirmation flag for retention session info.
 */
namespace Talmevel.Data.Public.Filters
{
    public class RetentionSessionInfoFilter
    {
        public bool limitToNextCleanup { get; set; }
        public bool? requiresConfirmation { get; set; }

        
    }
}
