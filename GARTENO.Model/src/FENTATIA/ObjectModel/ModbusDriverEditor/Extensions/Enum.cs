/*
 * Returns every value that enum type T declares, as Enum.GetValues lists them, cast to T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Extensions
{
    public static class Enum<T> where T : struct, IConvertible
    {
        public static IEnumerable<T> EnumToList()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
