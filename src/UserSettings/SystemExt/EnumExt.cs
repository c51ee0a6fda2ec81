/*
 * Enum helpers: one lists every value of an enum type, and the other throws ArgumentException when
 * the type argument is not an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SystemExt
{
    public static class EnumExt
    {
        public static IEnumerable<T> GetAllValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static void ValidateThatTypeIsEnum<T>()
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException(string.Format("Тип {0} не является перечислением", typeof(T)));
            }
        }
    }
}
