namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A user's quota (IUserRepository.GetQuotaDetail / GetQuotaSnapshot).
    /// </summary>
    public class QuotaDetail
    {
    }
}
