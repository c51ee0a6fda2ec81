/*
 * Keeps one instance per static type T in a shared map. Registering the same type again replaces
 * the earlier instance.
 */
using System;
using System.Collections.Generic;

namespace Core.Web.Helpers
{
    public static class InjectionHelper
    {
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static void RegisterInstance<T>(T instance)
        {
            Instances[typeof(T)] = instance;
        }
    }
}
