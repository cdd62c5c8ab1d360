// The two GUI framework cores (ACCESS and Obvobex.AGUI): object-graph serialization, UIN
// ids, BMFont fonts, GUI atlases and the texture packer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ACCESS.Action;
using AccessBmFont;
using AccessGUIAtlas;
using AccessTexturePacker;
using UnityEngine;
using Xunit;
using AWriter = ACCESS.Serialization.GObjectWriter2;
using AReader = ACCESS.Serialization.GObjectReader2;
using AUin = ACCESS.Serialization.UIN;
using OWriter = Obvobex.AGUI.Serialization.GObjectWriter2;
using OReader = Obvobex.AGUI.Serialization.GObjectReader2;
using OUin = Obvobex.AGUI.Serialization.UIN;
using OState = Obvobex.AGUI.FSM.FSMStates;

/// <summary>
/// Each test runs the same data through the ACCESS and the Obvobex serializer, and each reader
/// reads the bytes its own writer produced.
/// </summary>
public class GuiSerializationTests : PlayerTest
{
    [Fact]
    public void WritersTakeTheSmallestIntegers()
    {
        var a = new AWriter(null);
        var o = new OWriter(null);
        a.WriteInt32(int.MinValue);
        a.WriteInt64(long.MinValue);
        o.WriteInt32(int.MinValue);
        o.WriteInt64(long.MinValue);

        var ar = new AReader(a.ToArray());
        var or = new OReader(o.ToArray());
        Assert.Equal((int.MinValue, long.MinValue), (ar.ReadInt32(), ar.ReadInt64()));
        Assert.Equal((int.MinValue, long.MinValue), (or.ReadInt32(), or.ReadInt64()));
    }

    /// <summary>
    /// The LinkedList sits between two plain fields, so a reader that cannot set it must still
    /// reach last.
    /// </summary>
    public class Queued { public int first; public LinkedList<string> names; public int last; }

    [Fact]
    public void AFieldTheReaderCannotSetDoesNotLoseTheFieldsAfterIt()
    {
        var record = new Queued { first = 7, names = new LinkedList<string>(new[] { "a" }), last = 9 };
        var a = new AWriter(null);
        var o = new OWriter(null);
        a.WriteObject2(record);
        o.WriteObject2(record);

        // Only first and last are compared (7 and 9); the state of names after reading is not
        // checked.
        foreach (Queued read in new[] { (Queued)new AReader(a.ToArray()).ReadObject2(), (Queued)new OReader(o.ToArray()).ReadObject2() })
            Assert.Equal((7, 9), (read.first, read.last));
    }

