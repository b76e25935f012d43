/*
 * Declares a static class that has no members.
 */
using Talmevel.Shared.ObjectModel.V1;

namespace Talmevel.Shared.ObjectModel
{
    public static class VersionControl
    {
    }
}
