// Stands in for the Boo runtime that UnityScript code calls, written from the game's calls: Boo.Lang.ICallable
// (callbacks), and Boo.Lang.Runtime.RuntimeServices (op_Addition, EqualityOperator, UnboxSingle, Coerce, ToBool).
using System;

namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }

        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }

        // A destroyed UnityEngine.Object equals null, as with Unity's ==.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            bool lhsNull = IsNull(lhs), rhsNull = IsNull(rhs);
            return lhsNull || rhsNull ? lhsNull && rhsNull : lhs.Equals(rhs);
        }

        static bool IsNull(object o) { return o is UnityEngine.Object u ? u == null : o == null; }

        public static float UnboxSingle(object value) { return Convert.ToSingle(value); }

        public static object Coerce(object value, Type toType)
        {
            return value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
        }

        public static bool ToBool(object value)
        {
            if (value is bool b) return b;
            if (value is IConvertible c && !(value is string)) return c.ToDouble(null) != 0;
            return value != null;
        }
    }
}
