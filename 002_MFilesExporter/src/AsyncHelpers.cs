using System;
using System.Threading.Tasks;

public static class AsyncHelpers
{
    // Converts an action into a task, and returns bottom normally (does not throw)
    public static Task RunActionAsTask(Action c)
    {
        // The action is wrapped as a function returning a dummy value so it can reuse RunAsTask
        // and its exception capture.
        return RunAsTask(() =>
        {
            c();
            return true;
        });
    }

    // Converts a function into a task, and returns bottom normally (does not throw)
    public static Task<T> RunAsTask<T>(Func<T> c)
    {
        // Runs synchronously on the calling thread; the returned task is already completed, either
        // with the value or faulted.
        try
        {
            return Task.FromResult(c());
        }
        catch (Exception ex)
        {
            return Task.FromException<T>(ex);
        }
    }

    // Blocks until result is ready, then runs function d if result is available
    // or function e if exception was thrown. Function will always complete.
    public static TOutput MatchResult<TInput, TOutput>(this Task<TInput> c, Func<TInput, TOutput> d, Func<Exception, TOutput> e)
    {
        try
        {
            // Result blocks until the task finishes; a fault surfaces here wrapped in an
            // AggregateException, so e receives the wrapper.
            var result = c.Result;
            return d(result);
        }
        catch (Exception ex)
        {
            return e(ex);
        }
    }

    // Blocks until result is ready, then runs action d if result is available
    // or action e if exception was thrown. Task will always complete.
    public static void SubscribeResult<T>(this Task<T> c, Action<T> d, Action<Exception> e)
    {
        // Both branches return true only to satisfy MatchResult's output type; the value is
        // discarded.
        var task = c.MatchResult(result =>
        {
            d(result);
            return true;
        }, ex =>
        {
            e(ex);
            return true;
        });
    }

    // Blocks until task is finished, then runs function d if task completed successfully,
    // or function e if task completed with exception. Function will always complete.
    public static TOutput MatchCompletion<TOutput>(this Task c, Func<TOutput> d, Func<Exception, TOutput> e)
    {
        try
        {
            // Wait blocks the caller, and a fault is rethrown as an AggregateException that e
            // receives.
            c.Wait();
            return d();
        }
        catch (Exception ex)
        {
            return e(ex);
        }
    }

    // Blocks until task is finished, then runs action d if task completed successfully,
    // or action e if task completed with exception. Task will always complete.
    public static void SubscribeCompletion(this Task c, Action d, Action<Exception> e)
    {
        var task = c.MatchCompletion(() =>
        {
            d();
            return true;
        }, ex =>
        {
            e(ex);
            return true;
        });
    }
}
