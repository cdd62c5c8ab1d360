/*
 * Maps a fixed set of value types, from .NET primitives to Unity vectors, colors and rects, to
 * small integer codes 1 through 24 and back. Two parallel dictionaries hold the mapping, and named
 * int fields repeat the same codes. A type's code can be found from the Type itself or from its
 * short name string, and a code is turned back into a type through the Types dictionary. Code 0 is
 * never registered and stands for "unknown": both GetTypeID overloads return it for unmatched
 * input, and GetType(0) returns null. Adding a type means giving it the same code in Types,
 * TypeIDs, a named field and the name chain in GetTypeID(string).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ACCESS.Serialization
{
    public static class GObjectType
    {
        /// <summary>
        /// Fixed Guid built from its braced text form when the class is first initialized; the Guid
        /// string constructor accepts the braces.
        /// </summary>
        public static Guid ListGuid = new Guid("{5af00c2e-048b-3ab3-8ccd-548134771d38}");

        /// <summary>
        /// Code-to-type table read by GetType(int). Keys run 1 to 24 with no gaps. Each entry must
        /// be the exact inverse of the matching TypeIDs entry, or a value written under one code
        /// would be read back as a different type. UIN is the 8-byte identifier struct defined
        /// alongside this class.
        /// </summary>
        public static Dictionary<int, Type> Types = new Dictionary<int, Type>()
        {
            {1, typeof (string)},
            {2, typeof (int)},
            {3, typeof (byte)},
            {4	, typeof (sbyte)},
            {5	, typeof (bool)},
            {6	, typeof (byte[])},
            {7	, typeof (short)},
            {8	, typeof (ushort)},
            {9	, typeof (long)},
            {10	, typeof (ulong)},
            {11	, typeof (float)},
            {12	, typeof (double)},
            {13	, typeof (UIN)},
            {14	, typeof (Guid)},
            {15	, typeof (DateTime)},
            {16	, typeof (uint)},
            {17 	, typeof (Vector2)},
            {18	, typeof (Vector3)},
            {19	, typeof (Quaternion)},
            {20	, typeof (Matrix4x4)},
            {21	, typeof (Vector4)},
            {22	, typeof (Color)},
            {23	, typeof (Color32)},
            {24	, typeof (Rect)}
        };

        /// <summary>
        /// Type-to-code table read by GetTypeID(Type). Lookup is by exact Type, so each type must
        /// appear here as itself. For example, typeof(int) gives 2 and typeof(Color32) gives 23,
        /// matching Types[2] and Types[23].
        /// </summary>
        public static Dictionary<Type, int> TypeIDs = new Dictionary<Type, int>()
        {
            {typeof (string), 1},
            {typeof (int), 2},
            {typeof (byte), 3},
            {typeof (sbyte), 4},
            {typeof (bool), 5},
            {typeof (byte[]), 6},
            {typeof (short), 7},
            {typeof (ushort), 8},
            {typeof (long), 9},
            {typeof (ulong), 10},
            {typeof (float), 11},
            {typeof (double), 12},
            {typeof (UIN), 13},
            {typeof (Guid), 14},
            {typeof (DateTime), 15},
            {typeof (uint), 16},
            {typeof (Vector2), 17},
            {typeof (Vector3), 18},
            {typeof (Quaternion), 19},
            {typeof (Matrix4x4), 20},
            {typeof (Vector4), 21},
            {typeof	(Color), 22},
            {typeof (Color32), 23},
            {typeof (Rect), 24}
        };

        /// <summary>
        /// Named copies of the dictionary codes, for callers that want a field instead of a lookup.
        /// Each value must equal the code used for that type in both Types and TypeIDs.
        /// </summary>
        public static int TypeString = 1;
        public static int TypeInt = 2;
        public static int TypeByte = 3;
        public static int TypeSByte = 4;
        public static int TypeBoolean = 5;
        public static int TypeBytes = 6;
        public static int TypeShort = 7;
        public static int TypeUShort = 8;
        public static int TypeLong = 9;
        public static int TypeULong = 10;
        public static int TypeFloat = 11;
        public static int TypeDouble = 12;
        public static int TypeUIN = 13;
        public static int TypeGuid = 14;
        public static int TypeDateTime = 15;
        public static int TypeUInt = 16;
        public static int TypeVector2 = 17;
        public static int TypeVector3 = 18;
        public static int TypeQuaternion = 19;
        public static int TypeMatrix4x4 = 20;
        public static int TypeVector4 = 21;
        public static int TypeColor = 22;
        public static int TypeColor32 = 23;
        public static int TypeRect = 24;

        /// <summary>
        /// Resolves a type name, in the form Type.Name reports it, to its code by testing it
        /// against each registered type's name in turn. Matching is exact and case-sensitive. So
        /// "Int32" gives 2 and "Byte[]" gives 6, while "int", "System.Int32" or null fail every
        /// test and give 0. When a name appears more than once in the chain, every branch for it
        /// returns the same code, so the order of tests does not change the result.
        /// </summary>
        public static int GetTypeID(string s)
        {
            // Unity types are also matched by their short names, so "Vector3" gives 18 and "Rect"
            // gives 24. A type with the same short name from any other namespace maps to the same
            // code.
            if (s == typeof(Int32).Name)
                return 2;
            else
                if (s == typeof(String).Name)
                    return 1;
                else
                    if (s == typeof(UIN).Name)
                        return 13;
                    else
                        if (s == typeof(Byte).Name)
                            return 3;
                        else
                            if (s == typeof(Int16).Name)
                                return 7;
                            else
                                if (s == typeof(Int64).Name)
                                    return 9;
                                else
                                    if (s == typeof(Single).Name)
                                        return 11;
                                    else
                                        if (s == typeof(Double).Name)
                                            return 12;
                                        else
                                            if (s == typeof(Boolean).Name)
                                                return 5;
                                            else
                                                if (s == typeof(DateTime).Name)
                                                    return 15;
                                                else
                                                    if (s == typeof(Byte[]).Name)
                                                        return 6;
                                                    else
                                                        if (s == typeof(SByte).Name)
                                                            return 4;
                                                        else
                                                            if (s == typeof(UInt16).Name)
                                                                return 8;
                                                            else
                                                                if (s == typeof(Int64).Name)
                                                                    return 9;
                                                                else
                                                                    if (s == typeof(UInt64).Name)
                                                                        return 10;
                                                                    else
                                                                        if (s == typeof(Guid).Name)
                                                                            return 14;
                                                                        else
                                                                            if (s == typeof(DateTime).Name)
                                                                                return 15;
                                                                            else
                                                                                if (s == typeof(UInt32).Name)
                                                                                    return 16;
                                                                                else
                                                                                    if (s == typeof(Vector2).Name)
                                                                                        return 17;
                                                                                    else
                                                                                        if (s == typeof(Vector3).Name)
                                                                                            return 18;
                                                                                        else
                                                                                            if (s == typeof(Quaternion).Name)
                                                                                                return 19;
                                                                                            else
                                                                                                if (s == typeof(Matrix4x4).Name)
                                                                                                    return 20;
                                                                                                else
                                                                                                    if (s == typeof(Vector4).Name)
                                                                                                        return 21;
                                                                                                    else
                                                                                                        if (s == typeof(Color).Name)
                                                                                                            return 22;
                                                                                                        else
                                                                                                            if (s == typeof(Color32).Name)
                                                                                                                return 23;
                                                                                                            else
                                                                                                                if (s == typeof(Rect).Name)
                                                                                                                    return 24;

            // Reached for any name not in the chain; 0 is the same "unknown" code the Type
            // overload returns and that GetType maps to null.
            return 0;
        }

        /// <summary>
        /// Выдает тип C# по индексу идентификатора
        /// </summary>
        /// <param name="id">Индекс в базовом наборе</param>
        /// <returns>Тип</returns>
        public static Type GetType(int id)
        {
            // если поиск в существующей базе
            return Types.ContainsKey(id) ? Types[id] : null;
        }

        /// <summary>
        /// Returns the code for an exact Type as a byte, which holds every registered code since
        /// they stop at 24. Any type not listed gives 0; for example, typeof(Rect) gives 24 and
        /// typeof(decimal) gives 0. A null argument makes Dictionary.ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static byte GetTypeID(Type typ)
        {
            return TypeIDs.ContainsKey(typ) ? (byte)TypeIDs[typ] : (byte)00;
        }
    }
}
