/*
 * Hands out TType wrapped in an IScope that the caller disposes.
 */
namespace Talmevel.Data.Core
{
    public interface IScopedProvider<TType> where TType : class
    {
        IScope<TType> GetInstance();
    }
}
