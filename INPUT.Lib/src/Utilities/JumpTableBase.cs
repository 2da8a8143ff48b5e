/*
 * Dispatches calls by key. Derived classes register one delegate per key with Set, and Process
 * looks it up, lets GetParameters shape the argument list and invokes it late-bound. Result
 * separates a missing handler from a handler that returned null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace INPUT.Lib.Utilities
{
  [DebuggerStepThrough]
  public abstract class JumpTableBase
  {
    private readonly IDictionary<object, Delegate> _Handlers =
      new Dictionary<object, Delegate>();

    protected void Set(object key, Delegate @delegate)
    {
      // A second Set with an equal key replaces the earlier handler.
      _Handlers[key] = @delegate;
    }

    protected Result Process(object key, params object[] parameters)
    {
      if (_Handlers.TryGetValue(key, out var dg))
      {
        // DynamicInvoke wraps an exception thrown by the handler in a TargetInvocationException.
        return Result.FromValue(dg.DynamicInvoke(GetParameters(dg.Method, parameters)));
      }
      return Result.NotHandled;
    }

    protected virtual object[] GetParameters(MethodInfo handlerMethod, object[] parameters)
    {
      // by default, just pass the given params to the handler method
      return parameters;
    }

    protected bool HasHandler(object key)
    {
      return _Handlers.ContainsKey(key);
    }

    protected static IEnumerable<Type> GetHandlerTypes(Type type)
    {
      do
      {
        yield return type;
        var interfaces = type.GetInterfaces();
        var baseInterfaces = type.BaseType?.GetInterfaces();
        // GetInterfaces also lists inherited interfaces, so those of the base type are removed.
        // For B : A, IFoo where A implements IBar, the order is B, IFoo, A, IBar, object.
        foreach (var @interface in interfaces.Except(baseInterfaces ?? Enumerable.Empty<Type>()))
        {
          yield return @interface;
        }
        type = type.BaseType;
      } while (type != null);
    }

    [DebuggerStepThrough]
    protected class Result
    {
      private Result(object value, bool handled)
      {
        Value = value;
        Handled = handled;
      }

      public bool Handled { get; }

      public object Value { get; }

      public static Result NotHandled
      {
        get { return new Result(null, false); }
      }

      public static Result FromValue(object value)
      {
        return new Result(value, true);
      }
    }
  }


}
