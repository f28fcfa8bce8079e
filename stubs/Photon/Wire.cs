// Stand-in for Photon's serialization: turns values into the System-only forms the cloud carries.
using System;
using DictionaryEntry = System.Collections.DictionaryEntry;
using IDictionary = System.Collections.IDictionary;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// Converts values to the cloud's wire form and back, as Photon's protocol gives them: enums
    /// travel as their number, Vector3 and Quaternion as custom types that come back as
    /// themselves, tables and arrays as fresh copies.
    /// </summary>
    internal static class Wire
    {
        private const byte Vector3Code = (byte)'V';
        private const byte QuaternionCode = (byte)'Q';

        /// <summary>
        /// Unlike Photon, which writes values into a byte stream, this stub returns a copied object
        /// graph: primitives and strings as they are, an enum as its underlying number, Vector3 and
        /// Quaternion as a tagged float array, tables and object arrays copied element by element,
        /// and anything else throws.
        /// </summary>
        public static object To(object value)
        {
            switch (value)
            {
                case null:
                case string _:
                    return value;
                case Enum enumValue:
                    return Convert.ChangeType(enumValue, Enum.GetUnderlyingType(enumValue.GetType()));
                case Vector3 v:
                    return Tuple.Create(Vector3Code, (object)new[] { v.x, v.y, v.z });
                case Quaternion q:
                    return Tuple.Create(QuaternionCode, (object)new[] { q.x, q.y, q.z, q.w });
                case IDictionary table:
                    var copy = new Dictionary<object, object>();
                    foreach (DictionaryEntry entry in table)
                    {
                        copy[To(entry.Key)] = To(entry.Value);
                    }
                    return copy;
                case Array array:
                    Type elementType = array.GetType().GetElementType();
                    if (elementType.IsPrimitive || elementType == typeof(string))
                    {
                        return array.Clone();
                    }
                    var items = new object[array.Length];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = To(array.GetValue(i));
                    }
                    return items;
            }
            if (value.GetType().IsPrimitive)
            {
                return value;
            }
            throw new InvalidOperationException("cannot serialize(): " + value.GetType());
        }

        public static object From(object value)
        {
            switch (value)
            {
                case Tuple<byte, object> custom:
                    var f = (float[])custom.Item2;
                    return custom.Item1 == Vector3Code ? new Vector3(f[0], f[1], f[2]) : (object)new Quaternion(f[0], f[1], f[2], f[3]);
                case Dictionary<object, object> table:
                    return FromTable(table);
                case object[] items:
                    return Array.ConvertAll(items, From);
                case Array array:
                    return array.Clone();
            }
            return value;
        }

        public static Dictionary<object, object> ToTable(Hashtable table)
        {
            return (Dictionary<object, object>)To(table);
        }

        public static Hashtable FromTable(Dictionary<object, object> table)
        {
            var copy = new Hashtable();
            foreach (KeyValuePair<object, object> pair in table)
            {
                copy[From(pair.Key)] = From(pair.Value);
            }
            return copy;
        }
    }
}
