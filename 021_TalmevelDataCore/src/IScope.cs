/*
 * Pairs a value with Dispose, so callers can release it with using.
 */
using System;

namespace Talmevel.Data.Core
{
    public interface IScope<TType> : IDisposable
    {
        TType Value { get; }
    }
}
