/*
 * Evaluates delegates defensively, turning some exceptions, or any exception, into a null check, a
 * false result or a default value.
 */
using System;

static class Expression
{
    /// <summary>
    /// A null delegate, a null result, or a NullReferenceException or ArgumentNullException raised
    /// while evaluating counts as null; other exceptions propagate.
    /// </summary>
    public static bool IsNull(Func<object> expression)
    {
        try
        {
            if (expression == null) return true;
            if (expression() == null) return true;
        }
        catch (NullReferenceException)
        {
            return true;
        }
        catch (ArgumentNullException)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false on a null result or on any exception, including a failed cast; obj is then
    /// left at default.
    /// </summary>
    public static bool TryEval<T>(Func<object> expression, out T obj)
    {
        obj = default(T);
        try
        {
            if (expression == null) return false;
            obj = (T)expression();
            if (obj == null) return false;
        }
        catch
        {
            return false;
        }
        return true;
    }

    public static T Eval<T>(Func<object> expression)
    {
        T res = default(T);
        try
        {
            res = (T)expression();
        }
        catch
        {
            return default(T);
        }
        return res;
    }
}
