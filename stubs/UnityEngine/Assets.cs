// Stands in for Unity's assets and their components: Resources (prefabs built from classes, blank placeholders for art and sound),
// Sprite, Texture2D, AudioClip, AudioSource (playing prints), Animator, ParticleSystem, Renderer, Collider2D, WWW, WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _prefabTypes = new Dictionary<string, Type>();

        internal static void Clear()
        {
            _loaded.Clear();
        }

        // A blank sound (the game loads only sounds so).
        public static Object Load(string path)
        {
            return Load<AudioClip>(path);
        }

        // A prefab (a GameObject) built from the MonoBehaviour class named like the last segment of the path; else a blank placeholder.
        public static T Load<T>(string path) where T : Object
        {
            // Unity gives null when no asset sits at the path; here every path yields something: a
            // prefab built from a class, or for any other T a new blank instance, cached per type
            // and path.
            if (typeof(T) == typeof(GameObject))
            {
                return Prefab(path) as T;
            }
            var key = typeof(T).Name + ":" + path;
            Object asset;
            if (!_loaded.TryGetValue(key, out asset) || !Object.IsAlive(asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = path;
                _loaded[key] = asset;
            }
            return (T)asset;
        }

        private static GameObject Prefab(string path)
        {
            var key = "prefab:" + path;
            Object prefab;
            if (_loaded.TryGetValue(key, out prefab) && Object.IsAlive(prefab))
            {
                return (GameObject)prefab;
            }
            var type = PrefabType(path);
            if (type == null)
            {
                Debug.LogWarning("Resources.Load: no class to build the prefab " + path);
                return null;
            }
            var built = Builder.Build(type);
            _loaded[key] = built;
            return built;
        }

        // The MonoBehaviour class named like the last path segment, preferring the game's assembly.
        private static Type PrefabType(string path)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            Type type;
            if (_prefabTypes.TryGetValue(name, out type))
            {
                return type;
            }
            var stubs = typeof(Object).Assembly;
            type = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => a.GetName().Name == "PokerKO" ? 0 : a == stubs ? 2 : 1)
                .SelectMany(LoadableTypes)
                .FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
            _prefabTypes[name] = type;
            return type;
        }

        internal static IEnumerable<Type> LoadableTypes(System.Reflection.Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in _loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToArray())
            {
                _loaded.Remove(key);
            }
        }
    }

    // A blank placeholder, 2 by 2.
    public class Sprite : Object
    {
        public Rect rect => new Rect(0f, 0f, 2f, 2f);

        // A sprite of a texture is a blank placeholder too (nothing is drawn here).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    // Pixels are kept (a read from the screen gives black: there is no screen); EncodeToPNG writes them as a real PNG.
    public class Texture2D : Object
    {
        private readonly int _width;
        private readonly int _height;
        private readonly Color32[] _pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            _width = width;
            _height = height;
            _pixels = new Color32[width * height];
        }

        public int width => _width;
        public int height => _height;

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px < _width && py < _height)
                    {
                        _pixels[py * _width + px] = new Color32(0, 0, 0, 255);
                    }
                }
            }
        }

        /// <summary>
        /// Unity uploads the pixels to the graphics card here; nothing is drawn in this stub, so
        /// the call does nothing.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = _height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < _width; x++)
                {
                    var p = _pixels[y * _width + x];
                    raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, _width);
            WriteInt(header, 4, _height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            WriteInt(length, 0, data.Length);
            png.Write(length, 0, 4);
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(typed, 0, typed.Length);
            uint crc = 0xffffffff;
            foreach (var b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            var sum = new byte[4];
            WriteInt(sum, 0, (int)~crc);
            png.Write(sum, 0, 4);
        }
    }

    public class AudioClip : Object
    {
        // A placeholder sound lasts this long.
        internal const float kPlaceholderLength = 1f;

        /// <summary>
        /// Every clip reports one second; Unity's length is the clip's real duration.
        /// </summary>
        public float length => kPlaceholderLength;
    }

    // Nothing sounds here: Play prints a line; the clip "plays" for its length on the clock.
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Time.time < _startTime + clip.length); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            _playing = true;
            _startTime = Time.time + delay;
            Player.Print("Audio: play " + clip.name + (loop ? " (loop)" : "") + (delay > 0f ? " after " + delay + "s" : ""));
        }

        public void Stop()
        {
            _playing = false;
        }

        /// <summary>
        /// Same as Stop here; Unity's Pause keeps the play position so that UnPause can resume, and
        /// this class has no UnPause.
        /// </summary>
        public void Pause()
        {
            _playing = false;
        }
    }

    public class Animator : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Collider2D : Behaviour
    {
    }

    // No network here: a request finishes at once as failed.
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
        }

        public bool isDone => true;
        public string error => "no network here";

        // No image came: as Unity's for data that is no image, a small texture (blank here).
        public Texture2D texture => new Texture2D(8, 8, TextureFormat.RGB24, false);

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public void Dispose()
        {
        }
    }

    // What a form holds goes nowhere here (the Facebook stand-in keeps no post's content).
    public class WWWForm
    {
        public void AddField(string fieldName, string value)
        {
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
        }
    }
}