    [Fact]
    public void ReadersRebuildArraysOfScriptableObjectsAndOfArrays()
    {
        var a = new AWriter(null);
        var o = new OWriter(null);
        // Two values are written one after the other into one stream: an array holding one new
        // ScriptableObject and a jagged int array.
        foreach (object value in new object[] { new[] { ScriptableObject.CreateInstance<ScriptableObject>() }, new[] { new[] { 1, 2 }, new[] { 3 } } })
        {
            a.WriteObject2(value);
            o.WriteObject2(value);
        }

        // Each delegate is bound to its own reader, so calling read() twice reads that stream's
        // two values in the order they were written.
        foreach (Func<object> read in new Func<object>[] { new AReader(a.ToArray()).ReadObject2, new OReader(o.ToArray()).ReadObject2 })
        {
            Assert.NotNull(Assert.IsType<ScriptableObject[]>(read())[0]);
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, read());
        }
    }

    // The records here are the ACCESS execute elements that AccessActionExecute stores (nested classes in lists, object values).
    static List<ExecuteElement> Record()
    {
        // Covers a negative float, an enum, a Vector3, a Color, bytes including 0 and 200, a
        // string list with an empty entry, ints beyond one byte, an enum list with NONE, and a
        // long below the int range.
        var call = new ExecuteElementFunction { Name = "Fire", hash = "h1", showInInspector = false };
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "speed", argumentType = "System.Single", argumentValue = -2.5f });
        // argumentType is left unset here on purpose; after reading it must still be null.
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "state", argumentValue = OState.AIM_ON });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "at", argumentValue = new Vector3(1, -2, 3) });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "tint", argumentValue = new Color(0.5f, 0.25f, 1, 1) });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "blob", argumentValue = new byte[] { 0, 1, 200, 0 } });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "names", argumentValue = new List<string> { "geo_1", "", "geo_3" } });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "steps", argumentValue = new[] { -300, 0, 70000 } });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "states", argumentValue = new List<OState> { OState.SOUND_ON, OState.NONE } });
        call.argumentList.Add(new ExecuteElementArgument { argumentName = "far", argumentValue = -5000000000L });
        var set = new ExecuteElementVariable { Name = "level", variableTypeName = "System.String", variableValue = "Level_3_1" };
        return new List<ExecuteElement> { call, set };
    }

    static void AssertSameRecord(object read)
    {
        // Checks the concrete runtime type of every element and value, not just equality of the
        // printed text.
        var list = Assert.IsType<List<ExecuteElement>>(read);
        var call = Assert.IsType<ExecuteElementFunction>(list[0]);
        Assert.Equal(new object[] { "Fire", "h1", false }, new object[] { call.Name, call.hash, call.showInInspector });
        Assert.Equal("speed", call.argumentList[0].argumentName);
        Assert.Equal("System.Single", call.argumentList[0].argumentType);
        Assert.Equal(-2.5f, call.argumentList[0].argumentValue);
        Assert.Null(call.argumentList[1].argumentType);
        Assert.Equal(OState.AIM_ON, call.argumentList[1].argumentValue);
        Assert.Equal(new Vector3(1, -2, 3), call.argumentList[2].argumentValue);
        Assert.Equal(new Color(0.5f, 0.25f, 1, 1), call.argumentList[3].argumentValue);
        Assert.Equal(new byte[] { 0, 1, 200, 0 }, call.argumentList[4].argumentValue);
        Assert.Equal(new List<string> { "geo_1", "", "geo_3" }, call.argumentList[5].argumentValue);
        Assert.Equal(new[] { -300, 0, 70000 }, call.argumentList[6].argumentValue);
        Assert.Equal(new List<OState> { OState.SOUND_ON, OState.NONE }, call.argumentList[7].argumentValue);
        Assert.Equal(-5000000000L, call.argumentList[8].argumentValue);
        var set = Assert.IsType<ExecuteElementVariable>(list[1]);
        Assert.Equal(new object[] { "level", "System.String", "Level_3_1" }, new object[] { set.Name, set.variableTypeName, set.variableValue });
    }

    [Fact]
    public void AccessWriterAndReaderRoundTripARecordList()
    {
        var writer = new AWriter(null);
        writer.WriteObject2(Record());

        AssertSameRecord(new AReader(writer.ToArray()).ReadObject2());
        // The string constructor accepts the writer's ToString output as well as its bytes; the
        // same constructor also takes Base64 of the bytes in the version test.
        AssertSameRecord(new AReader(writer.ToString(), null, false).ReadObject2());
    }

    [Fact]
    public void ObvobexWriterAndReaderRoundTripARecordList()
    {
        var writer = new OWriter(null);
        writer.WriteObject2(Record());

        AssertSameRecord(new OReader(writer.ToArray()).ReadObject2());
        AssertSameRecord(new OReader(writer.ToString(), null, false).ReadObject2());
    }

    [Fact]
    public void ReadersTakeTopLevelBytesStringsEnumsAndPlainValues()
    {
        var a = new AWriter(null);
        var o = new OWriter(null);
        // Values of several kinds written at top level, each followed directly by the next.
        foreach (object value in new object[] { new byte[] { 9, 0, 7 }, new List<string> { "a", "b" }, OState.SHIP_MOVE, 123456789, "text" })
        {
            a.WriteObject2(value);
            o.WriteObject2(value);
        }
        // A raw Int32 after the objects: reading it correctly proves each ReadObject2 stopped
        // exactly at the end of its object.
        a.WriteInt32(-77);
        o.WriteInt32(-77);

        var ar = new AReader(a.ToArray());
        var or = new OReader(o.ToArray());
        foreach (Func<object> read in new Func<object>[] { ar.ReadObject2, or.ReadObject2 })
        {
            Assert.Equal(new byte[] { 9, 0, 7 }, read());
            Assert.Equal(new List<string> { "a", "b" }, read());
            Assert.Equal(OState.SHIP_MOVE, read());
            Assert.Equal(123456789, read());
            Assert.Equal("text", read());
        }
        Assert.Equal(-77, ar.ReadInt32());
        Assert.Equal(-77, or.ReadInt32());
    }

    [Fact]
    public void ReaderOfAnotherVersionReadsNothing()
    {
        var writer = new OWriter(null);
        writer.WriteObject2("text");
        byte[] data = writer.ToArray();
        // Setting the first byte to 3 gives the stream a version neither reader accepts.
        data[0] = 3;

        var a = new AReader(Convert.ToBase64String(data), null, false);
        var o = new OReader(Convert.ToBase64String(data), null, false);

        Assert.False(a.CheckVersion());
        Assert.False(o.CheckVersion());
        // After a failed version check, reading returns null instead of throwing.
        Assert.Null(a.ReadObject2());
        Assert.Null(o.ReadObject2());
        // The unmodified Obvobex output still reads in the ACCESS reader, so the two formats
        // match.
        Assert.Equal("text", new AReader(writer.ToString(), null, false).ReadObject2());
    }
}

