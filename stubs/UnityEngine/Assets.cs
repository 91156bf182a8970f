// Stand-in for UnityEngine assets and built-in components: textures, materials, text, audio, camera, colliders, WWW.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
        }
        Color[] Pixels { get { return pixels ?? (pixels = new Color[width * height]); } }

        /// <summary>
        /// Out-of-range coordinates are always clamped; Unity clamps or repeats them according to
        /// wrapMode, which is ignored here.
        /// </summary>
        public Color GetPixel(int x, int y) { return Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        /// <summary>
        /// The mip level is ignored; there is only one level of pixels.
        /// </summary>
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return GetPixels(x, y, blockWidth, blockHeight, 0); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] c = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(Pixels, (y + j) * width + x, c, j * blockWidth, blockWidth);
            return c;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { SetPixels(x, y, blockWidth, blockHeight, colors, 0); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        /// <summary>
        /// Nothing is uploaded: SetPixel already writes into the same array that GetPixel reads.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = null; return true; }

        // No decoder: the size is read from a PNG or JPEG header and the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            int w = 0, h = 0;
            if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = Big(data, 16, 4); h = Big(data, 20, 4);
            }
            else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
                {
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = Big(data, i + 5, 2); w = Big(data, i + 7, 2);
                        break;
                    }
                    i += 2 + Big(data, i + 2, 2);
                }
            }
            bool ok = w > 0 && h > 0;
            width = ok ? w : 8; height = ok ? h : 8;
            pixels = null;
            return ok;
        }
        static int Big(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name, even an unknown one, where Unity returns null.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() { data = new byte[0]; }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Stays 0 for clips from Resources.Load, so a non-looping source reports isPlaying false
        /// right after Play: Time.time - startedAt is 0, and 0 &lt; 0 fails.
        /// </summary>
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length / Mathf.Max(pitch, 0.01f)); } }
        /// <summary>
        /// No sound is made; the clip name is only logged.
        /// </summary>
        public void Play() { playing = true; startedAt = Time.time; if (clip != null) EngineHost.Write("sound: " + clip.name); }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A zero-size box at the transform position, unlike Unity's world-space volume of the
        /// collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }


    // Orthographic camera looking down +z from its transform; the screen is Screen.width x Screen.height.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 1f;

        public static Camera main
        {
            get
            {
                foreach (Object c in FindObjectsOfType(typeof(Camera))) if (((Camera)c).tag == "MainCamera") return (Camera)c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = Screen.height / 2f;
            return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / half * orthographicSize, (p.y - half) / half * orthographicSize, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            float half = Screen.height / 2f;
            return new Vector3(l.x / orthographicSize * half + Screen.width / 2f, l.y / orthographicSize * half + half, l.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward); }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        byte[] data = new byte[0];
        Texture2D tex;
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public Texture2D texture
        {
            get
            {
                // Built by LoadImage, so only the size comes from the download; the pixels stay
                // blank.
                if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(data); }
                return tex;
            }
        }

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage r = await http.SendAsync(req))
                    {
                        data = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e) { error = (e.InnerException ?? e).Message; }
                done = true;
            });
        }
        public void Dispose() { }

        public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s) { return System.Web.HttpUtility.UrlDecode(s, Encoding.UTF8); }
    }
}
