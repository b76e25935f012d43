namespace Talmevel.Data
{
    /// <summary>
    /// LastViewedDate is 0, so an unset metric measures from last view. ContentSource is not a date
    /// but a classification.
    /// </summary>
    public enum RetentionPolicyRuleMetricType
    {
        /// <summary>
        /// Uses the last viewed date as the metric in creating rules
        /// </summary>
        LastViewedDate = 0,

        /// <summary>
        /// Uses the creation date as the metric in creating rules
        /// </summary>
        CreationDate = 1,

        /// <summary>
        /// Uses the modified date as the metric in creating rules
        /// </summary>
        ModifiedDate = 2,

        /// <summary>
        /// Uses the hidden date as the metric in creating rules
        /// </summary>
        HiddenDate = 3,

        /// <summary>
        /// Uses the content source as the metric in creating rules
        /// </summary>
        ContentSource = 4
    }
}
