/*
 * Deserializes a binary stream of values and object graphs into Unity and .NET objects. Each
 * constructor strips a leading 4-byte version number into version and keeps the rest in buffer.
 * Every Read method then consumes bytes at the shared Position cursor, so values must be read in
 * exactly the order they were written. Integers use a compact sign-and-length prefix decoded by
 * readOptimized, while floats, doubles and Guids are fixed-width. ReadObject2 reads a type header
 * through createObjectByHeader, then fills lists, dictionaries, arrays and objects by recursing
 * into itself, with readFieldObject matching named field records to public fields by reflection.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Obvobex.AGUI.Serialization { 
/// <summary>
/// Holds the decoded payload and a forward-only cursor; one instance reads one buffer from start to
/// end, and failures are logged and turned into default values rather than thrown.
/// </summary>
public class GObjectReader2 :  IDisposable
{
    /// <summary>
    /// Format version this reader accepts; CheckVersion compares the stored header against it, and
    /// the string constructor refuses to load a payload whose header differs.
    /// </summary>
    public static int Version = 2;
    /// <summary>
    /// Payload after the 4-byte version header; all reads index into it from Position.
    /// </summary>
    byte[] buffer;
    /// <summary>
    /// Offset into buffer of the next unread byte; every read advances it by the number of bytes
    /// consumed.
    /// </summary>
    public int Position = 0;
    public int Length = 0;
    /// <summary>
    /// Callback used by createObjectByHeader to resolve Unity objects from a UIN; only the string
    /// constructor assigns it.
    /// </summary>
    GUnityGetLibObjectEvent getLibObject;
    int version = 0;
    bool _useDebug = false;
    /// <summary>
    /// The first four bytes of the input are the version, in the platform's byte order as
    /// BitConverter reads them.
    /// </summary>
    public GObjectReader2(byte[] buf)
    {
        byte[] BufData = buf;
        version = BitConverter.ToInt32(BufData, 0);
        buffer = new byte[BufData.Length - 4];
        // Copies everything after the header, so Position 0 refers to the first payload byte.
        Buffer.BlockCopy(BufData, 4, buffer, 0, BufData.Length - 4);
        if (buf != null)
        {
            Length = buf.Length;
        }
    }
    /// <summary>
    /// Decodes a Base64 string and stores the lookup callback and the debug flag; payloads of four
    /// bytes or fewer, or with a version other than Version, leave buffer unassigned and Length 0.
    /// </summary>
    public GObjectReader2(string buf, GUnityGetLibObjectEvent evt, bool useDebug)
    {
        _useDebug = useDebug;
        version = 0;
        getLibObject = evt;
        byte[] BufData = System.Convert.FromBase64String(buf);
        if (BufData != null && BufData.Length > 4)
        {
            version = BitConverter.ToInt32(BufData, 0);
            // Returning here keeps version set to the header value, so CheckVersion returns false
            // for this reader.
            if (version != Version)
                return;
            buffer = new byte[BufData.Length - 4];
            Buffer.BlockCopy(BufData, 4, buffer, 0, BufData.Length - 4);
            if (buf != null)
            {
                Length = BufData.Length;
            }
        }
    }
    /// <summary>
    /// Loads the whole file into memory and splits off the version header the same way as the
    /// byte-array constructor.
    /// </summary>
    public GObjectReader2(FileInfo file)
    {
        if (File.Exists(file.FullName))
        {
            using (FileStream fs = new FileStream(file.FullName, FileMode.Open))
            {
                Byte[] bytes = new Byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                version = BitConverter.ToInt32(bytes, 0);
                buffer = new byte[bytes.Length - 4];
                Buffer.BlockCopy(bytes, 4, buffer, 0, bytes.Length - 4);
                Length = bytes.Length;
            }
        }
        else
        {
            // An empty buffer makes every later length check fail, so reads return defaults
            // instead of throwing.
            buffer = new byte[0];
            UnityEngine.Debug.Log("GObjectReader constructor Error: file " + file.FullName + " not found.");
        }
    }

    public int ReadVersion()
    {
        return version;
    }
    /// <summary>
    /// True only when the stored header equals Version.
    /// </summary>
    public bool CheckVersion()
    {
        return version == Version;
    }
    #region Disposable
    /// <summary>
    /// Drops the buffer reference and resets the cursor; the disposing flag follows the standard
    /// dispose pattern.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            buffer = null;
            Position = 0;
            Length = 0;
        }
    }

    public void Dispose()
    { 
        Dispose(true);
    }

    #endregion

    /// <summary>
    /// Guards every fixed or prefixed read: n must be non-negative and at least n bytes must remain
    /// after Position. On failure it logs, moves Position to the last byte of buffer and returns
    /// false so the caller returns its default value. For example, with a 10-byte buffer and
    /// Position 8, checkLength(4) fails and sets Position to 9.
    /// </summary>
    bool checkLength(int n)
    {
        if (n < 0)
        {
            Position = buffer.Length - 1;
            UnityEngine.Debug.Log(GetType().Name + " size must be > 0");
            return false;
        }
        if (buffer.Length - Position < n)
        {
            Position = buffer.Length - 1;
            UnityEngine.Debug.Log(GetType().Name + " buffer length too small");
            return false;
        }
        return true;
    }
    void incPosition(int n)
    {
        Position += n;
    }
    /// <summary>
    /// Maps a primitive, string or Unity struct type to its matching Read method; ReadObject2 uses
    /// it for types whose GObjectType id is positive. Any type not listed returns null without
    /// consuming bytes.
    /// </summary>
    object readFieldValue(Type typ)
    {
        if (typ == typeof(bool))
        {
            return this.ReadBoolean();
        }
        else if (typ == typeof(byte))
        {
            return this.ReadByte();
        }
        else if (typ == typeof(sbyte))
        {
            return this.ReadSByte();
        }
        else if (typ == typeof(short))
        {
            return this.ReadInt16();
        }
        else if (typ == typeof(ushort))
        {
            return this.ReadUInt16();
        }
        else if (typ == typeof(int))
        {
            return this.ReadInt32();
        }
        else if (typ == typeof(uint))
        {
            return this.ReadUInt32();
        }
        else if (typ == typeof(long))
        {
            return this.ReadInt64();
        }
        else if (typ == typeof(ulong))
        {
            return this.ReadUInt64();
        }
        else if (typ == typeof(float))
        {
            return this.ReadFloat();
        }
        else if (typ == typeof(double))
        {
            return this.ReadDouble();
        }
        else if (typ == typeof(string))
        {
            return this.ReadString();
        }
        else if (typ == typeof(DateTime))
        {
            return this.ReadDateTime();
        }
        else if (typ == typeof(UIN))
        {
            return this.ReadUIN();
        }
        else if (typ == typeof(Guid))
        {
            return this.ReadGuid();
        }
        else if (typ == typeof(byte[]))
        {
            return this.ReadBytes();
        }
        else if (typ == typeof(Vector2))
        {
            return this.ReadVector2();
        }
        else if (typ == typeof(Vector3))
        {
            return this.ReadVector3();
        }
        else if (typ == typeof(Quaternion))
        {
            return this.ReadQuaternion();
        }
        else if (typ == typeof(Matrix4x4))
        {
            return this.ReadMatrix4x4();
        }
        else if (typ == typeof(Vector4))
        {
            return this.ReadVector4();
        }
        else if (typ == typeof(Color))
        {
            return this.ReadColor();
        }
        else if (typ == typeof(Color32))
        {
            return this.ReadColor32();
        }
        else if (typ == typeof(Rect))
        {
            return this.ReadRect();
        }
        return null;
    }

    /// <summary>
    /// Reads one byte; zero is false and any other value is true.
    /// </summary>
    public bool ReadBoolean()
    {
        try
        {
            if (!checkLength(1)) return false;
            byte RetVal = this.buffer[Position];
            incPosition(sizeof(byte));
            return !(RetVal == 0 ? true : false);
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return false;
        }
    }
    public byte ReadByte()
    {
        try
        {
            if (!checkLength(1)) return (byte)0;
            byte res = (byte)this.buffer[Position];
            incPosition(sizeof(Byte));
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return (byte)0;
        }
    }
    public sbyte ReadSByte()
    {
        try
        {
            if (!checkLength(1)) return (sbyte)0;
            sbyte res = (sbyte)this.buffer[Position];
            incPosition(sizeof(SByte));
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return (sbyte)0;
        }
    }
    /// <summary>
    /// Reads two raw bytes with BitConverter; if only one byte remains, the conversion throws and
    /// the catch returns 0.
    /// </summary>
    public short ReadInt16()
    {
        try
        {
            if (!checkLength(1)) return (short)0;
            short res = BitConverter.ToInt16(buffer, Position);
            incPosition(sizeof(Int16));
            return res;
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return (short)0;
        }
    }
    public ushort ReadUInt16()
    {
        try
        {
            if (!checkLength(1)) return (ushort)0;
            ushort res = BitConverter.ToUInt16(buffer, Position);
            incPosition(sizeof(UInt16));
            return res;
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return (ushort)0;
        }
    }
    /// <summary>
    /// Only the attribute byte is checked here; readOptimizedInt32 then reads its variable number
    /// of value bytes.
    /// </summary>
    public int ReadInt32()
    {
        try
        {
            if (!checkLength(1)) return (int)0;
            int res = readOptimizedInt32();
            return res;
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return (int)0;
        }
    }
    public uint ReadUInt32()
    {
        try
        {
            if (!checkLength(1)) return (uint)0;
            uint res = readOptimizedUInt32();
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return (uint)0;
        }
    }
    public Int64 ReadInt64()
    {
        try
        {
            if (!checkLength(1)) return (Int64)0;
            Int64 res = readOptimizedInt64();
            return res;
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return (Int64)0;
        }
    }
    public UInt64 ReadUInt64()
    {
        try
        {
            if (!checkLength(1)) return (UInt64)0;
            UInt64 res = readOptimizedUInt64();
            return res;
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return (UInt64)0;
        }
    }
    /// <summary>
    /// Floats are stored as four raw bytes, not in the compact integer form.
    /// </summary>
    public float ReadFloat()
    {
        try
        {
            if (!checkLength(sizeof(float))) return (float)0;
            float res = readOptimizedFloat();
            return res;
        }
        catch (Exception ex)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return (float)0;
        }
    }
    /// <summary>
    /// Same result as ReadFloat under the BinaryReader-style name.
    /// </summary>
    public float ReadSingle()
    {
        try
        {
            float res = this.ReadFloat();
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return (float)0;
        }
    }
    public double ReadDouble()
    {
        try
        {
            if (!checkLength(8)) return (double)0;
            double res = readOptimizedDouble();
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return (double)0;
        }
    }
    /// <summary>
    /// The UIN is stored as a compact signed 64-bit integer and wrapped after reading.
    /// </summary>
    public UIN ReadUIN()
    {
        try
        {
            if (!checkLength(1)) return UIN.EmptyUin;
            UIN res = new UIN(ReadInt64());
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return UIN.EmptyUin;
        }
    }
    /// <summary>
    /// Ticks are stored as a compact signed 64-bit integer; this method also requires at least
    /// eight bytes to remain before reading it.
    /// </summary>
    public DateTime ReadDateTime()
    {
        try
        {
            if (!checkLength(8)) return DateTime.MinValue;
            DateTime res = new DateTime(ReadInt64());
            return res;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return DateTime.MinValue;
        }
    }
    /// <summary>
    /// C# evaluates constructor arguments left to right, so here and in the other struct readers
    /// the components are read in the order they are stored.
    /// </summary>
    public Vector2 ReadVector2()
    {
        return new Vector2(ReadFloat(), ReadFloat());
    }
    public Vector3 ReadVector3()
    {
        return new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
    }
    public Vector4 ReadVector4()
    {
        return new Vector4(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
    }
    public Quaternion ReadQuaternion()
    {
        return new Quaternion(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
    }
    /// <summary>
    /// Reads sixteen floats row by row, m00 to m03 first and m33 last, 64 bytes in all.
    /// </summary>
    public Matrix4x4 ReadMatrix4x4()
    {
        Matrix4x4 res = new Matrix4x4();
        res.m00 = ReadFloat();
        res.m01 = ReadFloat();
        res.m02 = ReadFloat();
        res.m03 = ReadFloat();
        res.m10 = ReadFloat();
        res.m11 = ReadFloat();
        res.m12 = ReadFloat();
        res.m13 = ReadFloat();
        res.m20 = ReadFloat();
        res.m21 = ReadFloat();
        res.m22 = ReadFloat();
        res.m23 = ReadFloat();
        res.m30 = ReadFloat();
        res.m31 = ReadFloat();
        res.m32 = ReadFloat();
        res.m33 = ReadFloat();
        return res;
    }
    public Color ReadColor()
    {
        return new Color(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
    }
    /// <summary>
    /// Four single bytes in r, g, b, a order.
    /// </summary>
    public Color32 ReadColor32()
    {
        return new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());
    }
    public Rect ReadRect()
    {
        return new Rect(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
    }
    /// <summary>
    /// Strings are a compact signed length followed by that many UTF-8 bytes. For example, bytes 1,
    /// 3, 'a', 'b', 'c' give attribute 1 (one length byte, positive), length 3 and the string
    /// "abc". A negative length fails checkLength and yields an empty string.
    /// </summary>
    public String ReadString()
    {
        try
        {
            int len = readOptimizedInt32();
            if (!checkLength(len)) return string.Empty;
            string str = System.Text.Encoding.UTF8.GetString(buffer, Position, len);
            Position += len;
            return str;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return string.Empty;
        }
    }
    /// <summary>
    /// Sixteen raw bytes passed to the Guid byte-array constructor; fewer than sixteen remaining
    /// yields Guid.Empty.
    /// </summary>
    public Guid ReadGuid()
    {
        try
        {
            if (checkLength(16))
            {
                byte[] guidBuf = new byte[16];
                Buffer.BlockCopy(buffer, Position, guidBuf, 0, 16);
                Position += 16;
                Guid guid = new Guid(guidBuf);
                return guid;
            }
            else
                return Guid.Empty;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return Guid.Empty;
        }
    }
    /// <summary>
    /// Same layout as ReadString: compact length, then the raw bytes copied into a new array.
    /// </summary>
    public byte[] ReadBytes()
    {
        try
        {
            int len = readOptimizedInt32();
            if (checkLength(len))
            {
                byte[] str = new byte[len];
                Buffer.BlockCopy(buffer, Position, str, 0, len);
                Position += len;
                return str;
            }
            else
                return new byte[0];
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log(GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            return new byte[0];
        }
    }
    #region Optimized
    /// <summary>
    /// Decodes the compact integer header shared by the readOptimized methods. The attribute byte
    /// gives the count of value bytes that follow, plus 10 when the value is negative; those bytes
    /// are copied into a zeroed 8-byte array, so absent high bytes read as zero. For example,
    /// attribute 12 followed by 0x05 0x01 means two bytes, negative, and on a little-endian
    /// platform a magnitude of 261.
    /// </summary>
    byte[] readOptimized(out bool  znak)
    {
        // Position advances past the attribute byte before the value bytes are copied.
        byte attr = buffer[Position]; Position++;
        // Attributes of 11 and above carry the sign flag; 10 and below are plain byte counts.
        znak = attr > 10;
        byte len = (attr > 10 ? (byte)(attr - 10) : attr);
        byte[] res = new byte[8];
        Array.Clear(res, 0, res.Length);
        Buffer.BlockCopy(buffer, Position, res, 0, len);
        Position += len;
        return res;

    }
    /// <summary>
    /// Applies the sign flag to the magnitude, so the example above gives -261.
    /// </summary>
    long readOptimizedInt64()
    {
        bool znak;
        var b = readOptimized(out znak);
        long res = BitConverter.ToInt64(b, 0);
        return znak ? -res : res;
    }
    /// <summary>
    /// Unsigned readers use the same header but ignore the sign flag.
    /// </summary>
    UInt64 readOptimizedUInt64()
    {
        bool znak;
        var b = readOptimized(out znak);
        UInt64 res = BitConverter.ToUInt64(b, 0);
        return  res ;
    }
    /// <summary>
    /// Converts only the first four of the eight decoded bytes, so a value written with more than
    /// four bytes is truncated to them.
    /// </summary>
    int readOptimizedInt32()
    {
        bool znak;
        var b = readOptimized(out znak);
        int res = BitConverter.ToInt32(b, 0);
        return znak ? -res : res;
    }
    UInt32 readOptimizedUInt32()
    {
        bool znak;
        var b = readOptimized(out znak);
        UInt32 res = BitConverter.ToUInt32(b, 0);
        return res ;
    }
    /// <summary>
    /// Fixed-width helpers: no attribute byte, the bytes are read in place at Position.
    /// </summary>
    float readOptimizedFloat()
    {
        float res = BitConverter.ToSingle(buffer, Position);
        Position += 4;
        return res;
    }
    double readOptimizedDouble()
    {
        double res = BitConverter.ToDouble(buffer, Position);
        Position += 8;
        return res;
    }
    #endregion Optimized
    /// <summary>
    /// Fixed 4-byte integer, unlike the compact form; used for array lengths, element counts, field
    /// counts and field byte lengths.
    /// </summary>
    int readLength()
    {
        byte[] lengthByte = new byte[4];
        Buffer.BlockCopy(buffer, Position, lengthByte, 0, 4);
        Position += 4;
        return BitConverter.ToInt32(lengthByte, 0);
    }
    

    
    #region ReadObject2
    /// <summary>
    /// Reads the type header of an object record, a type name resolved by Type.GetType and a type
    /// tag, then builds an empty instance for ReadObject2 to fill. The tags "list", "dictionary",
    /// "array" and the three ScriptableObject tags change which type is built; for an enum the tag
    /// is instead the member name. An empty or "null" type name yields null, as does any exception.
    /// </summary>
    object createObjectByHeader()
    {
        try
        {
            string objectNameSpace = this.ReadString();
            string typeObject = ReadString();
            if (objectNameSpace != null && objectNameSpace != "null" && objectNameSpace != string.Empty)
            {
                Type typ = Type.GetType(objectNameSpace);
                // The ScriptableObject tags override the resolved type, so the type name string is
                // only used later by ScriptableObject.CreateInstance.
                if (typeObject == "list_scriptableobject")
                {
                    typ = typeof(List<ScriptableObject>);
                }
                else if (typeObject == "array_scriptableobject")
                {
                    typ = typeof(ScriptableObject[]);
                }
                else if (typeObject == "scriptableobject")
                {
                    typ = typeof(ScriptableObject);
                }
                // With the "list" tag the type name is the element type, so a name resolving to
                // int gives List<int>.
                if (typeObject == "list")
                    typ = typeof(List<>).MakeGenericType(new[] { typ });
                if (typ == null)
                {
                    return null;
                }
                // Lists are created empty here; their count and elements follow in the stream and
                // are read by ReadObject2.
                if (typ.IsGenericType && typ.Name.ToLower().IndexOf("list") > -1)
                {
                    return Activator.CreateInstance(typ);
                }
                // A dictionary header carries a third string, the value type, and the first type
                // becomes the key type.
                if (typeObject == "dictionary")
                {
                    string typ2ObjectNameSpace = ReadString();
                    Type typ2 = Type.GetType(typ2ObjectNameSpace);
                    if (typ2 == null)
                    {
                        return null;
                    }
                    typ = typeof(Dictionary<,>).MakeGenericType(new[] { typ, typ2 });
                }
                if (typ.IsGenericType && typ.Name.ToLower().IndexOf("dictionary") > -1)
                {
                    return Activator.CreateInstance(typ);
                }
                if (typ == typeof(byte[]))
                {
                    return new byte[0];
                }
                // Arrays need their length up front because they cannot grow; with the "array" tag
                // the type name is the element type, otherwise it names the array type itself. The
                // 4-byte length is read here, so ReadObject2 later reads elements only.
                if (typ.IsArray || typeObject == "array")
                {
                    int len = readLength();
                    return Array.CreateInstance(typeObject == "array" ? typ : typ.GetElementType(), len);
                }

                // The enum value is stored as its member name in the tag field, so no further
                // bytes are read for it.
                if (typ.IsEnum && typeObject != "array" && typeObject != "list")
                {
                    return Enum.Parse(typ, typeObject);
                }
                // Unity objects other than ScriptableObjects are stored as a UIN reference and
                // fetched through the callback instead of being rebuilt from fields.
                if (GObjectWriter2.isUnityObject(typ) && !typ.IsAssignableFrom(typeof(ScriptableObject)))
                {
                    UIN llib = ReadUIN();
                    return this.getLibObject(llib, typ);
                }
                // IsAssignableFrom is true for ScriptableObject and its base types; the instance
                // is created from the type name read above.
                if (typ.IsAssignableFrom(typeof(ScriptableObject)))
                {
                    return ScriptableObject.CreateInstance(objectNameSpace);
                }
                // Classes with GObjectType id 0 are built with their parameterless constructor and
                // filled field by field later.
                if (typ.IsClass && GObjectType.GetTypeID(typ) == 0)
                {
                    return Activator.CreateInstance(typ);
                }
                if (typ == typeof(string))
                {
                    return new string(new char[0]);
                }
                // Remaining types, such as structs, get a default instance; for simple types
                // ReadObject2 replaces it with the value read by readFieldValue.
                return Activator.CreateInstance(typ);
            }
            return null;
        }
        catch (Exception ex)
        {
            // Uses the callback's target, when it is a MonoBehaviour, as the log context so the
            // message points at its GameObject.
            MonoBehaviour ctx = getLibObject != null ? getLibObject.Target as MonoBehaviour : null;
            UnityEngine.Debug.Log("ReadObject2 Create Object ByHeader " + ex.Message, ctx != null ? ctx.gameObject : null);
            return null;
        }
    }
    /// <summary>
    /// Reads one complete object record: a header from createObjectByHeader, then the body its type
    /// requires. The branch order matters: ScriptableObjects are checked before the Unity-object
    /// branch and read fields like classes, simple types are replaced by their value, Unity objects
    /// and enums are already complete, and collections recurse for each element. Errors inside a
    /// branch are logged and the partly filled object is still returned.
    /// </summary>
    public object ReadObject2()
    {
        try
        {
            object obj = createObjectByHeader();
            if (obj == null)
                return null;
            Type typ = obj.GetType();
            if (obj is ScriptableObject)
            {
                try
                {
                    // A 4-byte field count followed by that many named field records.
                    int countField_scriptObj = readLength();
                    for (int i = 0; i < countField_scriptObj; i++)
                    {
                        readFieldObject(obj);
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("ReadObject2 Read ScriptableObject " + ex.Message);
                }
                return obj;
            }
            else if (GObjectType.GetTypeID(typ) > 0)
            {
                try
                {
                    // The header instance is discarded; the actual value follows in the stream in
                    // the format of the matching Read method.
                    obj = readFieldValue(typ);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("ReadObject2 Read Simple Object " + ex.Message);
                }
                return obj;
            }
            else if (GObjectWriter2.isUnityObject(typ))
            {
                return obj;
            }
            else if (typ.IsEnum)
            {
                return obj;
            }
            else if (typ.IsGenericType && typ.Name.ToLower().IndexOf("list") > -1)
            {
                try
                {
                    // Count is a 4-byte integer; each element is a full object record with its own
                    // header.
                    int count= readLength();
                    var o = obj as System.Collections.IList;
                    if (o != null)
                    {
                        for (int index = 0; index < count; index++)
                        {
                            var el = ReadObject2();
                            if (el == null)
                            {
                                o.Add(null);
                            }
                            else if (el != null && el.GetType() == typeof(UnityEngine.Object))
                            {
                                o.Add(null);
                            }
                            else
                            {
                                o.Add(el);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("ReadObject2 Read List " + ex.Message);
                }
                return obj;
            }
            else if (typ.IsGenericType && typ.Name.ToLower().IndexOf("dictionary") > -1)
            {
                try
                {
                    int count = readLength();
                    var o = obj as System.Collections.IDictionary;
                    if (o != null)
                    {
                        for (int index = 0; index < count; index++)
                        {
                            // Entries are a key record then a value record; a null or repeated key
                            // makes Add throw, and the catch below stops reading the remaining
                            // entries.
                            var key = ReadObject2();
                            var el = ReadObject2();
                            if (el == null)
                            {
                                o.Add(key, null);
                            }
                            else if (el != null && el.GetType() == typeof(UnityEngine.Object))
                            {
                                o.Add(key, null);
                            }
                            else
                            {
                                o.Add(key, el);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("ReadObject2 Read Dictionary " + ex.Message);
                }
                return obj;
            }
            else if (typ.IsArray)
            {
                System.Array o = obj as System.Array;
                if (o != null)
                {
                    try
                    {
                        // The length came from the header, so no count is read here; a failed
                        // SetValue only skips its own slot.
                        for (int index = 0; index < o.Length; index++)
                        {
                            var el = ReadObject2();
                            if (el == null)
                            {
                                o.SetValue(null, index);
                            }
                            else if (el != null && el.GetType() == typeof(UnityEngine.Object))
                            {
                                o.SetValue(null, index);
                            }
                            else
                            {
                                try
                                {
                                    o.SetValue(el, index);
                                }
                                catch (Exception ex_)
                                {
                                    UnityEngine.Debug.Log("ReadObject2 Read Array SetValue " + el.GetType().Name + " to " + o.GetType().GetElementType().Name + "i=" + index + "  array.length=" + o.Length + " Error: " + ex_.Message);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.Log("ReadObject2 Read Array " + ex.Message);
                    }
                }
                return obj;
            }
            else if (
                !GObjectWriter2.isUnityObject(typ)
                && !typ.IsEnum
                && typ.IsClass
               && GObjectType.GetTypeID(typ) == 0
            )
            {
                // Plain classes use the same field-record layout as ScriptableObjects.
                try
                {
                    int countField = readLength();
                    for (int i = 0; i < countField; i++)
                    {
                        readFieldObject(obj);
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("ReadObject2 Read System Class Object " + ex.Message);
                }
                return obj;
            }
            else
                return obj;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.Log("ReadObject2 Main : " + ex.Message);
            return null;
        }
    }
    
    /// <summary>
    /// Reads one field record: the field name, a 4-byte byte length of the value, then the value as
    /// an object record. The value is assigned to the public field with that name; if no such field
    /// exists the length is used to skip the value. After an exception, Position is set to the
    /// value's start plus the length so the next record stays aligned.
    /// </summary>
    private void readFieldObject(System.Object obj)
    {
        string fieldName =string.Empty;
        int len = 0;
        int start = Position;
        // At the end of buffer nothing is read and the object keeps its current field values.
        if (Position < buffer.Length)
        {
            try
            {
                fieldName = this.ReadString();
                len = readLength();
                // start marks the first value byte, the base for recovery in the catch block.
                start = Position;
                if (obj == null)
                {
                    UnityEngine.Debug.Log("Object is NULL");
                    return;
                }
                // With debug enabled, each field read pauses the thread for three one-millisecond
                // sleeps.
                if (_useDebug)
                {
                    System.Threading.Thread.Sleep(1);
                }
                if (_useDebug)
                {
                    System.Threading.Thread.Sleep(1);
                }
                if (_useDebug)
                {
                    System.Threading.Thread.Sleep(1);
                }
                var fieldInfo = obj.GetType().GetFields();
                System.Reflection.FieldInfo findedFieldInfo = null;
                // The loop keeps the last field whose name matches.
                for (int i_field = 0; i_field < fieldInfo.Length; i_field++)
                {
                    if (fieldInfo[i_field].Name == fieldName)
                        findedFieldInfo = fieldInfo[i_field];
                }
                if (findedFieldInfo != null)
                {
                    var nameEl = ReadObject2();
                    if (nameEl == null)
                    {
                        findedFieldInfo.SetValue(obj, nameEl);
                        return;
                    }
                    // A bare UnityEngine.Object placeholder leaves the field unchanged.
                    if (nameEl.GetType() == typeof(UnityEngine.Object))
                    {
                        return;
                    }
                    // For simple field types the value is assigned only when its runtime type
                    // matches exactly, so an int record is not written into a long field.
                    if (GObjectType.GetTypeID(findedFieldInfo.FieldType) > 0)
                    {
                        if (findedFieldInfo.FieldType != nameEl.GetType())
                            return;
                    }
                    findedFieldInfo.SetValue(obj, nameEl);
                }
                else
                    Position += len;
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("GObjectReader.ReadFieldObject " + GetType().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + ex.Message);
                Position = start + len;
            }
        }
    }
    #endregion ReadObject2

}
}
