/*
 * Carries subject name and thumbprint strings for signing certificate queries.
 */
namespace Talmevel.Data.Public.Filters
{
    public class SigningCertificateFilter
    {
        public string SubjectName { get; set; }
        public string Thumbprint { get; set; }
    }
}
