/*
 * Represents a 64-bit identifier held as an 8-byte array, with its hex string, decimal string and
 * folded 32-bit hash cached whenever a constructor runs. NewUin packs a clock-derived second
 * count, low tick bits and a rolling counter into 8 bytes and shuffles them under a lock. Other
 * instances come from numbers, byte arrays, strings, MD5 digests or Guids. A default UIN has a
 * null array, and most members first replace it with 8 zero bytes, so it acts as the zero value.
 * Equality compares the 64-bit value, while comparisons with int use the folded hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using ACCESS.Core;

namespace ACCESS.Serialization
{

    [Serializable]
    public struct UIN : ISerializable
    {
        /// <summary>
        /// Shared by all NewUin calls and changed only inside the lock; after the first call it
        /// cycles through 0 to 65534.
        /// </summary>
        private static UInt16 counter;
        /// <summary>
        /// Low and high 32 bits of the value XORed together; returned by GetHashCode and by the int
        /// conversion.
        /// </summary>
        private int intUin;
        private string hexStrUin;
        private string decStrUin;
        private byte[] uin;

        /// <summary>
        /// Deserialization constructor paired with GetObjectData. It reads back the array stored
        /// under "uin" and rebuilds the caches from it.
        /// </summary>
        public UIN(SerializationInfo si, StreamingContext ctx)
        {
            uin = (byte[])si.GetValue("uin", typeof(byte[]));
            CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);
        }

        public UIN(UInt64 value)
        {
            uin = BitConverter.GetBytes(value);
            CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);
        }

        public UIN(byte[] value)
        {
            // A null or shorter array becomes 8 zero bytes. A longer array is kept as given, and
            // only its first 8 bytes are ever read.
            uin = (value != null && value.Length >= 8) ? value : new byte[8];
            CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);

        }

        /// <summary>
        /// небезопасный конструктор из возможно отрицательных чисел
        /// РЕКОМЕНДУЕТСЯ НЕ ИСПОЛЬЗОВАТЬ, число будет сдвинуто в положительную область
        /// </summary>
        public UIN(Int64 value)
        {
            // Reinterprets the bits rather than shifting them, so -1 becomes 0xFFFFFFFFFFFFFFFF
            // and ToLong still returns -1.
            uin = BitConverter.GetBytes(BitConverter.ToUInt64(BitConverter.GetBytes(value), 0));
            CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);
        }
        /// <summary>
        /// Guards counter and random, since System.Random is not safe for concurrent use.
        /// </summary>
        private static object newLocker = new Object();
        private static Random random = new Random();

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("uin", uin);
        }


        /// <summary>
        /// Builds every cached form from the first 8 bytes. For example, 0x0000000100000002 gives
        /// intUin 2 XOR 1 = 3, hex "0000000100000002" and decimal "4294967298".
        /// </summary>
        private static void CalculateAllHashes(byte[] bytes, out string hexStr, out string decStr, out int intUin)
        {
            UInt64 value = BitConverter.ToUInt64(bytes, 0);
            intUin = (int)(value ^ (value >> 32));
            hexStr = BitConverter.ToUInt64(bytes, 0).ToString("X").ToUpper();
            // Hex is left-padded to 16 digits, except zero, which stays "0"; LoadFromString treats
            // "0" as EmptyUin.
            if (hexStr != "0")
                while (hexStr.Length < 16)
                    hexStr = "0" + hexStr;
            decStr = BitConverter.ToUInt64(bytes, 0).ToString();
        }

        public static UIN EmptyUin
        {
            get
            {
                UIN uin = new UIN(0);
                return uin;
            }
        }

        public static UIN NewUin
        {
            get
            {
                return UIN.newUin();
            }
        }

        /// <summary>
        /// Bytes 0-3 hold a second count since 2010 that treats every year as 365 days and every
        /// month as 30 days. Bytes 4-5 hold the first two bytes of DateTime.Now.Ticks, and bytes
        /// 6-7 hold the counter. The 8 bytes are then shuffled, so results are not ordered by time.
        /// </summary>
        private static UIN newUin()
        {
            lock (newLocker)
            {
                uint seconds = 0;
                UInt16 ticks = 0;

                seconds = (uint)(((((((DateTime.Now.Year - 2010) * 365) + (DateTime.Now.Month * 30) + DateTime.Now.Day) * 24) + DateTime.Now.Hour) * 60 + DateTime.Now.Minute) * 60 + DateTime.Now.Second);
                ticks = BitConverter.ToUInt16(BitConverter.GetBytes(DateTime.Now.Ticks), 0);

                if (counter >= UInt16.MaxValue - 1)
                    counter = 0; else
                    counter++;

                byte[] bytes = new byte[8];
                Buffer.BlockCopy(BitConverter.GetBytes(seconds), 0, bytes, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(ticks), 0, bytes, 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(counter), 0, bytes, 6, 2);

                byte[] res = new byte[8];
                List<byte> temp = new List<byte>(bytes);
                // Each output byte is drawn at a random index from the bytes still left and then
                // removed, giving a random permutation of all 8 bytes.
                for (int i = 0; i < 8; i++)
                {
                    int rand = random.Next(8 - i);
                    res[i] = temp[rand];
                    temp.RemoveAt(rand);
                }

                UIN uin = new UIN(res);
                return uin;
            }
        }

        public override int GetHashCode()
        {
            // A default UIN has intUin 0, which equals the hash of the zero value, so default and
            // EmptyUin hash alike.
            if (uin == null)
                uin = new byte[8];

            return intUin;
        }

        public override bool Equals(object obj)
        {
            if ((obj is UIN))
            {
                if (uin == null)
                {
                    uin = new byte[8];
                }

                // Compares the full 64-bit values; null or any non-UIN object gives false.
                return (BitConverter.ToUInt64(uin, 0) == ((UIN)obj).ToULong());
            }
            else
                return false;
        }

        public byte[] ToBytes()
        {
            // Returns the stored array itself rather than a copy.
            if (uin == null)
                uin = new byte[8];

            return uin;
        }

        public ulong ToULong()
        {
            if (uin == null)
                uin = new byte[8];

            return BitConverter.ToUInt64(uin, 0);
        }

        public long ToLong()
        {
            if (uin == null)
                uin = new byte[8];

            return BitConverter.ToInt64(uin, 0);
        }

        /// <summary>
        /// Inputs that are null, empty, "0" or shorter than 5 characters give EmptyUin. Other text
        /// is first tried as decimal, unless it is exactly 16 characters and starts with '0'. If
        /// that yields 0, text of 5-15 characters is left-padded to 16 characters. Any text of 16
        /// or more then has braces and dashes removed, and its first 16 characters are parsed as
        /// hex. So "12345" gives 12345, and "ABCDE" becomes "00000000000ABCDE" and gives 0xABCDE.
        /// </summary>
        public static UIN LoadFromString(string s)
        {
            if (s == null || s == String.Empty || s == "0" || s.Length < 5)
                return EmptyUin;

            UInt64 value = 0;
            if (s.Length != 16 || s[0] != '0')
                UInt64.TryParse(s, out value);
            if (value == 0 && s.Length > 4 && s.Length < 16)
            {
                while (s.Length < 16)
                    s = "0" + s;
            }

            if (s.Length >= 16 && value == 0)
            {
                s = s.Replace("{", String.Empty);
                s = s.Replace("}", String.Empty);
                s = s.Replace("-", String.Empty);
                s = s.Substring(0, 16);
                // A failed hex parse leaves value at 0, so unparseable text yields the zero UIN
                // rather than an exception.
                UInt64.TryParse(
                                            s,
                                            System.Globalization.NumberStyles.HexNumber,
                                            System.Globalization.CultureInfo.CurrentCulture,
                                            out value
                                        );
            }

            return new UIN(value);
        }

        public static UIN LoadFromBytes(byte[] b)
        {
            // Unlike the byte[] constructor, this accepts only arrays of exactly 8 bytes.
            if (b != null && b.Length == 8)
            {
                return new UIN(b);
            }
            else
                return UIN.EmptyUin;
        }

        public string ToOptimisedString()
        {
            if ((this.uin == null) || BitConverter.ToUInt64(this.uin, 0) == 0)
            {
                return "0";
            }
            else
                return this.ToHexString();
        }

        public override string ToString()
        {
            return this.ToHexString();
        }

        public string ToDecString()
        {
            if (uin == null)
                uin = new byte[8];
            // The caches are null only in a default UIN, so they are built on first use.
            if (decStrUin == null)
                CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);

            return decStrUin;
        }

        public string ToHexString()
        {
            if (uin == null)
                uin = new byte[8];
            if (hexStrUin == null)
                CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);

            return hexStrUin;
        }

        public byte[] GetBytes()
        {
            if (uin == null)
                uin = new byte[8];

            return uin;
        }


        public void Serialize(BinaryWriter bw)
        {
            if (uin == null)
                uin = new byte[8];

            // Writes one 8-byte UInt64, which Deserialize reads back with ReadUInt64 before
            // rebuilding the caches.
            bw.Write(BitConverter.ToUInt64(uin, 0));
        }


        public void Deserialize(BinaryReader br)
        {
            uin = BitConverter.GetBytes(br.ReadUInt64());
            CalculateAllHashes(uin, out hexStrUin, out decStrUin, out intUin);
        }

        /// <summary>
        /// The digest goes through the byte[] constructor, which reads its first 8 bytes, or gives
        /// zero if there are fewer than 8.
        /// </summary>
        public static UIN MD5String(string value)
        {
            if (value == null || value == string.Empty)
                return EmptyUin;
            else
                return new UIN(MD5Core.GetHash(value));
        }

        /// <summary>
        /// Only null counts as empty; an empty array is still hashed.
        /// </summary>
        public static UIN MD5Array(byte[] value)
        {
            if (value == null)
                return EmptyUin;
            else
                return new UIN(MD5Core.GetHash(value));

        }

        public static UIN MD5File(string fileName)
        {
            if (File.Exists(fileName))
            {
                // The whole file is read into memory in a single buffer sized to its length.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] b = new byte[fs.Length];
                    fs.Read(b, 0, b.Length);
                    return new UIN(MD5Core.GetHash(b));
                }
            }
            else
                return EmptyUin;
        }

        //---------------- implicit ----------------
        public static implicit operator byte[](UIN value)
        {
            // Returns the stored array itself; for a default UIN this is null, because this
            // operator does not substitute zeros the way ToBytes does.
            return value.uin;
        }

        public static implicit operator String(UIN value)
        {
            return value.ToHexString();
        }

        public static implicit operator UIN(String value)
        {
            return LoadFromString(value);
        }

        public static implicit operator UIN(Int64 value)
        {
            return new UIN(value);
        }

        public static implicit operator Guid(UIN value)
        {
            // Guid bytes 0-7 are the UIN bytes in order, and bytes 8-15 reuse UIN bytes
            // 3,2,5,6,1,0,7,6. Converting back keeps only Guid bytes 0-7, so the round trip
            // restores the original value.
            byte[] b = value.ToBytes();
            byte[] g = new byte[16];
            g[0] = b[0];
            g[1] = b[1];
            g[2] = b[2];
            g[3] = b[3];
            g[4] = b[4];
            g[5] = b[5];
            g[6] = b[6];
            g[7] = b[7];
            g[8] = b[3];
            g[9] = b[2];
            g[10] = b[5];
            g[11] = b[6];
            g[12] = b[1];
            g[13] = b[0];
            g[14] = b[7];
            g[15] = b[6];
            return new Guid(g);
        }

        public static implicit operator UIN(Guid value)
        {
            // Guid bytes 8-15 are dropped, so Guids that differ only there map to the same UIN.
            byte[] b = value.ToByteArray();
            byte[] uin = new byte[8];
            uin[0] = b[0];
            uin[1] = b[1];
            uin[2] = b[2];
            uin[3] = b[3];
            uin[4] = b[4];
            uin[5] = b[5];
            uin[6] = b[6];
            uin[7] = b[7];
            return new UIN(uin);
        }

        public static implicit operator Int32(UIN uin)
        {
            // Yields the folded hash rather than the numeric value: 0x0000000100000002 converts to
            // 3.
            return uin.GetHashCode();
        }

        //---------------- operators + ----------------
        public static UIN operator +(UIN uin1, UIN uin2)
        {
            // Combines the bytes with XOR rather than arithmetic addition, so a + a is zero and a
            // + EmptyUin is a.
            byte[] b1 = uin1.GetBytes();
            byte[] b2 = uin2.GetBytes();
            byte[] res = new byte[8];
            for (int i = 0; i < 8; i++)
                res[i] = (byte)(b1[i] ^ b2[i]);
            return new UIN(res);
        }

        public static String operator +(String str1, UIN uin2)
        {
            return str1 + uin2.ToHexString();
        }

        // --------------- operators != ----------------
        public static bool operator !=(UIN uin1, UIN uin2)
        {
            return (uin1.ToULong() != uin2.ToULong());
        }

        public static bool operator ==(UIN uin1, UIN uin2)
        {
            return (uin1.ToULong() == uin2.ToULong());
        }

        public static bool operator !=(int uin1, UIN uin2)
        {
            // The int overloads compare against the folded hash, so many different UINs equal the
            // same int; for example, UIN 0x0000000100000002 == 3 is true.
            return (uin1 != uin2.GetHashCode());
        }

        public static bool operator ==(int uin1, UIN uin2)
        {
            return (uin1 == uin2.GetHashCode());
        }


        public static bool operator !=(UIN uin1, int uin2)
        {
            return (uin1.GetHashCode() != uin2);
        }

        public static bool operator ==(UIN uin1, int uin2)
        {
            return (uin1.GetHashCode() == uin2);
        }
    }
}
