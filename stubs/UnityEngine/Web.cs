// Stand-in for the Unity engine (not Unity's code): WWW and WWWForm, and AndroidJavaClass/Object.
// There is no network: WWW reads file:// URLs and what the host registered (Player.RegisterUrl);
// Java calls go to what the host set as the app's Java side (Player.java).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string field, byte[] data, string fileName, string mimeType)> files =
            new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            files.Add((fieldName, contents, fileName, mimeType));
        }
    }

    public sealed class WWW : IAsyncWait
    {
        readonly byte[] content;

        public WWW(string url) : this(url, (WWWForm)null) { }

        /// <summary>
        /// The form is accepted but never read, so nothing is posted. Unity's WWW sends a form as a
        /// POST request.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            if (Player.urls.TryGetValue(url, out byte[] registered)) content = registered;
            else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = new Uri(url).LocalPath;
                if (File.Exists(path)) content = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            else error = "Cannot resolve destination host";
        }

        /// <summary>
        /// This is always true because the constructor has already read everything. Unity's WWW
        /// starts unfinished and completes its download later, so code that waits on isDone never
        /// waits here.
        /// </summary>
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        internal byte[] bytes { get { return content ?? new byte[0]; } }
        public int size { get { return bytes.Length; } }

        /// Nothing native is held by this player's request.
        public void Dispose() { }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// The downloaded PNG as a texture; data that is no PNG gives Unity's small 8x8 placeholder.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = Png.Decode(bytes);
                return tex ?? new Texture2D(8, 8);
            }
        }
    }

    /// Reads 8-bit, non-interlaced PNGs (grey, grey+alpha, RGB, RGBA).
    static class Png
    {
        internal static Texture2D Decode(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data.Length < 8 || !data.Take(8).SequenceEqual(signature)) return null;
            int w = 0, h = 0, colorType = 0, pos = 8;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                int body = pos + 8;
                if (len < 0 || body + len > data.Length) return null;
                if (type == "IHDR")
                {
                    w = (data[body] << 24) | (data[body + 1] << 16) | (data[body + 2] << 8) | data[body + 3];
                    h = (data[body + 4] << 24) | (data[body + 5] << 16) | (data[body + 6] << 8) | data[body + 7];
                    if (data[body + 8] != 8 || data[body + 12] != 0) return null;
                    colorType = data[body + 9];
                }
                else if (type == "IDAT") idat.Write(data, body, len);
                else if (type == "IEND") break;
                pos = body + len + 4;
            }
            int channels = colorType == 0 ? 1 : colorType == 4 ? 2 : colorType == 2 ? 3 : colorType == 6 ? 4 : 0;
            if (w <= 0 || h <= 0 || channels == 0) return null;

            var raw = new MemoryStream();
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] r = raw.ToArray();
            int stride = w * channels;
            if (r.Length < h * (stride + 1)) return null;
            var prev = new byte[stride];
            var tex = new Texture2D(w, h);
            for (int y = 0; y < h; y++)
            {
                int filter = r[y * (stride + 1)];
                var line = new byte[stride];
                Array.Copy(r, y * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    line[i] = (byte)(line[i] + add);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    byte cr = line[o], cg = channels >= 3 ? line[o + 1] : cr, cb = channels >= 3 ? line[o + 2] : cr;
                    byte ca = channels == 4 ? line[o + 3] : channels == 2 ? line[o + 1] : (byte)255;
                    tex.SetPixel(x, h - 1 - y, new Color32(cr, cg, cb, ca));
                }
                prev = line;
            }
            return tex;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        /// Calls the method on the app's Java side (what the host set as Player.java).
        public void Call(string methodName, params object[] args)
        {
            if (Player.java != null) Player.java(className, methodName, args);
            else Debug.Log("AndroidJavaObject " + className + "." + methodName + ": no Java side on this player");
        }

        /// A static Java object field gives a Java object; other static fields have no Java side here.
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }

        /// Nothing is held on the Java side here.
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
