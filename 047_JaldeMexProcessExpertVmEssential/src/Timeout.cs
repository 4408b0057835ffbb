/*
 * Runs a delegate on a new thread and waits at most the given time for it. If time runs out, the
 * thread is aborted. The result is false both when time runs out and when the delegate throws, so
 * a caller cannot tell which of these happened.
 */
using System;
using System.Threading;

namespace JaldeMex.ProcessExpert.VmEssentials
{
    public static class Timeout
    {
        public static bool TryExecute(Action func, int timeout)
        {
            bool failed = false;
            Thread thread = new Thread(() => { try { func(); } catch (Exception) { failed = true; } });
            thread.Start();
            // Join returns false when the timeout passes first. The thread is then aborted, so no
            // work keeps running after this returns.
            bool joinResult = thread.Join(timeout);
            if (!joinResult)
            {
                thread.Abort();
            }

            return joinResult && !failed;
        }

        /// <returns>Returns default(T) if no result can be returned within specified timeout. </returns>
        public static T Execute<T>(Func<T> func, int timeout)
        {
            // Ignores the success flag, so on timeout or exception the caller gets default(T), and
            // that looks the same as a real default result.
            T result;
            TryExecute(func, timeout, out result);

            return result;
        }

        public static bool TryExecute<T>(Func<T> func, int timeout, out T result)
        {
            T threadResult = default(T);
            bool failed = false;
            Thread thread = new Thread(() => { try { threadResult = func(); } catch (Exception) { failed = true; } });
            thread.Start();
            bool joinResult = thread.Join(timeout);
            if (!joinResult)
            {
                thread.Abort();
            }

            // If the delegate threw or the wait timed out, threadResult is still default(T) at
            // this point.
            result = threadResult;
            return joinResult && !failed;
        }
    }
}
