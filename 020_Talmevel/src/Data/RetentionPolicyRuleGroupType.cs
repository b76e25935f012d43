namespace Talmevel.Data
{
    /// <summary>
    /// Normal is 0; the nonzero values each mark a built-in default group with a fixed behavior, so
    /// keep these numbers stable.
    /// </summary>
    public enum RetentionPolicyRuleGroupType
    {
        /// <summary>
        /// Normal rule group
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Default rule group, which retains indefinitely
        /// </summary>
        DefaultRetainIndefinitely = 1,

        /// <summary>
        /// Default rule group, which deletes on creation
        /// </summary>
        DefaultDeleteOnCreation = 2,

        /// <summary>
        /// Default rule group, which deletes on last viewed
        /// </summary>
        DefaultDeleteOnLastViewed = 3,

        /// <summary>
        /// Default rule group, which archives on last viewed
        /// </summary>
        DefaultArchiveOnLastViewed = 4,
        NonAdminCreated = 5
    }
}
