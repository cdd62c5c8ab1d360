/*
 * Serializes object graphs into a growable byte buffer. WriteObject2 writes a header of type-name
 * strings for each value and then a body chosen by the same type checks. Primitive-like values go
 * through writeFieldValue. Unity objects become a fresh UIN that is reported through the
 * addLibObject callback, and their contents are not written. Lists and arrays are written as a
 * count followed by their elements, and dictionaries as a count followed by key/value pairs. Plain
 * classes and ScriptableObjects are written as a field count followed by named, length-prefixed
 * fields. Integers use a compact prefix-plus-bytes form, and ToArray prepends the 4-byte Version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ACCESS.Reflection;
using ACCESS.Extensions;
using System.Text;

using UnityEngine;
using UnityObject = UnityEngine.Object;

namespace ACCESS.Serialization
{
	public class GObjectWriter2 : IDisposable
	{
		/// <summary>
		/// Minimum growth step for resize. Small writes grow the buffer by this many bytes beyond
		/// position.
		/// </summary>
		const int BUFFER_BLOCK_SIZE = 100000;

		/// <summary>
		/// Bytes up to position are the written data. Any capacity beyond position is unused slack.
		/// </summary>
		byte[] buffer;
		int position;

		/// <summary>
		/// Called once for each Unity object written. It receives the new UIN, the object (or null)
		/// and a type name, so the caller can keep the real object outside the byte stream.
		/// </summary>
		private GUnityAddLibObjectEvent addLibObject;

		public GObjectWriter2(GUnityAddLibObjectEvent evt)
		{
			this.addLibObject = evt;
			// Starts empty, so the first write allocates through resize.
			buffer = new byte[0];
		}

		/// <summary>
		/// Static and mutable. ToArray writes its current value as the first 4 bytes of every
		/// output.
		/// </summary>
		public static int Version = 2;

		protected virtual void Dispose (bool disposing)
		{
			if (disposing) {
				buffer = null;
				position = 0;
			}
		}

		public byte[] ToArray ()
		{
			// Clamps position so the copy below never reads past the buffer.
			if (position > buffer.Length)
				position = buffer.Length;

			// Output is the 4-byte version followed by the used bytes. For example, 10 written
			// bytes give a 14-byte array.
			byte[] data = new byte[position+4];

			Buffer.BlockCopy(BitConverter.GetBytes(Version),0,data,0,4);
			Buffer.BlockCopy(buffer,0,data,4,position);

			return data;
		}

		public override string ToString()
		{
			return Convert.ToBase64String(ToArray());
		}

		#region IDisposable implementation

		public void Dispose ()
		{
			Dispose(true);
		}

		#endregion

		#region Optimized write methods

		/// <summary>
		/// Drops trailing zero bytes of the value's BitConverter bytes and writes a one-byte prefix
		/// of zn plus the kept count. On a little-endian machine, Int32 300 is 2C 01 00 00: two
		/// zeros are dropped, and the output is prefix 2 then 2C 01. Zero becomes a single byte, 0,
		/// with no payload.
		/// </summary>
		void writeOptimized(byte [] b, byte zn)
		{
			byte count = 0;
			for (int i = b.Length-1;i>=0;i--)
			{
				if(b[i] == 0)
					count ++;
				else
					break;
			}
			
			// Reserves room for the prefix byte plus the kept bytes before either is written.
			resize(b.Length - count + 1);
			buffer[position] = (byte)(zn + b.Length-count);
			position ++;
			Buffer.BlockCopy(b,0,buffer,position,b.Length - count);
			position +=  b.Length-count;
		}
		
		void writeOptimizedInt64(Int64 value)
		{
			// Stores the magnitude, and marks a negative value by adding 10 to the prefix.
			// Positive prefixes run 0–8 and negative ones 10–18, so they never collide. For
			// Int64.MinValue, the wrapped negation still casts to the correct magnitude, 2^63.
			byte [] b = BitConverter.GetBytes (unchecked((UInt64)(value < 0 ? -value : value)));
			
			writeOptimized(b,(byte)(value<0? 10:0));
		}

		void writeOptimizedUInt64(UInt64 value)
		{
			byte [] b = BitConverter.GetBytes (value);
			writeOptimized(b,0);
		}
		
		void writeOptimizedInt32(Int32 value)
		{
			// Same sign scheme as the Int64 form. For Int32.MinValue, the wrapped negation casts
			// to 2^31.
			byte [] b = BitConverter.GetBytes (unchecked((UInt32)(value < 0 ? -value : value)));
			
			writeOptimized(b,(byte)(value<0? 10:0));
		}
		
		/// <summary>
		/// The UInt32 value arrives widened to UInt64. Because trailing zero bytes are dropped, the
		/// output is as short as a 4-byte encoding would be.
		/// </summary>
		void writeOptimizedUInt32(UInt64 value)
		{
			byte [] b = BitConverter.GetBytes (value);
			writeOptimized(b,0);
		}
		
		/// <summary>
		/// Floats and doubles are stored as raw fixed-width bytes with no compaction.
		/// </summary>
		void writeFloat(float value)
		{
			resize(4);
			byte [] b = BitConverter.GetBytes (value);
			Buffer.BlockCopy(b,0,buffer,position,4);
			position +=4;
		}
		
		void writeDouble(double value)
		{
			resize(8);
			byte [] b = BitConverter.GetBytes (value);
			Buffer.BlockCopy(b,0,buffer,position,8);
			position +=8;
		}

		#endregion


		#region Simple write methods

		public void WriteInt32(Int32 value)
		{
			writeOptimizedInt32(value);
		}

		public void WriteUInt32(UInt32 value)
		{
			writeOptimizedUInt32(value);
		}
		
		public void WriteInt64(Int64 value)
		{
			writeOptimizedInt64(value);
		}

		public void WriteUInt64(UInt64 value)
		{
			writeOptimizedUInt64(value);
		}
		
		public void WriteFloat(float value)
		{
			writeFloat(value);
		}
		
		public void WriteDouble(double value)
		{
			writeDouble(value);
		}

		public void WriteByte(byte value)
		{
			resize(1);
			buffer[position]=value;
			position++;
		}
		
		public void WriteSByte(SByte value)
		{
			resize(1);
			// Takes the low byte of the value widened to short, which is its two's-complement byte
			// on little-endian hardware. For example, -1 gives 0xFF.
			buffer[position]=BitConverter.GetBytes((short)value)[0];
			position++;
		}
		
		public void WriteInt16(Int16 value)
		{
			resize(2);
			byte[] b = BitConverter.GetBytes(value);
			Buffer.BlockCopy(b,0,buffer,position,2);
			position +=2;
		}
		
		public void WriteUInt16(UInt16 value)
		{
			resize(2);
			byte[] b = BitConverter.GetBytes(value);
			Buffer.BlockCopy(b,0,buffer,position,2);
			position +=2;
		}

		public void WriteBool(bool value)
		{
			resize(1);
			if (value)
				buffer[position]=1;
			else
				buffer[position]=0;

			position++;
		}

		public void WriteUIN(UIN value)
		{
			// A UIN is stored as its long value in the compact signed form.
			writeOptimizedInt64(value.ToLong());
		}

		public void WriteGuid(Guid value)
		{
			resize(16);
			Buffer.BlockCopy(value.ToByteArray(),0,buffer,position,16);
			position +=16;
		}

		public void WriteDateTime(DateTime value)
		{
			// Only Ticks are stored, so DateTime.Kind is not kept.
			writeOptimizedInt64(value.Ticks);
		}

		public void WriteString(string value)
		{
			// The length prefix counts UTF-8 bytes, not characters; "é" counts as 2. A null string
			// makes GetBytes throw, but WriteObject2 never reaches here with null because null is
			// handled by the header.
			var data = Encoding.UTF8.GetBytes(value);
			writeOptimizedInt32(data.Length);
			resize(data.Length);
			Buffer.BlockCopy(data,0,buffer,position,data.Length);
			position+=data.Length;
		}

		public void WriteByteArray(byte[] value)
		{
			// Length first, then the raw bytes, so a reader knows how many bytes to take.
			writeOptimizedInt32(value.Length);
			resize(value.Length);
			Buffer.BlockCopy(value,0,buffer,position,value.Length);
			position+=value.Length;
		}
		
		public void WriteVector2(UnityEngine.Vector2 value)
		{
			writeFloat(value.x);
			writeFloat(value.y);
		}
		
		public void WriteVector3(Vector3 value)
		{	
			writeFloat(value.x);
			writeFloat(value.y);
			writeFloat(value.z);
		}

		public void WriteVector4(Vector4 value)
		{
			writeFloat(value.x);
			writeFloat(value.y);
			writeFloat(value.z);
			writeFloat(value.w);
		}
		
		public void WriteRect(Rect value)
		{
			writeFloat(value.x);
			writeFloat(value.y);
			writeFloat(value.width);
			writeFloat(value.height);
		}

		public void WriteColor(Color value)
		{
			writeFloat(value.r);
			writeFloat(value.g);
			writeFloat(value.b);
			writeFloat(value.a);
		}

		public void WriteColor32(Color32 value)
		{
			WriteByte(value.r);
			WriteByte(value.g);
			WriteByte(value.b);
			WriteByte(value.a);
		}

		public void WriteQuaternion(Quaternion value)
		{
			writeFloat(value.x);
			writeFloat(value.y);
			writeFloat(value.z);
			writeFloat(value.w);
		}

		public void WriteMatrix4x4(Matrix4x4 value)
		{
			writeFloat(value.m00);
			writeFloat(value.m01);
			writeFloat(value.m02);
			writeFloat(value.m03);

			writeFloat(value.m10);
			writeFloat(value.m11);
			writeFloat(value.m12);
			writeFloat(value.m13);

			writeFloat(value.m20);
			writeFloat(value.m21);
			writeFloat(value.m22);
			writeFloat(value.m23);

			writeFloat(value.m30);
			writeFloat(value.m31);
			writeFloat(value.m32);
			writeFloat(value.m33);
		}
		#endregion

		/// <summary>
		/// Each type test is independent and writes only when it matches. A value of a type not
		/// listed here writes nothing, so only its header is present.
		/// </summary>
		void writeFieldValue(object value){
			
			if (value is bool)
				WriteBool((bool)value);
			
			if (value is byte)
				WriteByte((byte)value);

			if (value is SByte)
				WriteSByte((SByte)value);
			
			if (value is Int16)
				WriteInt16((Int16)value);
			
			if (value is UInt16)
				WriteUInt16((UInt16)value);
			
			if (value is Int32)
				WriteInt32((int)value);
			
			if (value is UInt32)
				WriteUInt32((uint)value);
			
			if (value is Int64)
				WriteInt64((Int64)value);
			
			if (value is UInt64)
				WriteUInt64((UInt64)value);
			
			if (value is float)
				WriteFloat((float)value);
			
			if (value is double)
				WriteDouble((double)value);
			
			if (value is string)
				WriteString((string)value);
			
			if (value is DateTime)
				WriteDateTime((DateTime)value);

			if (value is UIN)
				WriteUIN((UIN)value);

			if (value is Guid)
				WriteGuid((Guid)value);

			if (value is byte[])
				WriteByteArray((byte[])value);

			if (value is UnityEngine.Vector2)
				WriteVector2((UnityEngine.Vector2)value);
			
			if (value is Vector3)
				WriteVector3((Vector3)value);
			
			if (value is Quaternion)
				WriteQuaternion((Quaternion)value);
			
			if (value is Matrix4x4)
				WriteMatrix4x4((Matrix4x4 )value);

			if (value is Vector4)
				WriteVector4((Vector4)value);

			if (value is Color)
				WriteColor((Color)value);

			if (value is Color32)
				WriteColor32((Color32)value);

			if (value is Rect)
				WriteRect((Rect)value);
		}

		/// <summary>
		/// Always 4 raw bytes. With pos 0, it appends and advances position. With any other pos, it
		/// overwrites a placeholder at that offset and leaves position alone. Placeholders always
		/// follow a header, so their offset is never 0.
		/// </summary>
		void writeLength(int sz, int pos = 0)
		{
			resize(4);
			if(pos==0)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(sz),0,buffer,position,4);	
				position +=4;
			}
			else{
				Buffer.BlockCopy(BitConverter.GetBytes(sz),0,buffer,pos,4);
			}
		}

		//ObjectHeader type: "*type*|type_additional"
		void writeObjectHeader(object obj){

			// The checks below must stay in the same order as in WriteObject2, so that each header
			// matches the body written after it. Null and a bare UnityEngine.Object write the pair
			// "null","null".
			if (obj == null || obj.GetType () == typeof (UnityObject))
			{
				WriteString ("null");
				WriteString ("null");
				return;
			}

			System.Type type=obj.GetType ();

			if (obj is ScriptableObject) {
				WriteString(type.FullName);
				WriteString("scriptableobject");
				return;
			}

			// A positive type ID selects the writeFieldValue body in WriteObject2. Its header is
			// the assembly-qualified name plus an empty tag.
			if (GObjectType.GetTypeID(obj.GetType ()) > 0) {
				WriteString(type.AssemblyQualifiedName);
				WriteString(string.Empty);
				return;
			}

			if (isUnityObject(type)) {
				WriteString(type.AssemblyQualifiedName);
				WriteString(string.Empty);
				return;
			}
			
			// The second string holds the enum value's ToString text: its name, or its number if
			// the value is undefined.
			if (type.IsEnum) {
				WriteString(type.AssemblyQualifiedName);
				WriteString(Enum.ToObject(obj.GetType(),obj).ToString());
				return;
			}

			// Any generic type whose lowercased name contains "list" takes this branch. Only the
			// first generic argument is recorded.
			if(type.IsGenericType && type.Name.ToLower().IndexOf("list")>-1)
			{
				string add = type.GetGenericArguments()[0].AssemblyQualifiedName;
				WriteString(add);

				// Compares the simple type name, so only exactly ScriptableObject gets the special
				// tag, not its subclasses.
				if(type.GetGenericArguments()[0].Name.ToLower()=="scriptableobject")
					WriteString("list_scriptableobject");
				else
					WriteString("list");

				return;
			}

			// Dictionaries write three strings: the key type, the tag, then the value type. The
			// tag depends only on the value type.
			if(type.IsGenericType && type.Name.ToLower().IndexOf("dictionary")>-1)
			{
				string add = type.GetGenericArguments()[0].AssemblyQualifiedName;
				WriteString(add);
				
				if(type.GetGenericArguments()[1].Name.ToLower()=="scriptableobject")
					WriteString("dictionary_scriptableobject");
				else
					WriteString("dictionary");

				add = type.GetGenericArguments()[1].AssemblyQualifiedName;
				WriteString(add);

				return;
			}
			
			if (type.IsArray) {
				WriteString(type.GetElementType().AssemblyQualifiedName);
				if(type.GetElementType().Name.ToLower()=="scriptableobject")
					WriteString("array_scriptableobject");
				else
					WriteString("array");
				return;
			}

			// A struct that matches none of the earlier branches writes no header. WriteObject2
			// also writes no body for it, so it adds no bytes.
			if (type.IsClass && GObjectType.GetTypeID(type) == 0) {
				WriteString(type.AssemblyQualifiedName);
				WriteString(string.Empty);
				return;
			}
		}
		
		public void WriteObject2(object obj){
			
			// Null writes only the "null","null" header and no body.
			writeObjectHeader (obj);

			if (obj == null)
				return;

			var type = obj.GetType();

			// Tested before isUnityObject because ScriptableObject derives from
			// UnityEngine.Object. Its fields are serialized here rather than replaced by a UIN.
			if (obj is ScriptableObject) {
				writeScriptObject(obj);
				return;
			}

			if (GObjectType.GetTypeID(type) > 0) {
				writeFieldValue(obj);
				return;
			}
			
			if (isUnityObject(type)) {
				writeUnityObject(obj);
				return;
			}
			
			if(type.IsGenericType && type.Name.ToLower().IndexOf("list")>-1){
				writeListObject(obj);
				return;
			}

			if(type.IsGenericType && type.Name.ToLower().IndexOf("dictionary")>-1){
				writeDictionaryObject(obj);
				return;
			}
			
			if (type.IsArray) {
				writeArrayObject(obj);
				return;
			}

			if (type.IsClass && GObjectType.GetTypeID(type) == 0) {
				writeSystemObject(obj);
				return;
			}
		}
		
		/// <summary>
		/// Writes the field name, a 4-byte length placeholder, then the value. It then patches the
		/// placeholder with the size of the value's header and body, so a reader can skip the
		/// field. The length excludes the name and the 4 length bytes themselves.
		/// </summary>
		void writeFieldObject(FieldInfo info,object obj)
		{
			WriteString (info.Name);

			int lengthPos = position;
			writeLength(0,0);

			int beginPoss = position;
			WriteObject2(obj);
			writeLength(position-beginPoss,lengthPos);
		}
		
		void writeUnityObject(object obj)
		{
			// A new UIN is made on every call. The same Unity object written twice gets two IDs
			// and two callback invocations.
			UIN uin = UIN.NewUin;
			WriteUIN(uin);
			
			// This is reached with an object of exactly type UnityEngine.Object, which is reported
			// as "NULL".
			if (obj == null || obj.GetType() == typeof(UnityObject)) 
			{
				addLibObject.Invoke(uin,null,"NULL");
			}
			else 
			{
				addLibObject.Invoke(uin,obj,obj.GetType().Name);
			}
		}
		
		void writeScriptObject(object obj)
		{
			
			int head = position;

			// The placeholder starts as the number of public fields, static ones included. It is
			// overwritten with the number actually written, because null fields are skipped.
			writeLength (obj.GetType ().GetFields ().Length);

			int count = 0;
			foreach (FieldInfo info in obj.GetType().GetFields()) {
				object value = info.GetValue (obj);
				
				if (value != null)
				{
					writeFieldObject(info, value);
					count ++;
				}
				else if (info.FieldType.IsEnum) {
					WriteString (info.FieldType.AssemblyQualifiedName);
					WriteString ("0");
				}
			}

			writeLength (count,head);
		}
		
		void writeSystemObject(object obj)
		{
			
			int head = position;

			writeLength (obj.GetType ().GetFields ().Length);

			int count = 0;
			foreach (FieldInfo info in obj.GetType().GetFields()) {
				object value = info.GetValue (obj);
				System.Type type = info.FieldType;
				// Fields typed as MethodInfo, FieldInfo or PropertyInfo are skipped. When an
				// ExecuteElementVariable or ExecuteElementFunction goes through this path, its
				// reflection members are left out, while values and names are kept.
				bool isNonserializeType = type == typeof(MethodInfo) || type == typeof(FieldInfo) || type == typeof(PropertyInfo);
				
				if (value != null && !isNonserializeType)
				{
					writeFieldObject (info , value);
					count ++;
				}
			}
			// Patches the count to the fields written. For example, 5 public fields with 2 null
			// leaves 3.
			writeLength (count, head);
		}
		
		void writeListObject(object obj)
		{
			// Each element goes through WriteObject2 with its own header, so elements of mixed
			// runtime types round-trip individually. A generic type that is not an IList writes a
			// count of 0.
			IList ilist = obj as IList;
			
			if (ilist == null)
				writeLength(0);
			else
				writeLength(ilist.Count);
			
			if (ilist != null){
				foreach (object i in ilist)
					WriteObject2 (i);
			}
		}

		void writeDictionaryObject(object obj)
		{
			// The count is not known until iteration ends, so a placeholder is written and patched
			// afterward. A type that is not an IDictionary keeps 0.
			int head = position;
			
			int count = 0;
			writeLength(count);
			
			IDictionary idic = obj as IDictionary;
			if (idic != null){
				foreach (DictionaryEntry entry in idic){
					WriteObject2 (entry.Key);
					WriteObject2 (entry.Value);

					count ++;
				}
			}

			writeLength (count, head);
		}
		
		void writeArrayObject(object obj)
		{
			// A count followed by each element, each with its own header. Multi-dimensional arrays
			// are flattened in enumeration order, with only the total length recorded.
			Array arr = obj as Array;
			
			if (arr == null)
				writeLength(0);
			else
			{
				writeLength(arr.Length);
				
				foreach (object i in arr)
					WriteObject2 (i);
			}
		}

		public static bool isUnityObject(System.Type t)
		{
			// AnimationCurve does not derive from UnityEngine.Object, so it needs this explicit
			// entry. The other listed types would also be caught by the base-type walk below.
			if (t  == typeof(UnityEngine.Object) || 
			    t == typeof (UnityEngine.AnimationCurve)|| 
			    t == typeof (UnityEngine.AnimationClip)|| 
			    t == typeof (UnityEngine.AudioClip)||
			    t == typeof (UnityEngine.GameObject)||
			    t == typeof (UnityEngine.Material)||
			    t == typeof (UnityEngine.Rigidbody)||
			    t == typeof (UnityEngine.Component)||
			    t == typeof (UnityEngine.Transform))
			{
				return true;
			}
			
			// The walk starts at the base type, so any class derived from UnityEngine.Object at
			// any depth counts as a Unity object.
			System.Type current = t.BaseType;
			while (current != null)
			{
				if (current != null)
				{
					if (current == typeof (UnityEngine.Object))
						return true;
				}
				current = current.BaseType;
			}
			
			return false;
		}
		
		/// <summary>
		/// Collects every exported subclass of baseClassType from the loaded assemblies, skipping
		/// the editor assemblies. The Contains check avoids duplicates and stops repeat recursion
		/// on a type already found.
		/// </summary>
		internal static void GetInheritedTypeFromAllAssemblies(System.Type baseClassType, List<System.Type> classes)
		{
			Assembly[] loadedAssemblies = System.AppDomain.CurrentDomain.GetAssemblies();
			
			foreach (Assembly a in loadedAssemblies){
				
				string name = a.GetName().Name;
				if (name == "UnityEditor" || name == "Assembly-CSharp-Editor-firstpass" || name == "Assembly-CSharp-Editor")
					continue;
				
				try{
					System.Type[] types = a.GetExportedTypes();
					foreach (System.Type type in types) {
						if (type.IsSubclassOf(baseClassType)) {
							if (!classes.Contains(type)){
								classes.Add(type);
								GetInheritedTypeFromAllAssemblies (type, classes);
							}
						}
					}
				}
				catch{};
			}
		}

		/// <summary>
		/// Ensures at least size free bytes after position. Small requests grow the buffer to
		/// position + 100000, and larger ones to position + size. For example, at position 99990 in
		/// a 100000-byte buffer, a 16-byte write finds 10 bytes free and reallocates to 199990.
		/// Only the used bytes are copied.
		/// </summary>
		void resize(int size)
		{
			if (buffer.Length-position < size)
			{
				byte[] b;
				if(size<BUFFER_BLOCK_SIZE)
				{
					b = new byte[position+BUFFER_BLOCK_SIZE];
				}
				else
				{
					b= new byte[position+size];
				}

				Buffer.BlockCopy(buffer,0,b,0,position);
				buffer = b;
			}			
		}
	}
}
