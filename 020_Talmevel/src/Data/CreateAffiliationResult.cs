/*
 * Outcomes of creating an affiliation. Values are implicit, from Unknown 0 through Exception 9, so
 * inserting an entry renumbers every entry after it.
 */
namespace Talmevel.Data
{
    public enum CreateAffiliationResult
    {
        Unknown,
        Success,
        InvalidName,
        InvalidContractId,
        AffiliationNameNotAvailable,
        ContractUsedForDifferentAffiliation,
        InvalidContractState,
        AffiliationCreationFailed,
        BuiltinUserCreationFailed,
        Exception
    }
}
