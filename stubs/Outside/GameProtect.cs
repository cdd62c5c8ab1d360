// Stand-in for the anti-tamper library xmLibrary (GameProtect), not its code: it reads what it can
// of this build (the digest of the game's assembly; no package signature or native libraries exist
// here), and its local verification always reports the build as not genuine. Nothing passes it.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace xmLibrary
{
    public class GameProtect
    {
        public static GameProtect instance = new GameProtect();

        string classesMd5 = "";

        /// Takes the digest of the game's classes (the Assembly-CSharp file).
        public void SetClassMd5()
        {
            var game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp");
            string path = game == null ? "" : game.Location;
            classesMd5 = File.Exists(path) ? Convert.ToHexString(MD5.HashData(File.ReadAllBytes(path))).ToLowerInvariant() : "";
        }

        /// No package signature exists outside an Android package.
        public string GetSignatureMD5() { return ""; }

        public string GetClassesMD5Sb() { return classesMd5; }

        /// No native libraries are packed with this build.
        public string GetNativeLibsSb() { return ""; }

        /// True means a fake (tampered) build. The stand-in can vouch for nothing, so it is always true.
        public bool ToCheckVerificationLocal(string appId, string version, string signatureMd5, string classesMd5, string nativeLibs)
        {
            return true;
        }
    }
}
