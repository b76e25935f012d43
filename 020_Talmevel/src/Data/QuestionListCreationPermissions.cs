/*
 * Question-list creation permission levels with display labels: Creators is 0, admins and
 * videographers 1, admins 2, and Nobody 3.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum QuestionListCreationPermissions
    {
        [EnumDescription("Creators")]
        Creators = 0,

        [EnumDescription("Admins & Videographers")]
        AdminsAndVideographers = 1,

        [EnumDescription("Admins")]
        Admins = 2,

        [EnumDescription("Nobody")]
        Nobody = 3,
    }
}
