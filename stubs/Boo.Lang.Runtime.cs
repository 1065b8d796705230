// Stand-in for UnityScript's runtime (Boo.Lang.Runtime), not the real one: the two services that
// ControlScript, compiled from UnityScript, calls on its untyped vehicle index.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
            {
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            }
            return Equals(lhs, rhs);
        }

        public static int UnboxInt32(object value) => Convert.ToInt32(value);
    }
}
