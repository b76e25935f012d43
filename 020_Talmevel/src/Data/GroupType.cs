namespace Talmevel.Data
{
    /// <summary>
    /// Defines the possible values of the Type column in the WarehouseGroup table
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Value 4 is never assigned, so new group types should not take 4 without checking the
        /// stored Type column.
        /// </summary>
        ActiveDirectory             = 1,
        SsoGroup                    = 2,
        Internal                    = 3,
        AllUsersGroup               = 5,
        PublicGroup                 = 6,
        IdProviderUsers             = 7,
        UnifiedIdProviderUsers      = 8,
        AllUsers                    = AllUsersGroup,
        Public                      = PublicGroup,
        MembershipEveryone          = 9,
        UserPresentByIdentifier     = 10,
    }
}
