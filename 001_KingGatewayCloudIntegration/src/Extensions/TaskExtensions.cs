/*
 * Adds time limits to awaited tasks. Each overload races the task against Task.Delay and either
 * returns the task's own outcome or throws TaskTimedOutException. The int overloads convert
 * seconds to a TimeSpan and forward.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace King.Gateway.CloudIntegration.Extensions
{
    public static class TaskExtensions
    {
        public static async Task WithTimeout(this Task runningTask, int timeoutInSeconds)
        {
            await WithTimeout(runningTask, TimeSpan.FromSeconds(timeoutInSeconds));
        }

        public static async Task WithTimeout(this Task runningTask, TimeSpan timeout)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                // WhenAny never faults, so an exception from runningTask only surfaces through the
                // await on it below.
                var completedTask = await Task.WhenAny(runningTask, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
                if (completedTask == runningTask)
                {
                    // Cancelling the token stops the pending delay timer once the real task has
                    // won the race.
                    timeoutCancellationTokenSource.Cancel();
                    // Awaiting rethrows the task's own exception or cancellation unchanged.
                    await runningTask;
                }
                else
                {
                    // Only the wait is abandoned. runningTask is not cancelled and may still
                    // complete or fault later.
                    throw new TaskTimedOutException($"Timeout hit {timeout}");
                }
            }
        }

        public static async Task<T> WithTimeout<T>(this Task<T> runningTask, int timeoutInSeconds)
        {
            return await WithTimeout<T>(runningTask, TimeSpan.FromSeconds(timeoutInSeconds));
        }

        public static async Task<T> WithTimeout<T>(this Task<T> runningTask, TimeSpan timeout)
        {
            using (var timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                var completedTask = await Task.WhenAny(runningTask, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
                if (completedTask == runningTask)
                {
                    timeoutCancellationTokenSource.Cancel();
                    return await runningTask;
                }
                else
                {
                    throw new TaskTimedOutException($"Timeout hit {timeout}");
                }
            }
        }
    }
}