public class UinTests : PlayerTest
{
    [Fact]
    public void UinsCompareWithAnUnsetOneAndHexStringsOfDigitsComeBack()
    {
        // A default UIN counts as unset and differs from any nonzero value; its decimal form is
        // "0".
        Assert.False(new AUin(5UL).Equals(default(AUin)));
        Assert.Equal("0", default(AUin).ToDecString());
        // A 16-character all-digit string with leading zeros is read as hex, while
        // "9155631043206657" is read as that decimal number by the Obvobex parser.
        Assert.Equal(new AUin(0x0012345678901234UL), AUin.LoadFromString("0012345678901234"));
        Assert.Equal(new OUin(0x0012345678901234UL), OUin.LoadFromString("0012345678901234"));
        Assert.Equal(new OUin(9155631043206657UL), OUin.LoadFromString("9155631043206657"));
    }

    /// <summary>
    /// The first 8 bytes of an MD5 hash, the part that MD5String and MD5Array are checked against.
    /// </summary>
    static byte[] Md5(byte[] data)
    {
        byte[] first8 = new byte[8];
        Array.Copy(MD5.HashData(data), first8, 8);
        return first8;
    }

    [Fact]
    public void AccessUinIsNewParsedFormattedAndHashed()
    {
        AUin made = AUin.NewUin;
        // Two NewUin calls in a row must give different values.
        Assert.NotEqual(made, AUin.NewUin);
        Assert.Equal(made, AUin.LoadFromString(made.ToDecString()));
        Assert.Equal(made, AUin.LoadFromBytes(made.ToBytes()));

        var known = new AUin(0x00AB00CD00EF0012UL);
        // Hex form is 16 uppercase digits with the leading zeros kept; 0x00AB00CD00EF0012 is
        // 48133101501480978 in decimal.
        Assert.Equal("00AB00CD00EF0012", known.ToHexString());
        Assert.Equal("48133101501480978", known.ToDecString());
        Assert.Equal(known, AUin.LoadFromString("00AB00CD00EF0012"));
        // A braced, lowercase GUID-style string gives the same UIN as its first 16 hex digits,
        // while a short string such as "12" gives EmptyUin.
        Assert.Equal(known, AUin.LoadFromString("{00ab00cd-00ef-0012-0000-000000000000}"));
        Assert.Equal(AUin.EmptyUin, AUin.LoadFromString("12"));
        Assert.Equal("0", AUin.EmptyUin.ToOptimisedString());

        Assert.Equal(Md5(Encoding.UTF8.GetBytes("Level_1")), AUin.MD5String("Level_1").ToBytes()[..8]);
        Assert.NotEqual(AUin.MD5String("Level_1"), AUin.MD5String("Level_2"));
        // An empty string hashes to EmptyUin rather than to the MD5 of no bytes.
        Assert.Equal(AUin.EmptyUin, AUin.MD5String(""));
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
        Assert.Equal(AUin.MD5Array(new byte[] { 1, 2, 3 }), AUin.MD5File(path));
        File.Delete(path);
        // A file that no longer exists gives EmptyUin instead of an exception.
        Assert.Equal(AUin.EmptyUin, AUin.MD5File(path));
    }

