using System;
using System.Threading;

namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// Holds an object's monitor until disposed; a lock that cannot be had within the timeout
    /// throws instead of waiting for ever.
    /// </summary>
    public sealed class TimedLock : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private readonly object target;

        private TimedLock(object target)
        {
            this.target = target;
        }

        public static TimedLock Lock(object o)
        {
            if (!Monitor.TryEnter(o, Timeout))
                throw new TimeoutException("The lock could not be had within " + Timeout + ".");
            return new TimedLock(o);
        }

        public void Dispose()
        {
            Monitor.Exit(target);
        }
    }
}
