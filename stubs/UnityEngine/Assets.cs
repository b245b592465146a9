// Stand-in for the Unity engine's assets, loading and platform services: Debug (to the console),
// Application (version from the APP_VERSION environment variable, default "1.0"; StreamingAssets beside
// the build output; Quit writes PlayerPrefs and raises quitting), WWW (a local path or file:// URL,
// or http), TextAsset, Texture2D (LoadImage reads a PNG's size), AudioClip and an AudioSource that
// logs what it plays in place of a sound device. Renderers, meshes, materials and shaders hold what
// they are given: nothing is drawn here.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static string version
        {
            get { return Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0"; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        Task<byte[]> load;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                load = http.GetByteArrayAsync(url);
                return;
            }
            try
            {
                load = Task.FromResult(File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url));
            }
            catch (Exception e)
            {
                load = Task.FromException<byte[]>(e);
            }
        }

        public bool isDone { get { return load.IsCompleted; } }

        public string error { get { return load.IsFaulted ? load.Exception.InnerException.Message : null; } }

        public byte[] bytes { get { return load.IsCompletedSuccessfully ? load.Result : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>Lets go of the loaded bytes; the request reads as empty after.</summary>
        public void Dispose()
        {
            load = Task.FromResult(new byte[0]);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from a PNG's header; anything else is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Unity's LoadImage also loads JPEG data and reads the image's pixels, while this stub
            // accepts only PNG data and takes just its width and height.
            if (data.Length < 24) return false;
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i]) return false;
            }
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are ignored in this stub, while a Unity clip keeps
            // its channel count.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            if (clip != null) Debug.Log("[sound] " + (loop ? "loop " : "play ") + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("[sound] play " + oneShot.name);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // A name that matches no shader still gives a new shader in this stub, while Unity
            // returns null.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        public Material material
        {
            // The shared material comes back as it is in this stub, while Unity's material getter
            // gives the renderer its own copy.
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor;
        public Color endColor;
        public float time = 0.5f;

        /// <summary>Drops the drawn trail; nothing is drawn here.</summary>
        public void Clear()
        {
        }
    }
}