    [Fact]
    public void ObvobexUinIsNewParsedFormattedAndHashed()
    {
        OUin made = OUin.NewUin;
        Assert.NotEqual(made, OUin.NewUin);
        Assert.Equal(made, OUin.LoadFromString(made.ToDecString()));

        var known = new OUin(0x00AB00CD00EF0012UL);
        Assert.Equal("00AB00CD00EF0012", known.ToHexString());
        Assert.Equal("48133101501480978", known.ToDecString());
        Assert.Equal(known, OUin.LoadFromString("00AB00CD00EF0012"));

        Assert.Equal(Md5(Encoding.UTF8.GetBytes("Level_1")), OUin.MD5String("Level_1").ToBytes()[..8]);
        Assert.NotEqual(OUin.MD5String("Level_1"), OUin.MD5String("Level_2"));
        // For the Obvobex UIN, a null string gives EmptyUin.
        Assert.Equal(OUin.EmptyUin, OUin.MD5String(null));
        Assert.Equal(Md5(new byte[] { 4, 5 }), OUin.MD5Array(new byte[] { 4, 5 }).ToBytes()[..8]);
    }

    [Fact]
    public void UinTravelsThroughTheSerializer()
    {
        OUin id = OUin.NewUin;
        var writer = new OWriter(null);
        // The UIN is stored as an object value inside a record, so the reader has to rebuild the
        // struct from its stored type.
        writer.WriteObject2(new ExecuteElementArgument { argumentName = "id", argumentValue = id });

        var read = (ExecuteElementArgument)new OReader(writer.ToArray()).ReadObject2();

        Assert.Equal(id, read.argumentValue);
    }
}

/// <summary>
/// Atlas and font tests build their inputs in code: filled textures, and XML text wrapped in
/// TextAssets.
/// </summary>
public class GuiAssetTests : PlayerTest
{
    [Fact]
    public void TexturePackerLeavesOutATextureLargerThanTheAtlasAndMakesNoBlankAtlas()
    {
        Color32 red = new Color32(255, 0, 0, 255), green = new Color32(0, 255, 0, 255);
        var textures = new[] { Filled(32, 32, red), Filled(128, 128, green) };

        List<Texture2D> atlases = null;
        TextureRegion[] regions = null;
        // Pack runs on a task with a 5-second wait, so a Pack that never returns fails the test
        // instead of hanging the run.
        var pack = System.Threading.Tasks.Task.Run(() => { List<Texture2D> made; regions = TexturePacker.Pack(textures, 64, 64, out made); atlases = made; });
        Assert.True(pack.Wait(5000), "Pack never returns");

        Assert.Single(atlases);
        // The 32x32 texture takes a quarter of the 64x64 atlas, 32/64 = 0.5 on each axis; the
        // 128x128 one cannot fit, so its region is null and no second, empty atlas is made.
        Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), regions[0].rect);
        Assert.Null(regions[1]);
    }

    // A TextAsset is made by Unity's asset import; the stand-in's host-side constructor does that here.
    static TextAsset Text(string name, string text)
    {
        // Calls TextAsset's non-public constructor that takes a name and a text, found through
        // NonPublic instance binding.
        return (TextAsset)Activator.CreateInstance(typeof(TextAsset), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { name, text }, null);
    }

    /// <summary>
    /// BMFont XML with one page, two characters, 'A' (65) and space (32), and one kerning pair, 'A'
    /// then space, with amount -2.
    /// </summary>
    const string FontXml = @"<?xml version=""1.0""?>
