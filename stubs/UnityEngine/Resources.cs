// Stands in for the Unity engine (UnityEngine): Resources (text files of the project's Resources/ folder,
// prefabs the start registers, blank sprites for the missing art) and the asset types.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }

    // Art is missing: every sprite is a blank placeholder.
    public class Sprite : Object
    {
    }

    // There is no graphics device: pixels are not kept.
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public void SetPixels32(Color32[] colors)
        {
        }

        public void Apply()
        {
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }
    }

    // Immediate-mode GUI (OnGUI runs once a frame, after LateUpdate): nothing is drawn; a button is
    // pressed on the frame a touch ends inside it (GUI space: pixels from the top left, y down).
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Ended && position.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                {
                    return true;
                }
            }
            return false;
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
        }
    }

    public class Collider : Component
    {
    }

    // Java (Android) interop: there is no Java VM here; the code calls it on Android only.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class Resources
    {
        static string _rootPath;
        static readonly Dictionary<string, Object> _prefabs = new Dictionary<string, Object>();

        // Default: the first Resources folder beside a Game.csproj, walking up from the current
        // directory, then from the program's directory.
        public static string rootPath
        {
            get { return _rootPath ?? (_rootPath = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory)); }
            set { _rootPath = value; }
        }

        static string FindRoot(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                {
                    return Path.Combine(d.FullName, "Resources");
                }
            }
            return null;
        }

        // Not Unity's: Load(path) returns the prefab. The start keeps its prefab objects under an
        // inactive holder, so that they never run themselves; their copies do.
        public static void RegisterPrefab(string path, Object prefab)
        {
            _prefabs[path] = prefab;
        }

        internal static void ClearPrefabs()
        {
            _prefabs.Clear();
        }

        public static Object Load(string path)
        {
            Object prefab;
            return _prefabs.TryGetValue(path, out prefab) ? prefab : LoadText(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(Sprite))
            {
                return new Sprite { name = Path.GetFileName(path) };
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                return LoadText(path);
            }
            Object found = Load(path);
            return systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        static TextAsset LoadText(string path)
        {
            string file = Path.Combine(rootPath ?? "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(file) + ".*");
            if (files.Length == 0)
            {
                return null;
            }
            Array.Sort(files, StringComparer.Ordinal);
            return new TextAsset(File.ReadAllText(files[0])) { name = Path.GetFileName(path) };
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
