namespace Talmevel.Data
{
    /// <summary>
    /// Delete is 0, so an unset action means permanent deletion, not a milder action.
    /// </summary>
    public enum RetentionPolicyRuleActionType
    {
        /// <summary>
        /// Permanently deletes target content
        /// </summary>
        Delete = 0,

        /// <summary>
        /// Hides target content
        /// </summary>
        Hide = 1,

        /// <summary>
        /// Erases target content (removes content but keeps metadata)
        /// </summary>
        Erasure = 2,

        /// <summary>
        /// Archives the target content
        /// </summary>
        Archive = 3
    }
}