<font>
  <info face=""Pirate"" size=""32"" bold=""0"" italic=""0"" padding=""1,1,1,1"" spacing=""1,1"" />
  <common lineHeight=""36"" base=""29"" scaleW=""256"" scaleH=""128"" pages=""1"" packed=""0"" />
  <pages><page id=""0"" file=""pirate_0.png"" /></pages>
  <chars count=""2"">
    <char id=""65"" x=""10"" y=""20"" width=""18"" height=""22"" xoffset=""1"" yoffset=""7"" xadvance=""20"" page=""0"" chnl=""15"" />
    <char id=""32"" x=""0"" y=""0"" width=""0"" height=""0"" xoffset=""0"" yoffset=""29"" xadvance=""8"" page=""0"" chnl=""15"" />
  </chars>
  <kernings count=""1""><kerning first=""65"" second=""32"" amount=""-2"" /></kernings>
</font>";

    [Fact]
    public void FontDataTakesItsTextureAndReadsTheBmFontFile()
    {
        var baseMaterial = new Material(Shader.Find("GUI/Text Shader"));
        var texture = new Texture2D(256, 128);
        var font = new FontData { name = "pirate", texture = texture, infoFile = Text("pirate", FontXml) };

        // Makes a new material from the base one, sets the font texture as its main texture, then
        // parses the info file.
        font.CreateFromFiles(baseMaterial);

        Assert.Same(texture, font.material.mainTexture);
        Assert.NotSame(baseMaterial, font.material);
        Assert.Equal(32, font.info.Info.Size);
        Assert.Equal(new[] { 36, 256, 128 }, new[] { font.info.Common.LineHeight, font.info.Common.ScaleW, font.info.Common.ScaleH });
        FontChar a = font.info.GetChar('A');
        // Each field read from the char element, with chnl exposed as Channel; a character absent
        // from the file, such as 'z', throws.
        Assert.Equal(new[] { 10, 20, 18, 22, 1, 7, 20, 15 }, new[] { a.X, a.Y, a.Width, a.Height, a.XOffset, a.YOffset, a.XAdvance, a.Channel });
        Assert.Equal(8, font.info.GetChar(' ').XAdvance);
        Assert.Equal(-2, font.info.Kernings[0].Amount);
        Assert.Throws<Exception>(() => font.info.GetChar('z'));
    }

    [Fact]
    public void FontDataWithoutItsFilesIsLeftOrRefused()
    {
        var baseMaterial = new Material(Shader.Find("GUI/Text Shader"));
        var noTexture = new FontData { infoFile = Text("pirate", FontXml) };
        // Without a texture (or a name), CreateFromFiles does nothing and leaves material and info
        // null; with a texture but no info file it throws.
        noTexture.CreateFromFiles(baseMaterial);
        Assert.Null(noTexture.material);
        Assert.Null(noTexture.info);

        var noInfo = new FontData { name = "pirate", texture = new Texture2D(4, 4) };
        Assert.Throws<Exception>(() => noInfo.CreateFromFiles(baseMaterial));
    }

    /// <summary>
    /// XML holding a list of region entries; the two button states point at texture 0 and texture
    /// 1.
    /// </summary>
    const string AtlasXml = @"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfStyleTextureRegionInfo xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <StyleTextureRegionInfo>
    <styleName>button</styleName>
    <styleState>NORMAL</styleState>
    <rect><x>0</x><y>0</y><width>0.5</width><height>0.25</height></rect>
    <textureIndex>0</textureIndex>
  </StyleTextureRegionInfo>
  <StyleTextureRegionInfo>
    <styleName>button</styleName>
    <styleState>HOVER</styleState>
    <rect><x>0.5</x><y>0.25</y><width>0.5</width><height>0.75</height></rect>
    <textureIndex>1</textureIndex>
  </StyleTextureRegionInfo>
