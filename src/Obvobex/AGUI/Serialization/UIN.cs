/*
 * Wraps an 8-byte array as a 64-bit identifier, with generation, hashing, parsing, formatting and
 * conversions to numbers, strings and Guid. Most members read the bytes through BitConverter as a
 * ulong, so they all share one native byte order. A null array, as in a default struct, counts as
 * zero, and most members replace it in place with a zero array before use. New values combine a
 * rough time count, low tick bits and a wrapping counter, then shuffle the bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using ACCESS.Core;
	
namespace Obvobex.AGUI.Serialization
{
	[Serializable]
	public struct UIN : ISerializable
	{
		/// <summary>
		/// Always read as 8 bytes from offset 0; a longer array given to the byte[] constructor
		/// keeps its extra bytes, and ToBytes returns them.
		/// </summary>
		private byte[] uin;

		#region Data Constructors

		public UIN (SerializationInfo si, StreamingContext ctx)
		{ this.uin = (byte[])si.GetValue ("uin", typeof (byte[])); }

		public UIN (ulong value)
		{ uin = BitConverter.GetBytes(value); }

		/// <summary>
		/// Reinterprets the signed bits as unsigned, so -1 becomes all bytes 0xFF.
		/// </summary>
		public UIN (long value)
		{ uin = BitConverter.GetBytes(BitConverter.ToUInt64(BitConverter.GetBytes(value), 0)); }
		
		/// <summary>
		/// Null or arrays shorter than 8 bytes become zero; a valid array is stored by reference,
		/// so later writes to it change this value.
		/// </summary>
		public UIN (byte[] value)
		{ uin = (value != null && value.Length >= 8) ? value : new byte[8]; }

		#endregion
		#region Generators

		/// <summary>
		/// The lock in newUin guards counter and random across threads.
		/// </summary>
		static object		newLocker = new object();
		private static ushort counter = 0;
		static Random		random = new Random();

		void ISerializable.GetObjectData (SerializationInfo info, StreamingContext ctx)
		{ info.AddValue ("uin", this.uin); }

		public static UIN EmptyUin
		{ get { return new UIN(0L); } }

		public static UIN NewUin
		{ get { return newUin(); } }

		private static UIN newUin()
		{
			lock(newLocker)
			{
				// Rough seconds count using 30-day months and 365-day years, cast to uint and
				// stored in bytes 0 to 3.
				uint   time  = (uint)((DateTime.Now.Year - 2010) * 365 * 24 * 60 * 60 +
									  DateTime.Now.Month * 30 * 24 * 60 * 60 +
									  DateTime.Now.Day * 24 * 60 * 60 +
									  DateTime.Now.Hour * 60 * 60 +
									  DateTime.Now.Minute * 60 +
									  DateTime.Now.Second);
				// The low 16 bits of the current tick count, stored in bytes 4 and 5.
				ushort	  ticks = BitConverter.ToUInt16(BitConverter.GetBytes(DateTime.Now.Ticks), 0);
				// Counts 1 to 65534 and then wraps to 0, so it never reaches 65535; it fills bytes
				// 6 and 7.
				if (counter >= ushort.MaxValue - 1)
				{ counter = 0; }
				else
				{ counter++; }
			
				byte[]	  initial = new byte[8];
				Buffer.BlockCopy(BitConverter.GetBytes(time),    0, initial, 0, 4);
				Buffer.BlockCopy(BitConverter.GetBytes(ticks),      0, initial, 4, 2);
				Buffer.BlockCopy(BitConverter.GetBytes(counter), 0, initial, 6, 2);
			
				// Random permutation: each step takes one of the remaining bytes, so the result
				// does not keep the layout above.
				byte[]			result = new byte[8];
				List<byte> tmp = new List<byte>(initial);
				for (int i = 0; i < 8; i++) 
				{ 
					int next = random.Next (8 - i); 
					result [i] = tmp [next];
					tmp.RemoveAt(next);
				}
				return new UIN(result); 
			}
		}

		#endregion

		#region System.Object Overrides

		/// <summary>
		/// Folds the high and low 32-bit halves together with XOR.
		/// </summary>
		public override int GetHashCode()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			ulong v = BitConverter.ToUInt64(this.uin, 0);
			return (int)v ^ (int)(v >> 32);
		}

		public override bool Equals(object obj)
		{
			if (obj is UIN)
			{
				if (this.uin == null)
				{ this.uin = new byte[8]; }

				return (BitConverter.ToUInt64(this.uin, 0) == ((UIN)obj).ToULong());
			}
			return false;
		}

		#endregion		

		#region Convertors

		/// <summary>
		/// Returns the stored array itself, so writing to it changes this value.
		/// </summary>
		public byte[] ToBytes()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			return this.uin;
		}

		public ulong ToULong()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			return BitConverter.ToUInt64(this.uin, 0);
		}
		public long ToLong()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			return BitConverter.ToInt64(this.uin, 0);
		}
		#endregion

		/// <summary>
		/// Strings shorter than 5 characters give EmptyUin; a decimal string parses directly, so
		/// "123456" yields 123456, but 16 characters with a leading 0 are ToHexString's padded hex.
		/// </summary>
		public static UIN LoadFromString(string s)
		{
			if (s == null || s == string.Empty
			    || s == "0" || s.Length < 5)
			{ return EmptyUin; }
			
			ulong result;
			result = 0;
			if (s.Length != 16 || s[0] != '0')
			{ ulong.TryParse(s, out result); }
			// When decimal parsing gives 0, strings of 5 to 15 characters are left-padded with
			// zeros to 16 and fall through to the hex branch, so "ABCDE" becomes hex
			// 00000000000ABCDE.
			if (result == 0 && s.Length > 4 && s.Length < 16)
			{ while(s.Length < 16)
				{ s = "0" + s; } }
				
			// Braces and hyphens are removed and only the first 16 hex digits are kept, so a
			// Guid-style string yields its leading 64 bits; unparsable text gives 0.
			if (s.Length >= 16 && result == 0)
			{ s = s.Replace("{", string.Empty);
			  s = s.Replace("}", string.Empty);
			  s = s.Replace("-", string.Empty);
			  s = s.Substring(0, 16);
			  ulong.TryParse(s, NumberStyles.HexNumber, 
						   CultureInfo.CurrentCulture, out result); }
			return new UIN(result);
		}
	
		public static UIN LoadFromBytes(byte[] b)
		{
			if (b != null && b.Length == 8)
			{ return new UIN(b); }
			return EmptyUin;
		}

		/// <summary>
		/// Returns "0" for a null or zero value without replacing the array.
		/// </summary>
		public string ToOptimisedString()
		{
			if (this.uin == null || BitConverter.ToUInt64(this.uin, 0) == 0)
			{ return "0"; }
			return this.ToHexString();
		}
		
		public override string ToString()
		{ return this.ToHexString();}
		
		public string ToDecString()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			return BitConverter.ToUInt64(this.uin, 0).ToString();
		}

		public string ToHexString()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			// Nonzero values are left-padded to 16 digits, while zero stays "0"; for example, 255
			// gives "00000000000000FF".
			string value = BitConverter.ToUInt64(this.uin, 0).ToString("X").ToUpper();
			if (value != "0")
			{
				while(value.Length < 16)
				{ value = "0" + value; }
			}
			return value;
		}
		
		public byte[] GetBytes()
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			return this.uin;
		}
		
		public void Serialize(BinaryWriter bw)
		{
			if (this.uin == null)
			{ this.uin = new byte[8]; }
			bw.Write(BitConverter.ToUInt64(this.uin, 0));
		}
		
		public void Deserialize(BinaryReader br)
		{ this.uin = BitConverter.GetBytes(br.ReadUInt64()); }

		/// <summary>
		/// Null or empty input gives EmptyUin; otherwise the hash array is stored, and only its
		/// first 8 bytes are read.
		/// </summary>
		public static UIN MD5String(string value)
		{
			if (value != null && value != string.Empty)
			{ return new UIN(MD5Core.GetHash(value)); }
			return EmptyUin;
		}
		
		public static UIN MD5Array(byte[] value)
		{
			if (value != null)
			{ return new UIN(MD5Core.GetHash(value)); }
			return EmptyUin;
		}
		
		/// <summary>
		/// A missing file gives EmptyUin; otherwise the whole file is read in a single Read call
		/// and hashed.
		/// </summary>
		public static UIN MD5File (string fileName)
		{
			if (File.Exists(fileName))
			{ using (FileStream fStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{ byte[] b = new byte[fStream.Length];
					fStream.Read(b, 0, b.Length);
					return new UIN(MD5Core.GetHash(b)); } }
			return EmptyUin;
		}
		#region implicit convertors

		/// <summary>
		/// Returns the stored array, which is null for a default struct, since this operator does
		/// not replace it.
		/// </summary>
		public static implicit operator byte[] (UIN value)
		{ return value.uin; }
		
		public static implicit operator string (UIN value)
		{ return value.ToHexString(); }

		
		public static implicit operator UIN (string value)
		{ return LoadFromString(value); }
		
		public static implicit operator UIN (long value)
		{ return new UIN(value); }

		/// <summary>
		/// Fills the 16 Guid bytes from the 8 identifier bytes, with the first 8 in order; the
		/// reverse operator takes those first 8 back, so a round trip through Guid keeps the value.
		/// </summary>
		public static implicit operator Guid (UIN value)
		{
			byte[] b = value.ToBytes();
			byte[] b_forguid = new byte[]
			{
				b[  0]
				,b[  1]
				,b[  2]
				,b[  3]
				
				
				,b[  4]
				,b[  5]
				,b[  6]
				,b[  7]
				
				,b[  3]
				,b[  2]
				,b[  5]
				,b[  6]
				
				,b[  1]
				,b[  0]
				
				
				,b[  7]
				,b[  6]
			};
			return new Guid(b_forguid);
		}

		public static implicit operator UIN (Guid value)
		{ 
			byte[] b = value.ToByteArray();
			byte[] d = new byte[]
			{
				b[  0]
				,b[  1]
				,b[  2]
				,b[  3]
				,b[  4]
				,b[  5]
				,b[  6]
				,b[  7]
			};
			return new UIN(d);
		}

		#endregion
		#region Arithmetic Operators
		/// <summary>
		/// Addition is bytewise XOR, so a + a is zero and a + EmptyUin is a.
		/// </summary>
		public static UIN operator + (UIN uin1, UIN uin2)
		{
			byte[] result = new byte[8];
			byte[] uin1B = uin1.GetBytes();
			byte[] uin2B = uin2.GetBytes();
			for (int i = 0; i < 8; i++)
			{ result[i] = (byte)(uin1B[i] ^ uin2B[i]); }
			return new UIN(result);
		}
		
		public static string operator + (string str1, UIN uin2)
		{ return str1 + (string)uin2; }
		#endregion
		
		/// <summary>
		/// Compares the 64-bit values, in line with Equals and GetHashCode.
		/// </summary>
		public static bool operator != (UIN uin1, UIN uin2)
		{ return !(uin1.ToULong() == uin2.ToULong()); }

		public static bool operator == (UIN uin1, UIN uin2)
		{ return uin1.ToULong() == uin2.ToULong(); }
	}
}
