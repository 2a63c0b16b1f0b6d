using System;
using System.Threading.Tasks;

public static class AsyncHelpers
{
    // Converts an action into a task, and returns bottom normally (does not throw)
    public static Task RunActionAsTask(Action action)
    {
        // The action is wrapped as a function returning a dummy value so it can reuse RunAsTask
        // and its exception capture.
        return RunAsTask(() =>
        {
            action();
            return true;
        });
    }

    // Converts a function into a task, and returns bottom normally (does not throw)
    public static Task<T> RunAsTask<T>(Func<T> function)
    {
        // Runs synchronously on the calling thread; the returned task is already completed, either
        // with the value or faulted.
        try
        {
            return Task.FromResult(function());
        }
        catch (Exception ex)
        {
            return Task.FromException<T>(ex);
        }
    }

    // Blocks until result is ready, then runs function onResult if result is available
    // or function onError if exception was thrown. Function will always complete.
    public static TOutput MatchResult<TInput, TOutput>(this Task<TInput> task, Func<TInput, TOutput> onResult, Func<Exception, TOutput> onError)
    {
        try
        {
            // Result blocks until the task finishes; a fault surfaces here wrapped in an
            // AggregateException, so onError receives the wrapper.
            var result = task.Result;
            return onResult(result);
        }
        catch (Exception ex)
        {
            return onError(ex);
        }
    }

    // Blocks until result is ready, then runs action onResult if result is available
    // or action onError if exception was thrown. Task will always complete.
    public static void SubscribeResult<T>(this Task<T> task, Action<T> onResult, Action<Exception> onError)
    {
        // Both branches return true only to satisfy MatchResult's output type; the value is
        // discarded.
        task.MatchResult(result =>
        {
            onResult(result);
            return true;
        }, ex =>
        {
            onError(ex);
            return true;
        });
    }

    // Blocks until task is finished, then runs function onCompleted if task completed successfully,
    // or function onError if task completed with exception. Function will always complete.
    public static TOutput MatchCompletion<TOutput>(this Task task, Func<TOutput> onCompleted, Func<Exception, TOutput> onError)
    {
        try
        {
            // Wait blocks the caller, and a fault is rethrown as an AggregateException that
            // onError receives.
            task.Wait();
            return onCompleted();
        }
        catch (Exception ex)
        {
            return onError(ex);
        }
    }

    // Blocks until task is finished, then runs action onCompleted if task completed successfully,
    // or action onError if task completed with exception. Task will always complete.
    public static void SubscribeCompletion(this Task task, Action onCompleted, Action<Exception> onError)
    {
        task.MatchCompletion(() =>
        {
            onCompleted();
            return true;
        }, ex =>
        {
            onError(ex);
            return true;
        });
    }
}
