/*
 * Assigns each supported value type a small numeric code from 1 to 24 and converts between code,
 * Type object and short type name. Two dictionaries give the code-to-type and type-to-code
 * lookups, and a set of integer fields repeats the same numbers under readable names. The getters
 * read only the dictionaries or literal numbers, so the class has no state beyond these static
 * tables and needs no set-up or call order. Every lookup returns 0 or null for a type or code it
 * does not know, never an exception, except when given a null Type.
 */
using System;
using System.Collections.Generic;
using Obvobex.Vizio;
using UnityEngine;


namespace Obvobex.AGUI.Serialization
{
    /// <summary>
    /// Data Types in G3D
    /// </summary>
    public static class GObjectType
    {
        #region Compressed Static Types
        /// <summary>
        /// SGuid pointing to a list
        /// </summary>
        public static Guid ListGuid = new Guid("{5af00c2e-048b-3ab3-8ccd-548134771d38}");

        /// <summary>
        /// Code-to-type table read by GetType(int). Its entries must stay the exact inverse of
        /// TypeIDs, the numbered fields and the literals in GetTypeID(string); adding or
        /// renumbering a type means changing all four together, or a value written under one code
        /// will be rebuilt as another type.
        /// </summary>
        public static Dictionary<int, Type> Types = new Dictionary<int, Type> 
        { 
            {1, typeof(string)},
            {2, typeof(int)},
            {3, typeof(byte)},
            {4, typeof(sbyte)},
            {5, typeof(bool)},
            {6, typeof(byte[])},
            {7, typeof(short)},
            {8, typeof(ushort)},
            {9, typeof(long)},
            {10, typeof(ulong)},
            {11, typeof(float)},
            {12, typeof(double)},
            {13, typeof(UIN)},
            {14, typeof(Guid)},
            {15, typeof(DateTime)},
            {16, typeof(uint)},
            {17, typeof(Vector2)},
            {18, typeof(Vector3)},
            {19, typeof(Quaternion)},
            {20, typeof(Matrix4x4)},
            {21, typeof(Vector4)},
            {22, typeof(Color)},
            {23, typeof(Color32)},
            {24, typeof(Rect)},
        };
        #endregion

        /// <summary>
        /// Type-to-code table read by GetTypeID(Type). Keys match only the exact Type, so a derived
        /// type or a nullable form such as int? is not found and yields 0.
        /// </summary>
        public static Dictionary<Type,int> TypeIDs = new Dictionary<Type, int>
        {
            {typeof(string), 1},
            {typeof(int), 2},
            {typeof(byte), 3},
            {typeof(sbyte), 4},
            {typeof(bool), 5},
            {typeof(byte[]), 6},
            {typeof(short), 7},
            {typeof(ushort), 8},
            {typeof(long), 9},
            {typeof(ulong), 10},
            {typeof(float), 11},
            {typeof(double), 12},
            {typeof(UIN), 13},
            {typeof(Guid), 14},
            {typeof(DateTime), 15},
            {typeof(uint), 16},
            { typeof(Vector2),17},
            { typeof(Vector3),18},
            { typeof(Quaternion),19},
            { typeof(Matrix4x4),20},
            { typeof(Vector4),21},
            { typeof(Color),22},
            { typeof(Color32),23},
            { typeof(Rect),24},
        };

        #region Type Number Codes

        /// <summary>
        /// These fields hold the same numbers as the tables, but the getters below use literal
        /// numbers instead of reading them, so changing a field alone does not change what
        /// GetTypeID returns.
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
        #endregion

        #region Getters

        /// <summary>
        /// Returns the type number corresponding to one of the classes supported by this serializer,
        /// returning 0 if not found  
        /// </summary>
        public static int GetTypeID(string s)
        {
            // Compares with Type.Name, which is the case-sensitive short name without namespace,
            // so "Int32" returns 2 while "int" or "System.Int32" fall through to 0; a null
            // argument matches nothing and also returns 0.
            if (s == typeof(int).Name)
            {
                return 2;
            }
            else if (s == typeof(string).Name)
            {
                return 1;
            }
            else if (s == typeof(UIN).Name)
            {
                return 13;
            }
            else if (s == typeof(byte).Name)
            {
                return 3;
            }
            else if (s == typeof(short).Name)
            {
                return 7;
            }
            else if (s == typeof(long).Name)
            {
                return 9;
            }
            else if (s == typeof(float).Name)
            {
                return 11;
            }
            else if (s == typeof(double).Name)
            {
                return 12;
            }
            else if (s == typeof(bool).Name)
            {
                return 5;
            }
            else if (s == typeof(DateTime).Name)
            {
                return 15;
            }
            else if (s == typeof(byte[]).Name)
            {
                // For an array type Name includes the brackets, so only the exact text "Byte[]"
                // reaches this branch.
                return 6;
            }
            else if (s == typeof(sbyte).Name)
            {
                return 4;
            }
            else if (s == typeof(ushort).Name)
            {
                return 8;
            }
            else if (s == typeof(long).Name)
            {
                return 9;
            }
            else if (s == typeof(ulong).Name)
            {
                return 10;
            }
            else if (s == typeof(Guid).Name)
            {
                return 14;
            }
            else if (s == typeof(DateTime).Name)
            {
                return 15;
            }
            else if (s == typeof(uint).Name)
            {
                return 16;
            }

            else if (s == typeof(Vector2).Name)
            {
                return 17;
            }
            else if (s == typeof(Vector3).Name)
            {
                return 18;
            }
            else if (s == typeof(Quaternion).Name)
            {
                return 19;
            }
            else if (s == typeof(Matrix4x4).Name)
            {
                return 20;
            }
            else if (s == typeof(Vector4).Name)
            {
                return 21;
            }
            else if (s == typeof(Color).Name)
            {
                return 22;
            }
            else if (s == typeof(Color32).Name)
            {
                return 23;
            }
            else if (s == typeof(Rect).Name)
            {
                return 24;
            }

            // Zero is the not-found result; no entry in either table uses it.
            return 0;
        }

        /// <summary>
        /// Returns the type related with a particular type number if corresponds; null otherwise
        /// </summary>
        /// <param name="id">Type's number</param>
        /// <returns>Type</returns>
        public static Type GetType(int id)
        {
            // Checks ContainsKey before indexing so an unknown code, including 0 from a failed
            // lookup, returns null instead of throwing KeyNotFoundException.
            return Types.ContainsKey(id) ? Types[id] : null;
        }

        /// <summary>
        /// Unlike the string overload this returns a byte, which holds every code because the
        /// highest is 24; a null Type throws ArgumentNullException from Dictionary.ContainsKey
        /// instead of returning 0.
        /// </summary>
        public static byte GetTypeID(Type typ)
        {
            return TypeIDs.ContainsKey(typ) ? (byte)TypeIDs[typ]:(byte)0;
        }

        #endregion
    }
}
