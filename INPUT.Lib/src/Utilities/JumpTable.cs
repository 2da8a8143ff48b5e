/*
 * Dispatches calls to handlers stored in JumpTableBase through Set, chosen by item type or by an
 * explicit key. The type-based tables use the item's runtime type, take the first type from
 * GetHandlerTypes for which HasHandler is true, and pass it to the base Process; with no such type
 * they return Result.NotHandled, which the public methods turn into default. KeyedJumpTable looks
 * up its key directly and overrides GetParameters to match arguments to handler parameters.
 */
using System.Diagnostics;
using System.Reflection;

namespace INPUT.Lib.Utilities;

#region JumpTable Implementations

[DebuggerStepThrough]
public class JumpTable : JumpTableBase
{
    public void Set<T>(Action<T> handler)
    {
        Set(typeof(T), handler);
    }

    public async Task ProcessAsync<T>(T item)
    {
        // GetType makes lookup follow the runtime type rather than T; a null item throws
        // NullReferenceException here.
        Result result = Process(item!.GetType(), item);
        // Only a handler returning a Task is awaited; for other handlers the method completes once
        // the handler has run.
        if (result.Handled && result.Value is Task task)
        {
            await task.ConfigureAwait(false);
        }
    }

    private new Result Process(Type key, params object?[] parameters)
    {
        Type? handlerType = GetHandlerTypes(key).FirstOrDefault(HasHandler);
        return handlerType != null ? base.Process(handlerType, parameters) : Result.NotHandled;
    }
}

[DebuggerStepThrough]
internal class TypedJumpTable<T, TResult> : JumpTableBase
{
    public void Set<TInput>(Func<TInput, TResult> handler) where TInput : T
    {
        this.Set(typeof(TInput), handler);
    }

    public TResult? Process(T item)
    {
        Result result = this.Process(item!.GetType(), item);
        return result.Handled ? (TResult?)result.Value : default(TResult?);
    }

    private new Result Process(Type key, params object?[] parameters)
    {
        Type? handlerType = GetHandlerTypes(key).FirstOrDefault(HasHandler);
        return handlerType != null ? base.Process(handlerType, parameters) : Result.NotHandled;
    }
}

[DebuggerStepThrough]
public class TypedJumpTable<T, TArg, TResult> : JumpTableBase
{
    public void Set<TInput>(Func<TInput, TArg, TResult> handler) where TInput : T
    {
        Set(typeof(TInput), handler);
    }

    public TResult? Process(T item, TArg arg)
    {
        var result = Process(item!.GetType(), item, arg);
        return result.Handled ? (TResult?)result.Value : default(TResult?);
    }

    private new Result Process(Type key, params object?[] parameters)
    {
        Type? handlerType = GetHandlerTypes(key).FirstOrDefault(HasHandler);
        return handlerType != null ? base.Process(handlerType, parameters) : Result.NotHandled;
    }
}

[DebuggerStepThrough]
public class KeyedJumpTable<TKey, TResult> : JumpTableBase, System.Collections.IEnumerable
{
    /// <summary>
    /// Lets a table be filled with a collection initializer.
    /// </summary>
    public void Add(TKey key, Delegate handler)
    {
        base.Set(key!, handler);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
        throw new NotSupportedException("A jump table is filled, not enumerated.");

    public void Set<TParam>(TKey key, Func<TParam, TResult> handler)
    {
        base.Set(key!, handler);
    }

    public void Set<TParam1, TParam2>(TKey key, Func<TParam1, TParam2, TResult> handler)
    {
        base.Set(key!, handler);
    }

    public TResult? Process(TKey key, params object?[] parameters)
    {
        var result = base.Process(key!, parameters);
        return result.Handled ? (TResult?)result.Value : default(TResult?);
    }

    /// <summary>
    /// Each handler parameter takes the first remaining argument whose runtime type equals its
    /// declared type exactly, and that argument is removed, so two parameters of one type are
    /// filled in order. For a handler (int, string) and arguments ("a", 5), the int gets 5 and the
    /// string "a". Unmatched parameters get zero for value types or null otherwise; null arguments
    /// and subclass instances never match.
    /// </summary>
    protected override object[] GetParameters(MethodInfo handlerMethod, object?[] parameters)
    {
        List<object?> inputParameters = parameters.ToList();
        List<object?> result = new List<object?>(parameters.Length);
        var methodParameters = handlerMethod.GetParameters();
        for (int i = 0; i < methodParameters.Length; i++)
        {
            var methodParameter = methodParameters[i];
            int valueIndex = inputParameters.FindIndex(x => x?.GetType() == methodParameter.ParameterType);
            if (valueIndex >= 0)
            {
                result.Add(inputParameters[valueIndex]);
                inputParameters.RemoveAt(valueIndex);
            }
            else
            {
                result.Add(methodParameter.ParameterType.IsValueType ? Activator.CreateInstance(methodParameter.ParameterType) : null);
            }
        }
        return result.ToArray()!;
    }
}

#endregion