</ArrayOfStyleTextureRegionInfo>";

    [Fact]
    public void GuiAtlasGivesEachStyleStateItsTextureRegion()
    {
        var baseMaterial = new Material(Shader.Find("GUI/Text Shader"));
        var sheets = new List<Texture2D> { new Texture2D(64, 64), new Texture2D(32, 32) };
        var atlas = new GUIAtlas { name = "menu", textures = sheets, infoFile = Text("menu", AtlasXml) };

        atlas.CreateFromFiles(baseMaterial);

        // One material per texture, in the order of the textures list.
        Assert.Equal(2, atlas.materials.Count);
        Assert.Same(sheets[1], atlas.materials[1].mainTexture);
        TextureRegion hover = atlas.GetTextureRegion("button", AccessStyleState.HOVER);
        Assert.Same(sheets[1], hover.texture);
        Assert.Equal(new Rect(0.5f, 0.25f, 0.5f, 0.75f), hover.rect);
        Assert.Same(sheets[0], atlas.GetTextureRegion("button", AccessStyleState.NORMAL).texture);
        // An unknown style name and a state not in the file both throw rather than return null.
        Assert.Throws<Exception>(() => atlas.GetTextureRegion("label", AccessStyleState.NORMAL));
        Assert.Throws<Exception>(() => atlas.GetTextureRegion("button", AccessStyleState.ACTIVE));
    }

    /// <summary>
    /// Makes a w by h texture filled with one colour, with pixels given row by row.
    /// </summary>
    static Texture2D Filled(int w, int h, Color32 c)
    {
        var t = new Texture2D(w, h);
        var px = new Color32[w * h];
        for (int i = 0; i < px.Length; i++) px[i] = c;
        t.SetPixels32(px);
        return t;
    }

    [Fact]
    public void TexturePackerPlacesTexturesInAtlasesWithTheirUvRects()
    {
        Color32 red = new Color32(255, 0, 0, 255), green = new Color32(0, 255, 0, 255), blue = new Color32(0, 0, 255, 255);
        // Atlas size 64x64: red 32x64 takes the left half, green 32x32 the lower right, and blue
        // 16x16 sits above green at (32,32); the 64x64 red needs a whole atlas.
        var textures = new[] { Filled(32, 64, red), Filled(32, 32, green), Filled(16, 16, blue), Filled(64, 64, red) };

        List<Texture2D> atlases;
        TextureRegion[] regions = TexturePacker.Pack(textures, 64, 64, out atlases);

        Assert.Equal(2, atlases.Count);
        Assert.Equal(new Rect(0, 0, 0.5f, 1), regions[0].rect);
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 0.5f), regions[1].rect);
        Assert.Equal(new Rect(0.5f, 0.5f, 0.25f, 0.25f), regions[2].rect);
        Assert.Equal(new Rect(0, 0, 1, 1), regions[3].rect);
        // Texture in a region is the atlas page it was placed on: blue shares the first page, and
        // the last red fills the second.
        Assert.Same(atlases[0], regions[2].texture);
        Assert.Same(atlases[1], regions[3].texture);
        Color32[] pixels = atlases[0].GetPixels32();
        // Index is row * 64 + column. Row 63, column 31 is inside red; row 31, column 63 is inside
        // green; row and column 47 are inside blue.
        Assert.Equal(red, pixels[63 * 64 + 31]);
        Assert.Equal(green, pixels[31 * 64 + 63]);
        Assert.Equal(blue, pixels[47 * 64 + 47]);
        // Row 63, column 63 is covered by no texture and stays fully transparent, so free atlas
        // space is cleared to zero.
        Assert.Equal(new Color32(0, 0, 0, 0), pixels[63 * 64 + 63]);
    }
}
