// Stand-in for Unity's Shader, Material, Texture, Texture2D, RenderTexture, Sprite, Font, Renderer and Graphics (plain: values are kept, nothing is drawn).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
        /// <summary>
        /// Never gives null: an unknown name creates and keeps a new empty shader. Unity returns
        /// null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> props = new Dictionary<int, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;

        public Material(Shader shader)
        {
            if (ReferenceEquals(shader, null)) throw new ArgumentNullException(nameof(shader));
            this.shader = shader;
        }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
        }

        T Get<T>(int id) { return props.TryGetValue(id, out var v) && v is T t ? t : default; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetFloat(string name, float value) { props[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { props[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return Get<float>(nameID); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public void SetColor(string name, Color value) { props[Shader.PropertyToID(name)] = value; }
        public void SetColor(int nameID, Color value) { props[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return Get<Color>(nameID); }
        public void SetVector(string name, Vector4 value) { props[Shader.PropertyToID(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { props[nameID] = value; }
        public void SetTexture(string name, Texture value) { props[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int nameID, Texture value) { props[nameID] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14,
        RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, BC6H = 24, BC7 = 25,
        BC4 = 26, BC5 = 27, ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47, RG16 = 62, R8 = 63
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored, so RawSize counts only the top level. In Unity a mip chain adds
        /// each smaller level to the data needed.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width; h = height; format = textureFormat;
        }

        int RawSize()
        {
            int bx = (w + 3) / 4, by = (h + 3) / 4;
            switch (format)
            {
                case TextureFormat.Alpha8: case TextureFormat.R8: return w * h;
                case TextureFormat.ARGB4444: case TextureFormat.RGBA4444: case TextureFormat.RGB565: case TextureFormat.R16: case TextureFormat.RHalf: case TextureFormat.RG16: return w * h * 2;
                case TextureFormat.RGB24: return w * h * 3;
                case TextureFormat.RGBA32: case TextureFormat.ARGB32: case TextureFormat.BGRA32: case TextureFormat.RGHalf: case TextureFormat.RFloat: return w * h * 4;
                case TextureFormat.RGBAHalf: case TextureFormat.RGFloat: return w * h * 8;
                case TextureFormat.RGBAFloat: return w * h * 16;
                case TextureFormat.DXT1: case TextureFormat.BC4: case TextureFormat.ETC_RGB4: case TextureFormat.ETC2_RGB: return bx * by * 8;
                case TextureFormat.DXT5: case TextureFormat.BC5: case TextureFormat.BC6H: case TextureFormat.BC7: case TextureFormat.ETC2_RGBA8: return bx * by * 16;
                default: return -1;
            }
        }

        /// <summary>
        /// Only checks the length and keeps no pixels, where Unity copies the data into the
        /// texture. For a 5x3 DXT1 texture there are 2x1 blocks of 8 bytes, so at least 16 bytes
        /// are needed. A format that RawSize does not list skips the check.
        /// </summary>
        public void LoadRawTextureData(byte[] bytes)
        {
            int need = RawSize();
            if (need >= 0 && bytes.Length < need) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
        }
        public void LoadRawTextureData(IntPtr ptr, int size)
        {
            var bytes = new byte[size];
            if (size > 0) Marshal.Copy(ptr, bytes, 0, size);
            LoadRawTextureData(bytes);
        }
        /// <summary>
        /// Does nothing here. Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }
    public sealed class Font : Object { }

    public class Renderer : Component
    {
        Material mat;
        int instancedFor;
        public int sortingOrder;

        public Material sharedMaterial { get { return mat; } set { mat = value; instancedFor = 0; } }
        public Material material
        {
            get
            {
                if (mat != null && instancedFor != GetInstanceID())
                {
                    mat = new Material(mat) { name = mat.name + " (Instance)" };
                    instancedFor = GetInstanceID();
                }
                return mat;
            }
            set { sharedMaterial = value; }
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads draw nothing. Unity renders source into dest, through mat when one is
        /// given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }
}
