/*
 * Holds either a value with Success true or, from Failed(), no value with Success false and Value
 * left at default(T).
 */
using System;
using System.Collections.Generic;

namespace INPUT.Lib.Models;

class Result<T>
{
    public T Value { get; }

    /// <summary>
    /// Gets a value indicating whether <see cref="Value"/> is available.
    /// </summary>
    public bool Success { get; }

    public Result(T value)
    {
        Value = value;
        Success = true;
    }

    /// <summary>
    /// Is private, so a failed result can only come from Failed().
    /// </summary>
    private Result()
    {

    }

    public static Result<T> Failed()
    {
        return new Result<T>();
    }

    protected bool Equals(Result<T> other)
    {
        // Also compares Success, so a failed result and a successful one holding default(T) are
        // unequal.
        return EqualityComparer<T>.Default.Equals(Value, other.Value) && Success == other.Success;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((Result<T>)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The default comparer hashes a null Value as 0, and Success is mixed in so failed and
            // default-valued successes usually hash apart.
            return (EqualityComparer<T>.Default.GetHashCode(Value) * 397) ^ Success.GetHashCode();
        }
    }
}
