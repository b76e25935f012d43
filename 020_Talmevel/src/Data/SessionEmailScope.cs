using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    /// <summary>
    /// What set of users on a session should get sent emails
    /// </summary>
    public enum SessionEmailScope
    {
        /// <summary>
        /// Contributors is 0, so by default only contributors get emails.
        /// </summary>
        [EnumDescription("Contributors only")]
        Contributors = 0,

        [EnumDescription("Contributors, or creators if no contributors")]
        ContributorsOrCreators = 1,

        [EnumDescription("Both contributors and creators")]
        ContributorsAndCreators = 2,
    }
}
