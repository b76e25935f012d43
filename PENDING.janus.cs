// PENDING: placeholder for SafeTimerV2, which branch s3 brings in with the other 002 timers. Only the member 040
// calls. Remove this file (and its line in Talmevel.csproj) when the real one lands.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Talmevel.Common.SafeTimer
{
    public class SafeTimerV2
    {
        public SafeTimerV2(Action action, TimeSpan period, TimeSpan? initialWait, CancellationToken cancellationToken)
        {
            Task.Run(async () =>
            {
                await Task.Delay(initialWait ?? TimeSpan.Zero, cancellationToken).ConfigureAwait(false);
                while (!cancellationToken.IsCancellationRequested)
                {
                    try { action(); } catch (Exception) { }
                    await Task.Delay(period, cancellationToken).ConfigureAwait(false);
                }
            }, cancellationToken);
        }
    }
}
