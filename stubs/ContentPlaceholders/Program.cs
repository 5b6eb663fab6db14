// A stand-in for the game's art and for MonoGame's content pipeline: writes a blank placeholder
// .xnb for every asset in assets.txt (white textures, a unit cube model, one flat-shaded effect,
// silent sounds and songs, a box-glyph font), in the layouts MonoGame 3.8 DesktopGL reads.
// The build of src/OD_Online.csproj runs it and copies what it writes to each output's Content/.
//
// Usage: ContentPlaceholders <assets.txt> <silence.ogg> <output folder>
using System;
using System.IO;
using System.Text;

static class Program
{
    const string Readers = "Microsoft.Xna.Framework.Content.";

    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: ContentPlaceholders <assets.txt> <silence.ogg> <output folder>");
            return 1;
        }
        string output = args[2];
        if (Directory.Exists(output))
            Directory.Delete(output, true);

        foreach (string line in File.ReadAllLines(args[0]))
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            string[] field = line.Split('\t');
            string type = field[0], name = field[1];
            // On Linux ContentManager turns '\' in a name into '/', so "Models\Props\Crosshair"
            // is read from Models/Props/Crosshair.xnb.
            string path = Path.Combine(output, Path.Combine(name.Split('\\', '/'))) + ".xnb";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, type switch
            {
                "Texture2D" => Texture2D(),
                "TextureCube" => TextureCube(),
                "Model" => Model(),
                "Effect" => Effect(),
                "SoundEffect" => SoundEffect(),
                "SpriteFont" => SpriteFont(),
                "Song" => Song(Path.GetFileName(path).Replace(".xnb", ".ogg")),
                _ => throw new InvalidDataException("unknown asset type " + type + " in: " + line),
            });
            // A song's .xnb names its audio file, which sits beside it.
            if (type == "Song")
                File.Copy(args[1], Path.ChangeExtension(path, ".ogg"), true);
        }
        return 0;
    }

    // The .xnb container: header, type reader table, shared resource count, then the objects.
    static byte[] Xnb(string[] readers, int sharedResources, Action<BinaryWriter> objects)
    {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream);
        w.Write("XNBd"u8);
        w.Write((byte)5);
        w.Write((byte)0);
        w.Write(0); // total size, filled in below
        w.Write7BitEncodedInt(readers.Length);
        foreach (string reader in readers)
        {
            w.Write(reader.Contains('.') ? reader : Readers + reader);
            w.Write(0);
        }
        w.Write7BitEncodedInt(sharedResources);
        objects(w);
        byte[] bytes = stream.ToArray();
        BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 6);
        return bytes;
    }

    static void Floats(BinaryWriter w, params float[] values)
    {
        foreach (float v in values)
            w.Write(v);
    }

    // Colour pixels (premultiplied alpha): white and opaque where on(x, y) holds or on is null,
    // transparent elsewhere.
    static void Pixels(BinaryWriter w, int width, int height, Func<int, int, bool> on = null)
    {
        w.Write(width * height * 4);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                w.Write(on == null || on(x, y) ? 0xFFFFFFFFu : 0u);
    }

    static byte[] Texture2D() => Xnb(new[] { "Texture2DReader" }, 0, w =>
    {
        w.Write7BitEncodedInt(1);
        w.Write(0); w.Write(4); w.Write(4); w.Write(1); // SurfaceFormat.Color, 4x4, one level
        Pixels(w, 4, 4);
    });

    static byte[] TextureCube() => Xnb(new[] { "TextureCubeReader" }, 0, w =>
    {
        w.Write7BitEncodedInt(1);
        w.Write(0); w.Write(4); w.Write(1); // SurfaceFormat.Color, 4x4 faces, one level
        for (int face = 0; face < 6; face++)
            Pixels(w, 4, 4);
    });

    // 0.1 s of silence, 22050 Hz mono 16-bit PCM.
    static byte[] SoundEffect() => Xnb(new[] { "SoundEffectReader" }, 0, w =>
    {
        const int rate = 22050, samples = rate / 10;
        w.Write7BitEncodedInt(1);
        w.Write(18);
        w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2);
        w.Write((short)2); w.Write((short)16); w.Write((short)0);
        w.Write(samples * 2);
        w.Write(new byte[samples * 2]);
        w.Write(0); w.Write(samples); w.Write(100); // loop start, loop length, duration in ms
    });

    // The audio is the silent .ogg copied beside the .xnb; DesktopGL plays it with NVorbis.
    static byte[] Song(string audioFile) => Xnb(new[] { "SongReader", "Int32Reader" }, 0, w =>
    {
        w.Write7BitEncodedInt(1);
        w.Write(audioFile);
        w.Write7BitEncodedInt(2);
        w.Write(500); // duration in ms
    });

    // ASCII 32..126, each glyph an outlined box (space an empty one), '?' for any other character.
    static byte[] SpriteFont() => Xnb(new[] { "SpriteFontReader", "Texture2DReader",
        Readers + "ListReader`1[[Microsoft.Xna.Framework.Rectangle, MonoGame.Framework]]", "RectangleReader",
        Readers + "ListReader`1[[System.Char, mscorlib]]", "CharReader",
        Readers + "ListReader`1[[Microsoft.Xna.Framework.Vector3, MonoGame.Framework]]", "Vector3Reader" }, 0, w =>
    {
        const int width = 9, height = 15, first = 32, last = 126, count = last - first + 1;
        w.Write7BitEncodedInt(1);
        w.Write7BitEncodedInt(2); // the atlas: a box outline at x 0..8, nothing at x 10..18
        w.Write(0); w.Write(2 * width + 1); w.Write(height); w.Write(1);
        Pixels(w, 2 * width + 1, height, (x, y) => x == 0 || x == width - 1 || (x < width && (y == 0 || y == height - 1)));
        w.Write7BitEncodedInt(3); // glyph rectangles in the atlas
        w.Write(count);
        for (int c = first; c <= last; c++)
        {
            w.Write(c == ' ' ? width + 1 : 0); w.Write(0); w.Write(width); w.Write(height);
        }
        w.Write7BitEncodedInt(3); // cropping: where each glyph sits in its line
        w.Write(count);
        for (int c = first; c <= last; c++)
        {
            w.Write(0); w.Write(5); w.Write(width); w.Write(height);
        }
        w.Write7BitEncodedInt(5);
        w.Write(count);
        for (int c = first; c <= last; c++)
            w.Write((byte)c);
        w.Write(22);   // line spacing
        w.Write(0f);   // spacing
        w.Write7BitEncodedInt(7); // left bearing, width, right bearing
        w.Write(count);
        for (int c = first; c <= last; c++)
            Floats(w, 1, width, 2);
        w.Write(true);
        w.Write((byte)'?');
    });

    // A unit cube, -0.5..0.5 on each axis: one bone, one mesh, one part, Position + Normal
    // vertices, clockwise front faces (XNA), a light grey untextured BasicEffect.
    static byte[] Model() => Xnb(new[] { "ModelReader", "StringReader", "VertexBufferReader",
        "VertexDeclarationReader", "IndexBufferReader", "BasicEffectReader" }, 3, w =>
    {
        w.Write7BitEncodedInt(1);
        w.Write(1u); // bones
        w.Write7BitEncodedInt(2); w.Write("Root");
        Floats(w, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);
        w.Write((byte)0); w.Write(0u); // no parent, no children
        w.Write(1); // meshes
        w.Write7BitEncodedInt(2); w.Write("Cube");
        w.Write((byte)1); // parent bone: the root
        Floats(w, 0, 0, 0, MathF.Sqrt(3) / 2); // bounding sphere
        w.Write7BitEncodedInt(0);
        w.Write(1); // parts
        w.Write(0); w.Write(24); w.Write(0); w.Write(12); // vertex offset, vertices, start index, triangles
        w.Write7BitEncodedInt(0);
        w.Write7BitEncodedInt(1); w.Write7BitEncodedInt(2); w.Write7BitEncodedInt(3); // shared resources
        w.Write((byte)1); // root bone
        w.Write7BitEncodedInt(0);

        w.Write7BitEncodedInt(3); // vertex buffer, its declaration inline
        w.Write(24); w.Write(2);
        w.Write(0); w.Write(2); w.Write(0); w.Write(0);  // offset 0: Vector3 Position
        w.Write(12); w.Write(2); w.Write(3); w.Write(0); // offset 12: Vector3 Normal
        w.Write(24u);
        var indices = new MemoryStream();
        var iw = new BinaryWriter(indices);
        for (int face = 0; face < 6; face++)
        {
            // Face normal n on axis a; u and v span the face with u x v = n, so corners
            // -u-v, +u-v, +u+v, -u+v run anticlockwise seen from outside.
            int a = face / 2;
            float s = face % 2 == 0 ? 1 : -1;
            var n = new float[3]; var u = new float[3]; var v = new float[3];
            n[a] = s; u[(a + 1) % 3] = s; v[(a + 2) % 3] = 1;
            foreach (var (cu, cv) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
            {
                for (int i = 0; i < 3; i++)
                    w.Write(0.5f * (n[i] + cu * u[i] + cv * v[i]));
                Floats(w, n);
            }
            foreach (int corner in new[] { 0, 2, 1, 0, 3, 2 }) // clockwise from outside
                iw.Write((ushort)(face * 4 + corner));
        }
        w.Write7BitEncodedInt(5); // index buffer, 16-bit
        w.Write(true); w.Write((int)indices.Length); w.Write(indices.ToArray());
        w.Write7BitEncodedInt(6); // BasicEffect: no texture, light grey
        w.Write("");
        Floats(w, 0.8f, 0.8f, 0.8f, 0, 0, 0, 0, 0, 0, 16, 1);
        w.Write(false);
    });

    static byte[] Effect() => Xnb(new[] { "EffectReader" }, 0, w =>
    {
        byte[] mgfx = Mgfx();
        w.Write7BitEncodedInt(1);
        w.Write(mgfx.Length);
        w.Write(mgfx);
    });

    // Vertex shader. Matrices are set transposed, so vec4 register k holds column k and p * mat4
    // of four registers is p times that matrix. eMesh sets the array WorldViewProjection
    // (registers 0..11), cModel sets World, View and Projection (12..23); the unset ones are zero,
    // so adding both transforms serves either caller.
    const string VertexShader = @"
uniform vec4 vs_uniforms_vec4[24];
uniform vec4 posFixup;
attribute vec4 vs_v0;
attribute vec4 vs_v1;
varying vec3 vNormal;
mat4 m(int r) { return mat4(vs_uniforms_vec4[r], vs_uniforms_vec4[r + 1], vs_uniforms_vec4[r + 2], vs_uniforms_vec4[r + 3]); }
void main()
{
    vec4 p = vec4(vs_v0.xyz, 1.0);
    vec4 n = vec4(vs_v1.xyz, 0.0);
    gl_Position = p * m(0) * m(4) * m(8) + p * m(12) * m(16) * m(20);
    vNormal = (n * m(0)).xyz + (n * m(12)).xyz;
    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
";

    // Pixel shader: DiffuseColor (register 0) lit by one fixed directional light, times the
    // BasicTexture colour when TextureEnabled (register 1) is set. CubeMap is bound to a sampler
    // of its own, which the placeholder does not sample.
    const string PixelShader = @"
#ifdef GL_ES
precision mediump float;
#endif
uniform vec4 ps_uniforms_vec4[2];
uniform sampler2D ps_s0;
uniform samplerCube ps_s1;
varying vec3 vNormal;
void main()
{
    float light = 0.35 + 0.65 * max(dot(normalize(vNormal + 1e-6), normalize(vec3(0.4, 0.8, 0.45))), 0.0);
    vec3 texel = mix(vec3(1.0), texture2D(ps_s0, vec2(0.5)).rgb, ps_uniforms_vec4[1].x);
    gl_FragColor = vec4(ps_uniforms_vec4[0].xyz * texel * light, 1.0);
}
";

    // MGFX version 10, OpenGL profile. Parameters: 0 WorldViewProjection (3 matrices), 1 World,
    // 2 View, 3 Projection, 4 CameraPosition, 5 DiffuseColor, 6 TextureEnabled, 7 SpecularPower,
    // 8 BasicTexture, 9 CubeMap. The game sets CameraPosition and SpecularPower; the shaders do not
    // use them.
    static byte[] Mgfx()
    {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream);
        w.Write("MGFX"u8);
        w.Write((byte)10); w.Write((byte)0);
        w.Write(0x0D0C0FFE); // effect key: MonoGame caches effects by it

        w.Write(2); // constant buffers: name, size, (parameter, byte offset) pairs
        w.Write("vs_uniforms_vec4"); w.Write((short)384); w.Write(4);
        w.Write(0); w.Write((ushort)0); w.Write(1); w.Write((ushort)192);
        w.Write(2); w.Write((ushort)256); w.Write(3); w.Write((ushort)320);
        w.Write("ps_uniforms_vec4"); w.Write((short)32); w.Write(2);
        w.Write(5); w.Write((ushort)0); w.Write(6); w.Write((ushort)16);

        w.Write(2); // shaders
        w.Write(true); w.Write(VertexShader.Length); w.Write(Encoding.ASCII.GetBytes(VertexShader));
        w.Write((byte)0); // samplers
        w.Write((byte)1); w.Write((byte)0); // constant buffer 0
        w.Write((byte)2); // attributes: name, usage, usage index, location
        w.Write("vs_v0"); w.Write((byte)0); w.Write((byte)0); w.Write((short)0);
        w.Write("vs_v1"); w.Write((byte)3); w.Write((byte)0); w.Write((short)1);
        w.Write(false); w.Write(PixelShader.Length); w.Write(Encoding.ASCII.GetBytes(PixelShader));
        w.Write((byte)2); // samplers: type, texture slot, sampler slot, no state, name, parameter
        w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write(false); w.Write("ps_s0"); w.Write((byte)8);
        w.Write((byte)1); w.Write((byte)1); w.Write((byte)1); w.Write(false); w.Write("ps_s1"); w.Write((byte)9);
        w.Write((byte)1); w.Write((byte)1); // constant buffer 1
        w.Write((byte)0); // attributes

        w.Write(10); // parameters: class, type, name, rows, columns, elements
        Parameter(w, 2, 3, "WorldViewProjection", 4, 4, 3);
        Parameter(w, 2, 3, "World", 4, 4);
        Parameter(w, 2, 3, "View", 4, 4);
        Parameter(w, 2, 3, "Projection", 4, 4);
        Parameter(w, 1, 3, "CameraPosition", 1, 3);
        Parameter(w, 1, 3, "DiffuseColor", 1, 3);
        Parameter(w, 0, 1, "TextureEnabled", 1, 1);
        Parameter(w, 0, 3, "SpecularPower", 1, 1);
        Parameter(w, 3, 7, "BasicTexture", 0, 0);
        Parameter(w, 3, 9, "CubeMap", 0, 0);

        w.Write(1); // techniques
        w.Write("Placeholder"); w.Write(0);
        w.Write(1); // passes: name, annotations, vertex shader, pixel shader, no blend/depth/raster state
        w.Write("P0"); w.Write(0); w.Write(0); w.Write(1);
        w.Write(false); w.Write(false); w.Write(false);
        w.Write("MGFX"u8);
        return stream.ToArray();
    }

    // class: Scalar 0, Vector 1, Matrix 2, Object 3; type: Bool 1, Single 3, Texture2D 7,
    // TextureCube 9. Bool and Single values follow as floats (zero), except for arrays.
    static void Parameter(BinaryWriter w, byte cls, byte type, string name, int rows, int columns, int elements = 0)
    {
        w.Write(cls); w.Write(type); w.Write(name); w.Write(""); w.Write(0);
        w.Write((byte)rows); w.Write((byte)columns);
        w.Write(elements);
        for (int i = 0; i < elements; i++)
            Parameter(w, cls, type, "", rows, columns);
        w.Write(0); // struct members
        if (elements == 0 && (type == 1 || type == 3))
            w.Write(new byte[rows * columns * 4]);
    }
}
