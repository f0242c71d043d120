/*
 * Reads a Java wrapper's Instance property by reflection, returning null when it is missing or not
 * a T.
 */
using System;
using System.Reflection;

namespace TorlaLia.CustomObjects
{
    public static class ObjectTypeHelper
    {
        public static T Cast<T>(this Java.Lang.Object obj) where T : class
        {  
            var propInfo = obj.GetType().GetProperty("Instance");          
            return propInfo == null ? null : propInfo.GetValue(obj, null) as T;
        }
    }
}
