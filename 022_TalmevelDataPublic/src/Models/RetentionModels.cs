namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Retention state of a session (IRetentionRepository.Read with a RetentionSessionInfoFilter).
    /// </summary>
    public class RetentionSessionInfo
    {
    }

    /// <summary>
    /// A retention action taken in the past (IRetentionRepository.Read with a RetentionActionHistoryFilter).
    /// </summary>
    public class RetentionActionHistory
    {
    }

    /// <summary>
    /// A site's retention configuration (IRetentionRepository.GetConfiguration / UpdateConfiguration).
    /// </summary>
    public class RetentionConfiguration
    {
    }
}
