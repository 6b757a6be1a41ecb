using System;
using System.Reflection;
using System.Collections.Generic;

namespace Zalverix.Scripting.Runtime
{
    public static class InvokeHelper
    {
        /// <summary>
        /// invoke a method and return the arguments followed by the method result
        /// </summary>
        public static object[] InvokeMember(Type type, object target, string methodName, int bindingFlags, object[] arguments)
        {
            // InvokeMember can write ref and out values back into the arguments array, so the copy
            // taken afterwards holds the updated values.
            var info = type.InvokeMember(methodName, (BindingFlags)bindingFlags, null, target, arguments);
            var result = new List<object>();
            foreach (var para in arguments)
            {
                result.Add(para);
            }
            // The method result is always the last element. For example, two arguments give a
            // three-element array with the result at index 2.
            result.Add(info);
            return result.ToArray();
        }
    }
}
