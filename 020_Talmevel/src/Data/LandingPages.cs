/*
 * Landing page choices, each with its display label; Home is 0, so a default-initialized value
 * means Home.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum LandingPages
    {
        [EnumDescription("Home")]
        Home = 0,

        [EnumDescription("Everything")]
        Everything = 1,

        [EnumDescription("Shared with Me")]
        SharedWithMe = 2,

        [EnumDescription("My Folder")]
        MyFolder = 3,
    }
}
