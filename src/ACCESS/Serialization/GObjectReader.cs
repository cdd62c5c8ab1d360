using System;
using System.IO;
using UnityEngine;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace ACCESS.Serialization
{


    public class GObjectReader2 : IDisposable
    {
        private byte[] buffer;

        public int Position;
        public int Length;

        GUnityGetLibObjectEvent getLibObject;
        int version;
        bool _useDebug;

        static public int Version = 2;
        public int ReadVersion() { return version; }
        public bool CheckVersion() { return version == Version; }

        public GObjectReader2(byte[] buf)
        {
            byte[] _buf = buf;
            version = BitConverter.ToInt32(_buf, 0);
            buffer = new byte[_buf.Length - 4];
            Buffer.BlockCopy(_buf, 4, buffer, 0, _buf.Length - 4);

            if (buf != null)
            {
                Length = buf.Length;
            }
        }

        public GObjectReader2(string buf, GUnityGetLibObjectEvent evt, bool useDebug)
        {
            _useDebug = useDebug;

            version = 0;
            getLibObject = evt;
            byte[] _buf = System.Convert.FromBase64String(buf);
            if (_buf != null && _buf.Length > 4)
            {
                version = BitConverter.ToInt32(_buf, 0);

                if (version != Version)
                    return;

                buffer = new byte[_buf.Length - 4];
                Buffer.BlockCopy(_buf, 4, buffer, 0, _buf.Length - 4);

                if (buf != null)
                {
                    Length = _buf.Length;
                }
            }
        }

        public GObjectReader2(FileInfo file)
        {
            if (File.Exists(file.FullName))
            {
                using (FileStream sourceStream = new FileStream(file.FullName, FileMode.Open))
                {
                    byte[] tmp = new byte[sourceStream.Length];
                    sourceStream.Read(tmp, 0, tmp.Length);
                    version = BitConverter.ToInt32(tmp, 0);
                    buffer = new byte[tmp.Length - 4];
                    Buffer.BlockCopy(tmp, 4, buffer, 0, tmp.Length - 4);
                    Length = tmp.Length;
                }
            }
            else
            {
                buffer = new byte[0];
                Debug.Log("GObjectReader constructor Error: file " + file.FullName + " not found.");
            }
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                buffer = null;
                Position = 0;
                Length = 0;
            }
        }

        public void Dispose() { Dispose(true); }

        #endregion

        #region private methods

        private bool checkLength(int n)
        {
            if (n < 0)
            {
                Position = buffer.Length - 1;
                Debug.Log(GetType().Name + " size must be > 0");
                return false;
            }
            if (buffer.Length - Position < n)
            {
                Position = buffer.Length - 1;
                Debug.Log(GetType().Name + " buffer length too small");
                return false;
            }
            return true;
        }

        private void incPosition(int n)
        {
            Position += n;
        }

        private object readFieldValue(Type typ)
        {
            if (typ == typeof(Boolean)) return ReadBoolean();
            if (typ == typeof(Byte)) return ReadByte();
            if (typ == typeof(SByte)) return ReadSByte();
            if (typ == typeof(Int16)) return ReadInt16();
            if (typ == typeof(UInt16)) return ReadUInt16();
            if (typ == typeof(Int32)) return ReadInt32();
            if (typ == typeof(UInt32)) return ReadUInt32();
            if (typ == typeof(Int64)) return ReadInt64();
            if (typ == typeof(UInt64)) return ReadUInt64();
            if (typ == typeof(Single)) return ReadFloat();
            if (typ == typeof(Double)) return ReadDouble();
            if (typ == typeof(String)) return ReadString();
            if (typ == typeof(DateTime)) return ReadDateTime();
            if (typ == typeof(UIN)) return ReadUIN();
            if (typ == typeof(Guid)) return ReadGuid();
            if (typ == typeof(byte[])) return ReadBytes();
            if (typ == typeof(Vector2)) return ReadVector2();
            if (typ == typeof(Vector3)) return ReadVector3();
            if (typ == typeof(Quaternion)) return ReadQuaternion();
            if (typ == typeof(Matrix4x4)) return ReadMatrix4x4();
            if (typ == typeof(Vector4)) return ReadVector4();
            if (typ == typeof(Color)) return ReadColor();
            if (typ == typeof(Color32)) return ReadColor32();
            if (typ == typeof(Rect)) return ReadRect();
            return null;
        }

        #endregion

        /// <summary>
        /// The BinaryReader class' ReadBoolean method reads the next
        /// byte from the stream and determines whether or not it
        /// is zero. If it is zero, it will return a value of false,
        /// otherwise it will return a value of true.
        /// </summary>
        /// <returns>true if the currently read byte is nonzero, false otherwise</returns>
        public bool ReadBoolean()
        {
            try
            {
                if (!checkLength(1)) return false; byte b = buffer[Position]; incPosition(1);
                return (b != 0);
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadByte just returns the next
        /// byte from the stream.
        /// </summary>
        /// <returns>the next byte in the stream</returns>
        public byte ReadByte()
        {
            try
            {
                if (!checkLength(1)) return 0; byte b = buffer[Position]; incPosition(1);
                return b;
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadSByte reads the next 
        /// byte from the stream and casts it as an SByte. 
        /// It then returns the value.
        /// </summary>
        /// <returns>the next byte in the stream cast as an SByte</returns>
        public sbyte ReadSByte()
        {
            try
            {
                if (!checkLength(1)) return 0; sbyte b = (sbyte)buffer[Position]; incPosition(1);
                return b;
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadInt16 method reads enough
        /// bytes to form an Int16 in little-endian order,
        /// then shifts the position by the number of bytes
        /// that an Int16 is.
        /// </summary>
        /// <returns>the next Int16 in the stream</returns>
        public Int16 ReadInt16()
        {
            try
            {
                if (!checkLength(1)) return 0; Int16 n = BitConverter.ToInt16(buffer, Position); incPosition(2);
                return n;
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadUInt16 method reads enough
        /// bytes to form a UInt16 in little-endian order,
        /// then shifts the position by the number of bytes
        /// that a UInt16 has.
        /// </summary>
        /// <returns>the next UInt16 (ushort) in the stream</returns>
        public UInt16 ReadUInt16()
        {
            try
            {
                if (!checkLength(1)) return 0; UInt16 n = BitConverter.ToUInt16(buffer, Position); incPosition(2);
                return n;
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads an Int32 stored in the optimized format
        /// (a size/sign byte followed by the significant bytes).
        /// </summary>
        /// <returns>the next Int32 (int) in the stream</returns>
        public Int32 ReadInt32()
        {
            try
            {
                return (!checkLength(1) ? 0 : readOptimizedInt32());
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads a UInt32 stored in the optimized format
        /// (a size byte followed by the significant bytes).
        /// </summary>
        /// <returns>the next UInt32 (uint) in the stream</returns>
        public UInt32 ReadUInt32()
        {
            try
            {
                return (UInt32)(!checkLength(1) ? 0 : readOptimizedUInt32());
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads an Int64 stored in the optimized format
        /// (a size/sign byte followed by the significant bytes).
        /// </summary>
        /// <returns>the next long in the stream</returns>
        public Int64 ReadInt64()
        {
            try
            {
                return (!checkLength(1) ? 0 : readOptimizedInt64());
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads a UInt64 stored in the optimized format
        /// (a size byte followed by the significant bytes).
        /// </summary>
        /// <returns>the next UInt64 (ulong) in the stream</returns>
        public UInt64 ReadUInt64()
        {
            try
            {
                return (UInt64)(!checkLength(1) ? 0 : readOptimizedUInt64());
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadFloat method reads enough
        /// bytes to form a float in little-endian order,
        /// then shifts the position by the number of bytes
        /// that a float has.
        /// </summary>
        /// <returns>the next float in the stream</returns>
        public float ReadFloat()
        {
            try
            {
                return (!checkLength(4) ? 0 : readOptimizedFloat());
            }
            catch (Exception ex)
            {
                if (Debug.isDebugBuild || Application.isEditor)
                    Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Same as ReadFloat.
        /// </summary>
        /// <returns>the next float in the stream</returns>
        public float ReadSingle()
        {
            try
            {
                return ReadFloat();
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadDouble method reads enough
        /// bytes to form a double in little-endian order,
        /// then shifts the position by the number of bytes
        /// that a double has.
        /// </summary>
        /// <returns>the next double (real) in the stream</returns>
        public double ReadDouble()
        {
            try
            {
                return (!checkLength(8) ? 0 : readOptimizedDouble());
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads a UIN stored as an Int64.
        /// </summary>
        /// <returns>the next UIN in the stream</returns>
        public UIN ReadUIN()
        {
            try
            {
                return (checkLength(1) ? new UIN(ReadInt64()) : UIN.EmptyUin);
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return UIN.EmptyUin;
            }
        }

        /// <summary>
        /// Reads a DateTime stored as its ticks (Int64).
        /// </summary>
        /// <returns>the next DateTime in the stream</returns>
        public DateTime ReadDateTime()
        {
            try
            {
                return (checkLength(8) ? new DateTime(ReadInt64()) : DateTime.MinValue);
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return default(DateTime);
            }
        }

        /// <summary>
        /// The BinaryReader class' ReadVector2 method reads enough
        /// to form a Vector2 in little-endian order,
        /// </summary>
        /// <returns>the next Vector2 in the stream</returns>
        public Vector2 ReadVector2()
        {
            return new Vector2(ReadFloat(), ReadFloat());
        }

        /// <summary>
        /// The BinaryReader class' ReadVector3 method reads enough
        /// to form a Vector3 in little-endian order,
        /// </summary>
        /// <returns>the next Vector3 in the stream</returns>
        public Vector3 ReadVector3()
        {
            return new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
        }

        /// <summary>
        /// The BinaryReader class' ReadVector4 method reads enough
        /// to form a Vector4 in little-endian order,
        /// </summary>
        /// <returns>the next Vector4 in the stream</returns>
        public Vector4 ReadVector4()
        {
            return new Vector4(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        }

        /// <summary>
        /// The BinaryReader class' ReadQuaternion method reads enough
        /// to form a Quaternion in little-endian order,
        /// </summary>
        /// <returns>the next Quaternion in the stream</returns>
        public Quaternion ReadQuaternion()
        {
            return new Quaternion(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        }

        /// <summary>
        /// The BinaryReader class' ReadMatrix4x4 method reads enough
        /// to form a Matrix4x4 in little-endian order,
        /// </summary>
        /// <returns>the next Matrix4x4 in the stream</returns>
        public Matrix4x4 ReadMatrix4x4()
        {
            return new Matrix4x4
                     {
                         m00 = ReadFloat(), m01 = ReadFloat(), m02 = ReadFloat(), m03 = ReadFloat(),
                         m10 = ReadFloat(), m11 = ReadFloat(), m12 = ReadFloat(), m13 = ReadFloat(),
                         m20 = ReadFloat(), m21 = ReadFloat(), m22 = ReadFloat(), m23 = ReadFloat(),
                         m30 = ReadFloat(), m31 = ReadFloat(), m32 = ReadFloat(), m33 = ReadFloat()
                     };
        }

        /// <summary>
        /// The BinaryReader class' ReadColor method reads enough
        /// to form a Color in little-endian order,
        /// </summary>
        /// <returns>the next Color in the stream</returns>
        public Color ReadColor()
        {
            return new Color(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        }

        /// <summary>
        /// The BinaryReader class' ReadColor32 method reads enough
        /// to form a Color32 in little-endian order,
        /// </summary>
        /// <returns>the next Color32 in the stream</returns>
        public Color32 ReadColor32()
        {
            return new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());
        }

        /// <summary>
        /// The BinaryReader class' ReadRect method reads enough
        /// to form a Rect in little-endian order,
        /// </summary>
        /// <returns>the next Rect in the stream</returns>
        public Rect ReadRect()
        {
            return new Rect(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
        }

        /// <summary>
        /// Reads a string from the stream. It first reads an optimized
        /// integer length, then that many UTF-8 bytes.
        /// </summary>
        /// <returns>the next string in the stream</returns>
        public String ReadString()
        {
            try
            {
                int length = readOptimizedInt32();
                if (!checkLength(length)) return String.Empty;
                String s = Encoding.UTF8.GetString(buffer, Position, length);
                Position += length;
                return s;
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads a length of bytes and converts it to a Guid.
        /// </summary>
        /// <returns>A guid</returns>
        public Guid ReadGuid()
        {
            try
            {
                if (checkLength(16))
                {
                    byte[] b = new byte[16];
                    Buffer.BlockCopy(buffer, Position, b, 0, 16);
                    Position += 16;
                    Guid id = new Guid(b);
                    return id;
                }
                return Guid.Empty;
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Reads a length from the Reader and an array of bytes with that length.
        /// </summary>
        /// <returns>A byte array with the read bytes</returns>
        public byte[] ReadBytes()
        {
            try
            {
                int l = readOptimizedInt32();
                if (checkLength(l))
                {
                    byte[] b = new byte[l];
                    Buffer.BlockCopy(buffer, Position, b, 0, l);
                    Position += l;
                    return b;
                }
                return new byte[0];
            }
            catch (Exception ex)
            {
                Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                return new byte[0];
            }
        }

        #region optimized export

        private byte[] readOptimized(out bool znak)
        {
            byte var = buffer[Position]; Position++;
            znak = var > 10;
            byte i = (byte)(var > 10 ? var - 10 : var);
            byte[] b = new byte[8];
            Array.Clear(b, 0, b.Length);
            Buffer.BlockCopy(buffer, Position, b, 0, i);
            Position += i;
            return b;
        }

        private Int64 readOptimizedInt64()
        {
            bool znak;
            byte[] b = readOptimized(out znak);
            Int64 n64 = BitConverter.ToInt64(b, 0);
            return (znak ? -n64 : n64);
        }

        private UInt64 readOptimizedUInt64()
        {
            bool znak;
            byte[] b = readOptimized(out znak);
            UInt64 un64 = BitConverter.ToUInt64(b, 0);
            return un64;
        }

        private Int32 readOptimizedInt32()
        {
            bool znak;
            byte[] b = readOptimized(out znak);
            Int32 n32 = BitConverter.ToInt32(b, 0);
            return (znak ? -n32 : n32);
        }

        private UInt32 readOptimizedUInt32()
        {
            bool znak;
            byte[] b = readOptimized(out znak);
            UInt32 un32 = BitConverter.ToUInt32(b, 0);
            return un32;
        }

        private float readOptimizedFloat()
        {
            float f = BitConverter.ToSingle(buffer, Position);
            Position += 4;
            return f;
        }

        private double readOptimizedDouble()
        {
            double d = BitConverter.ToDouble(buffer, Position);
            Position += 8;
            return d;
        }

        private int readLength()
        {
            byte[] b = new byte[4]; Buffer.BlockCopy(buffer, Position, b, 0, 4);
            Position += 4;
            return BitConverter.ToInt32(b, 0);
        }

        #endregion

        /**************************************************************************/
        private object createObjectByHeader()
        {
            try
            {
                string name = (string)ReadString();
                string container = (string)ReadString();

                if (name == null) return null;
                if (name == "null") return null;
                if (name == string.Empty) return null;

                Type objType = Type.GetType(name);
                if (container == "list_scriptableobject")
                    objType = typeof(List<UnityEngine.ScriptableObject>);
                else if (container == "array_scriptableobject")
                    objType = typeof(UnityEngine.ScriptableObject[]);
                else if (container == "scriptableobject")
                    objType = typeof(UnityEngine.ScriptableObject);

                if (container == "list")
                    objType = typeof(List<>).MakeGenericType(objType);

                if (objType == null)
                    return null;

                if (objType.IsGenericType && objType.Name.ToLower().IndexOf("list") > -1)
                {
                    return Activator.CreateInstance(objType);
                }
                if (container == "dictionary")
                {
                    string tk = (string)ReadString();
                    Type keyType = Type.GetType(tk);
                    if (keyType == null)
                        return null;
                    objType = typeof(Dictionary<,>).MakeGenericType(objType, keyType);
                }
                if (objType.IsGenericType && objType.Name.ToLower().IndexOf("dictionary") > -1)
                    return Activator.CreateInstance(objType);

                if (objType == typeof(byte[]))
                    return new byte[0];

                if (objType.IsArray || container == "array")
                {
                    int alen = readLength();
                    return Array.CreateInstance(container == "array" ? objType : objType.GetElementType(), alen);
                }

                if (objType.IsEnum && container != "array" && container != "list")
                    return Enum.Parse(objType, container);

                if (GObjectWriter2.isUnityObject(objType) && !objType.IsAssignableFrom(typeof(UnityEngine.ScriptableObject)))
                {
                    UIN id = (UIN)ReadUIN();
                    return getLibObject(id, objType);
                }

                if (objType.IsAssignableFrom(typeof(UnityEngine.ScriptableObject)))
                {
                    // дальше будет закулиса заполнение объекта
                    return UnityEngine.ScriptableObject.CreateInstance(name);
                }

                if (objType.IsClass && GObjectType.GetTypeID(objType) == 0)
                    return Activator.CreateInstance(objType);

                if (objType == typeof(string))
                    return new string(' ', 0);

                return Activator.CreateInstance(objType);
            }
            catch (Exception ex)
            {
                Debug.Log("ReadObject2 Create Object ByHeader " + ex.Message);
                return null;
            }
        }

        public object ReadObject2()
        {
            try
            {
                object o = createObjectByHeader();

                if (o == null)
                    return null;

                Type t = o.GetType();
                if (o is UnityEngine.ScriptableObject)
                {
                    try
                    {
                        int flen = readLength();
                        for (int i = 0; i < flen; i++) readFieldObject(o);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ReadObject2 Read ScriptableObject " + ex.Message);
                    }
                    return o;
                }
                if (GObjectType.GetTypeID(t) > 0)
                {
                    try
                    {
                        o = readFieldValue(t);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ReadObject2 Read Simple Object " + ex.Message);
                    }
                    return o;
                }
                if (GObjectWriter2.isUnityObject(t))
                {
                    return o;
                }
                if (t.IsEnum)
                {
                    return o;
                }
                if (t.IsGenericType && t.Name.ToLower().IndexOf("list") > -1)
                {
                    try
                    {
                        int lst_len = readLength();
                        IList lst = o as System.Collections.IList;
                        if (lst != null)
                        {
                            for (int i = 0; i < lst_len; i++)
                            {
                                object o1 = ReadObject2();
                                if (o1 == null) lst.Add(null);
                                else if (o1 != null && o1.GetType() == typeof(UnityEngine.Object))
                                    lst.Add(null);
                                else lst.Add(o1);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ReadObject2 Read List " + ex.Message);
                    }
                    return o;
                }
                if (t.IsGenericType && t.Name.ToLower().IndexOf("dictionary") > -1)
                {
                    try
                    {
                        int lst_len = readLength();
                        IDictionary lst = o as System.Collections.IDictionary;
                        if (lst != null)
                        {
                            for (int i = 0; i < lst_len; i++)
                            {
                                object key = ReadObject2();
                                object value = ReadObject2();
                                if (value == null) lst.Add(key, null);
                                else if (value != null && value.GetType() == typeof(UnityEngine.Object))
                                    lst.Add(key, null);
                                else lst.Add(key, value);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ReadObject2 Read Dictionary " + ex.Message);
                    }
                    return o;
                }
                if (t.IsArray)
                {
                    Array arr = o as Array;
                    if (arr != null)
                    {
                        try
                        {
                            for (int i = 0; i < arr.Length; i++)
                            {
                                object o1 = ReadObject2();
                                if (o1 == null) arr.SetValue(null, i);
                                else if (o1 != null && o1.GetType() == typeof(UnityEngine.Object))
                                    arr.SetValue(null, i);
                                else
                                {
                                    try
                                    {
                                        arr.SetValue(o1, i);
                                    }
                                    catch (Exception ex)
                                    {
                                        Debug.Log("ReadObject2 Read Array SetValue " + o1.GetType().Name + " to " + arr.GetType().GetElementType().Name + "i=" + i + "  array.length=" + arr.Length + " Error: " + ex.Message);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.Log("ReadObject2 Read Array " + ex.Message);
                        }
                    }
                    return o;
                }

                if (!GObjectWriter2.isUnityObject(t) && !t.IsEnum && t.IsClass && GObjectType.GetTypeID(t) == 0)
                {
                    try
                    {
                        int flen = readLength();
                        for (int i = 0; i < flen; i++)
                            readFieldObject(o);
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ReadObject2 Read System Class Object " + ex.Message);
                    }
                    return o;
                }
                return o;
            }
            catch (Exception ex)
            {
                Debug.Log("ReadObject2 Main : " + ex.Message);
                return null;
            }
        }

        private void readFieldObject(object obj)
        {
            string fieldName = string.Empty;
            int fieldLen = 0;
            int start = Position;
            if (Position < buffer.Length)
            {
                try
                {
                    fieldName = ReadString();
                    fieldLen = readLength();
                    start = Position;
                    if (obj == null)
                    {
                        Debug.Log("Object is NULL");
                        return;
                    }
                    if (_useDebug)
                        System.Threading.Thread.Sleep(1);
                    if (_useDebug)
                        System.Threading.Thread.Sleep(1);
                    if (_useDebug)
                        System.Threading.Thread.Sleep(1);
                    FieldInfo field = null;
                    FieldInfo[] fieldList = obj.GetType().GetFields();
                    for (int i = 0, l = fieldList.Length; i < l; i++)
                        if (fieldList[i].Name == fieldName)
                            field = fieldList[i];
                    if (field != null)
                    {
                        object fieldObj = ReadObject2();
                        if (fieldObj == null)
                        {
                            field.SetValue(obj, fieldObj);
                            return;
                        }
                        if (fieldObj.GetType() == typeof(UnityEngine.Object))
                            return;
                        if (GObjectType.GetTypeID(field.FieldType) > 0)
                        {
                            if (field.FieldType != fieldObj.GetType())
                            {
                                return;
                            }
                        }
                        field.SetValue(obj, fieldObj);
                    }
                    else
                    {
                        Position += fieldLen;
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log("GObjectReader.ReadFieldObject " + GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                    Position = start + fieldLen;
                }
            }
        }
    }
}
