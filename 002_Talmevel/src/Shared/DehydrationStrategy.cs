/*
 * Three dehydration modes; Disabled is first, so it is the default value zero.
 */
namespace Talmevel.Shared
{
    public enum DehydrationStrategy {
        Disabled,
        DryRun,
        Delete
    }
}
