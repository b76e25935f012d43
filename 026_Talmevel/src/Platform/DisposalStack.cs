using System;
using System.Collections.Generic;

namespace Talmevel.Platform
{
    /// <summary>
    /// Holds what a block creates and disposes it all, last added first, when the block ends (ProcessRunner.Run).
    /// </summary>
    public class DisposalStack : IDisposable
    {
        private readonly Stack<IDisposable> items = new Stack<IDisposable>();

        public T Add<T>(T item) where T : IDisposable
        {
            items.Push(item);
            return item;
        }

        public void Dispose()
        {
            while (items.Count > 0)
            {
                items.Pop()?.Dispose();
            }
        }
    }
}
