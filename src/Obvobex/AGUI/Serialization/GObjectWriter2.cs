using System;
using System.Text;
using System.Reflection;
#if UNITY_EDITOR
using UnityEditor;
#endif

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI;
namespace Obvobex.AGUI.Serialization
{
	public class GObjectWriter2 : IDisposable
	{
		const int BUFFER_BLOCK_SIZE = 100000;
		byte[] buffer;
		int position = 0;
		private GUnityAddLibObjectEvent addLibObject;
		
		
		public GObjectWriter2(GUnityAddLibObjectEvent evt)
		{
			this.addLibObject = evt;
			this.buffer = new byte[0];
		}
	
		
		public static int Version = 2;
		
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.buffer = null;
				this.position = 0;
			}

		}
		
		public byte[] ToArray()
		{
			if (position > buffer.Length)
				position = buffer.Length;
			var retval = new byte[position + sizeof(int)];
			Buffer.BlockCopy(BitConverter.GetBytes(Version), 0, retval, 0, sizeof(int));
			Buffer.BlockCopy(buffer, 0, retval, sizeof(int), position);
			return retval;
		}

		public override string ToString()
		{
			return Convert.ToBase64String(this.ToArray());
		}

		public void Dispose()
		{

			this.Dispose(true);
		}
		
		
		
		#region Write Value Types

		private void writeOptimized(byte[] b, byte zn)
		{
			byte offset = 0;
			for (int i = b.Length - 1; i >= 0; i--)
			{
				if (b[i] == 0)
					offset++;
				else
					break;
			}

			this.resize(b.Length - offset + 1);
			this.buffer[this.position] = (byte)(zn + b.Length - offset);
			this.position++;

			Buffer.BlockCopy(b, 0, this.buffer, this.position, b.Length - offset);
			this.position += b.Length - offset;
		}

		private void writeOptimizedInt64(Int64 value)
		{
			this.writeOptimized(BitConverter.GetBytes(unchecked((UInt64)(value < 0 ? -value : value))), (byte)(value < 0 ? 10 : 0));
		}

		private void writeOptimizedUInt64(UInt64 value)
		{
			this.writeOptimized(BitConverter.GetBytes(value), 0);
		}

		private void writeOptimizedInt32(int value)
		{
			this.writeOptimized(BitConverter.GetBytes(unchecked((uint)(value < 0 ? -value : value))), (byte)(value < 0 ? 10 : 0));
		}

		private void writeOptimizedUInt32(ulong value)
		{
			this.writeOptimized(BitConverter.GetBytes(value), 0);
		}
		
		private void writeFloat(float value)
		{
			this.resize(sizeof(float));
			Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buffer, this.position, sizeof(float));
			this.position += sizeof(float);
		}

		private void writeDouble(double value)
		{
			this.resize(sizeof(double));
			Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buffer, this.position, sizeof(double));
			this.position += sizeof(double);
		}
		
		
		
		public void WriteInt32(int value)
		{
			this.writeOptimizedInt32(value);
		}
		
		public void WriteUInt32(uint value)
		{
			this.writeOptimizedUInt32(value);
		}
		
		public void WriteInt64(long value)
		{
			this.writeOptimizedInt64(value);
		}
		
		public void WriteUInt64(ulong value)
		{
			this.writeOptimizedUInt64(value);
		}
		
		public void WriteFloat(float value)
		{
			this.writeFloat(value);
		}

		public void WriteDouble(double value)
		{
			this.writeDouble(value);
		}

		public void WriteByte(byte value)
		{
			this.resize(sizeof(byte));
			this.buffer[this.position] = value;
			this.position++;
		}
		
		public void WriteSByte(sbyte value)
		{
			this.resize(sizeof(sbyte));
			this.buffer[this.position] = BitConverter.GetBytes((short)value)[0];
			this.position++;
		}

		public void WriteInt16(Int16 value)
		{
			this.resize(sizeof(Int16));
			Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buffer, this.position, sizeof(Int16));
			this.position += sizeof(Int16);
		}

		public void WriteUInt16(UInt16 value)
		{
			this.resize(sizeof(UInt16));
			Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buffer, this.position, sizeof(UInt16));
			this.position += sizeof(UInt16);
		}

		public void WriteBool(bool value)
		{
			this.resize(sizeof(byte));
			if (value) this.buffer[this.position] = 1;
			else this.buffer[this.position] = 0;
			this.position++;
		}
		
		public void WriteUIN(UIN value)
		{
			this.writeOptimizedInt64(value.ToLong());
		}

		public void WriteGuid(Guid value)
		{
			this.resize(16);
			Buffer.BlockCopy(value.ToByteArray(), 0, this.buffer, this.position, 16);
			this.position += 16;
		}

		public void WriteDateTime(DateTime value)
		{
			this.writeOptimizedInt64(value.Ticks);
		}

		public void WriteString(string value)
		{
			var len = Encoding.UTF8.GetBytes(value);
			this.writeOptimizedInt32(len.Length);
			this.resize(len.Length);
			Buffer.BlockCopy(len, 0, this.buffer, this.position, len.Length);
			this.position += len.Length;
		}
		
		public void WriteByteArray(byte[] value)
		{
			this.writeOptimizedInt32(value.Length);
			this.resize(value.Length);
			Buffer.BlockCopy(value, 0, this.buffer, this.position, value.Length);
			this.position += value.Length;
		}
		
        public void WriteVector2(Vector2 value)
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
            this.WriteByte(value.r);
            this.WriteByte(value.g);
            this.WriteByte(value.b);
            this.WriteByte(value.a);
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
            writeFloat(value.m00); writeFloat(value.m01); writeFloat(value.m02); writeFloat(value.m03);
            writeFloat(value.m10); writeFloat(value.m11); writeFloat(value.m12); writeFloat(value.m13);
            writeFloat(value.m20); writeFloat(value.m21); writeFloat(value.m22); writeFloat(value.m23);
            writeFloat(value.m30); writeFloat(value.m31); writeFloat(value.m32); writeFloat(value.m33);
        }
		
		private void writeFieldValue(object value)
		{
			if (value is bool) this.WriteBool((bool)value); //sizeof(byte)
			if (value is byte) this.WriteByte((byte)value); //sizeof(byte)
			if (value is sbyte) this.WriteSByte((sbyte)value); //sizeof(byte)
			if (value is Int16) this.WriteInt16((Int16)value); //sizeof(short)
			if (value is UInt16) this.WriteUInt16((UInt16)value); //sizeof(short)
			if (value is int) this.WriteInt32((int)value);
			if (value is uint) this.WriteUInt32((uint)value);
			if (value is Int64) this.WriteInt64((Int64)value);
			if (value is UInt64) this.WriteUInt64((UInt64)value);
			if (value is float) this.WriteFloat((float)value); //sizeof(float)
			if (value is double) this.WriteDouble((double)value); //sizeof(double)
			if (value is string) this.WriteString((string)value); // length
			if (value is DateTime) this.WriteDateTime((DateTime)value);
			if (value is UIN) this.WriteUIN((UIN)value);
			if (value is Guid) this.WriteGuid((Guid)value); //16
			if (value is byte[]) this.WriteByteArray((byte[])value); //length
            if (value is Vector2) this.WriteVector2((Vector2)value);
            if (value is Vector3) this.WriteVector3((Vector3)value);
            if (value is Quaternion) this.WriteQuaternion((Quaternion)value);
            if (value is Matrix4x4) this.WriteMatrix4x4((Matrix4x4)value);

            if (value is Vector4) this.WriteVector4((Vector4)value);
            if (value is Color) this.WriteColor((Color)value);
            if (value is Color32) this.WriteColor32((Color32)value);
            if (value is Rect) this.WriteRect((Rect)value);
		}

		private void writeLength(int sz, int pos = 0)
		{
			resize(4);
			if (pos == 0)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(sz), 0, this.buffer, this.position, 4);
				this.position += 4;
			}
			else
				Buffer.BlockCopy(BitConverter.GetBytes(sz), 0, this.buffer, pos, 4);
		}
		
		#endregion
		
		#region Write Object
		
		private void writeObjectHeader(object obj)
		{
			if (obj == null || obj.GetType() == typeof(UnityEngine.Object))
			{
				this.WriteString("null");
				this.WriteString("null");
				return;
			}
			
			Type type = obj.GetType();
			if (obj is ScriptableObject)
			{
				this.WriteString(type.FullName);
				this.WriteString("scriptableobject");
			}
			else if (GObjectType.GetTypeID(obj.GetType()) > 0)
			{
				this.WriteString(type.AssemblyQualifiedName);
				this.WriteString(string.Empty);
			}
			else if (isUnityObject(type))
			{
				this.WriteString(type.AssemblyQualifiedName);
				this.WriteString(string.Empty);
			}
			else if (type.IsEnum)
			{
				this.WriteString(type.AssemblyQualifiedName);
				this.WriteString(System.Enum.ToObject(obj.GetType(), obj).ToString());
			}
			else if (type.IsGenericType && type.Name.ToLower().IndexOf("list") > -1)
			{
				string v = type.GetGenericArguments()[0].AssemblyQualifiedName;
				this.WriteString(v);
				if (type.GetGenericArguments()[0].Name.ToLower() == "scriptableobject")
					this.WriteString("list_scriptableobject");
				else
					this.WriteString("list");
			}
			else if (type.IsGenericType && type.Name.ToLower().IndexOf("dictionary") > -1)
			{
				
				string v = type.GetGenericArguments()[0].AssemblyQualifiedName;
				this.WriteString(v);
				if (type.GetGenericArguments()[1].Name.ToLower() == "scriptableobject")
					this.WriteString("dictionary_scriptableobject");
				else
					this.WriteString("dictionary");
				v = type.GetGenericArguments()[1].AssemblyQualifiedName;
				this.WriteString(v);
			}
			else if (type.IsArray)
			{
				this.WriteString(type.GetElementType().AssemblyQualifiedName);
				if (type.GetElementType().Name.ToLower() == "scriptableobject")
					this.WriteString("array_scriptableobject");
				else
					this.WriteString("array");
			}
			else if (type.IsClass)
			{
				if (GObjectType.GetTypeID(type) == 0)
				{
					this.WriteString(type.AssemblyQualifiedName);
					this.WriteString(string.Empty);
				}
			}
		}
		
		public void WriteObject2(object obj)
		{
			this.writeObjectHeader(obj);
			if (obj == null)
				return;
			Type type = obj.GetType();
			if (obj is ScriptableObject)
			{
				this.writeScriptObject(obj);
			}
			else if (GObjectType.GetTypeID(type) > 0)
			{
				this.writeFieldValue(obj);
			}
			else if (isUnityObject(type))
			{
				this.writeUnityObject(obj);
			}
			else if (type.IsGenericType && type.Name.ToLower().IndexOf("list") > -1)
			{
				this.writeListObject(obj);
			}
			else if (type.IsGenericType && type.Name.ToLower().IndexOf("dictionary") > -1)
			{
				this.writeDictionaryObject(obj);
			}
			else if (type.IsArray)
			{
				this.writeArrayObject(obj);
			}
			else if (type.IsClass)
			{
				if (GObjectType.GetTypeID(type) == 0)
				{
					this.writeSystemObject(obj);
				}
			}
		}
		
		
		private void writeFieldObject(FieldInfo info, object obj)
		{
			this.WriteString(info.Name);
			var sz1Pos = position;	
			this.writeLength(0, 0);
			var sz2Pos = position;	
			this.WriteObject2(obj);	
			this.writeLength(position - sz2Pos, sz1Pos);
		}

		private void writeUnityObject(object obj)
		{
			UIN uin = UIN.NewUin;
			this.WriteUIN(uin);
			if (obj == null || obj.GetType() == typeof(UnityEngine.Object))
				this.addLibObject(uin, null, "NULL");
			else this.addLibObject(uin, obj, obj.GetType().Name);
		}
		
		private void writeScriptObject(object obj)
		{
			var sz1Pos = position;	
			this.writeLength(obj.GetType().GetFields().Length);
			int sz = 0;
			foreach (FieldInfo info in obj.GetType().GetFields())
			{
				object value = info.GetValue(obj);
				if (value != null)
				{
					this.writeFieldObject(info, value);
					sz++;
				}
				else
				{
	                if (info.FieldType.IsEnum) 
					{
	                    this.WriteString(info.FieldType.AssemblyQualifiedName);
	                    this.WriteString("0");
	                }
				}
			}
			this.writeLength(sz, sz1Pos);

		}

		private void writeSystemObject(object obj)
		{
			var sz1Pos = position;	
			this.writeLength(obj.GetType().GetFields().Length);
			int sz = 0;
			foreach (FieldInfo info in obj.GetType().GetFields())
			{
				object value = info.GetValue(obj);
				Type fType = info.FieldType;
				bool isTypeProperty = fType == typeof(System.Reflection.MethodInfo) || fType == typeof(System.Reflection.FieldInfo) || fType == typeof(System.Reflection.PropertyInfo);
				
				if (value != null && !isTypeProperty)
				{
					this.writeFieldObject(info, value);
					sz++;
				}
			}
			this.writeLength(sz, sz1Pos);
		}
		
		private void writeListObject(object obj)
		{
			IList temp = obj as IList;
			if (temp == null)
				this.writeLength(0);
			else this.writeLength(temp.Count);
			if (temp != null)
				foreach (object value in temp)
					this.WriteObject2(value);
		}
		
		private void writeDictionaryObject(object obj)
		{
			var sz1Pos = position;	
			int sz = 0;
			this.writeLength(sz);
			IDictionary temp = obj as IDictionary;
			if (temp != null)
				foreach (DictionaryEntry de in temp)
				{
					this.WriteObject2(de.Key);
					this.WriteObject2(de.Value);
					sz++;
				}
			this.writeLength(sz, sz1Pos);
		}
		
		private void writeArrayObject(object obj)
		{
			Array temp = obj as Array;
			if (temp == null)
				this.writeLength(0);
			else
			{
				this.writeLength(temp.Length);
				foreach (object value in temp)
				{
					this.WriteObject2(value);
				}
			}
		}

		#endregion
		#region Extern Function
		
		public static bool isUnityObject(Type t)
		{
			if (t == typeof(UnityEngine.Object) ||
					t == typeof(UnityEngine.AnimationCurve) ||
					t == typeof(UnityEngine.AnimationClip) ||
					t == typeof(UnityEngine.AudioClip) ||
					t == typeof(UnityEngine.GameObject) ||
					t == typeof(UnityEngine.Material) ||
					t == typeof(UnityEngine.Rigidbody) ||
					t == typeof(UnityEngine.Component) ||
					t == typeof(UnityEngine.Transform))
				return true;

			Type bt = t.BaseType;
			while (bt != null)
			{
				if (bt == typeof(UnityEngine.Object))
					return true;
				bt = bt.BaseType;
			}
			

			return false;
		}
		#endregion
		
		#region Get All Types
		internal static void GetInheritedTypeFromAllAssemblies(Type baseClassType, List<Type> classes)
        {
            Assembly[] assembies = System.AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assembly in assembies)
			{
				string name = assembly.GetName().Name;
				if (name == "UnityEditor" ||
					name == "Assembly-CSharp-Editor-firstpass" ||
					name == "Assembly-CSharp-Editor")
					continue;
				try
				{
					Type[] types = assembly.GetExportedTypes();
					foreach (Type type in types)
					{
						if (type.IsSubclassOf(baseClassType) && !classes.Contains(type))
						{
							classes.Add(type);
							GetInheritedTypeFromAllAssemblies(type, classes);
						}
					}
				}
				catch
				{
				}
			}
        }
		#endregion
		
		#region Extern Function
		
		private void resize(int size)
		{
			if (this.buffer.Length - this.position < size)
			{
				byte[] sr = new byte[(size < BUFFER_BLOCK_SIZE) ? position+BUFFER_BLOCK_SIZE : position+ size];
				Buffer.BlockCopy(this.buffer, 0, sr, 0, this.position);
				this.buffer = sr;
			}

		}
		
		#endregion
	}
}
