/*
 * Hands out an instance of the reference type TType on demand.
 */
namespace Talmevel.Data.Core
{
    public interface IProvider<TType> where TType: class
    {
        TType GetInstance();
    }
}
