// The start: plays Unity's part for the game's scripts. It runs the player loop, builds each scene's
// objects (what a Unity scene file would hold), turns typed commands into NGUI input and prints what
// the screen shows.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "selector-data");
            Start(dataPath);
            Scenes.Load("Logo");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line == "quit")
                    break;
                try
                {
                    Console.Write(Run(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>Sets the folders Unity would give and the scene builder.</summary>
        public static void Start(string dataPath)
        {
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Resources.Folder = FindFolder(Path.Combine("src", "Resources"));
            Engine.SceneLoader = Scenes.Build;
        }

        /// <summary>A folder of the project, found from the current folder or the program's own upwards.</summary>
        public static string FindFolder(string relative)
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, relative);
                    if (Directory.Exists(path))
                        return path;
                }
            }
            throw new DirectoryNotFoundException(relative);
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public static string Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "scene":
                    Scenes.Load(arg);
                    return "";
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture), FrameTime);
                    return "";
                case "open":
                    UIManager.Instance.ChangeScene((SCENE_TYPE)Enum.Parse(typeof(SCENE_TYPE), arg), 0, true);
                    Engine.Frame(FrameTime);
                    return "";
                case "popup":
                    Scenes.OpenPopup(arg);
                    Engine.Frame(FrameTime);
                    return "";
                case "click":
                    // No such object: an IMGUI button of that text (OnGUI sees it next frame).
                    if (Find(arg) == null) { Engine.ClickGUI(arg); Engine.Frame(FrameTime); return "no active object " + arg + ": pressed a GUI button of that text\n"; }
                    Send(arg, "OnClick", null);
                    return "";
                case "press":
                    Send(arg, "OnPress", true);
                    return "";
                case "release":
                    Send(arg, "OnPress", false);
                    return "";
                case "drag":
                    // As NGUI's UICamera: the drag starts, moves by DX DY and ends.
                    Send(arg, "OnDragStart", null);
                    Send(arg, "OnDrag", new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    Send(arg, "OnDragEnd", null);
                    return "";
                case "battle":
                    // Stands for the quest screen's start of a battle: battle TYPE STAGE.
                    if (!UIUtil.GoBattleScene((BATTLE_TYPE)Enum.Parse(typeof(BATTLE_TYPE), arg), int.Parse(words[2])))
                        return "no battle " + arg + " " + words[2] + "\n";
                    Engine.Frame(FrameTime);
                    return "";
                case "show":
                    return Show();
            }
            return "unknown command: " + words[0] + "\n";
        }

        static void Send(string path, string message, object value)
        {
            GameObject go = Find(path);
            if (go == null)
                throw new ArgumentException("no active object " + path);
            if (value == null)
                go.SendMessage(message);
            else
                go.SendMessage(message, value);
            Engine.Frame(FrameTime);
        }

        /// <summary>An active object by its name or by its path (or the end of it) in the hierarchy; PATH#N is the Nth match.</summary>
        public static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#'), n;
            if (hash <= 0 || !int.TryParse(path.Substring(hash + 1), out n))
                n = 1;
            else
                path = path.Substring(0, hash);
            foreach (GameObject root in Engine.Roots())
            {
                GameObject found = Find(root.transform, path, ref n);
                if (found != null)
                    return found;
            }
            return null;
        }

        static GameObject Find(Transform t, string path, ref int n)
        {
            if (!t.gameObject.activeSelf)
                return null;
            string full = PathOf(t);
            if ((t.name == path || full == path || full.EndsWith("/" + path)) && --n == 0)
                return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = Find(t.GetChild(i), path, ref n);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>Every active object with its label text, sprite and texture names and position.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene " + Application.loadedLevelName);
            foreach (GameObject root in Engine.Roots())
                Show(root.transform, sb);
            return sb.ToString();
        }

        static void Show(Transform t, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf)
                return;
            sb.Append(PathOf(t));
            UILabel label = t.GetComponent<UILabel>();
            if (label != null)
                sb.Append(" label=\"" + label.text + "\"");
            UISprite sprite = t.GetComponent<UISprite>();
            if (sprite != null)
                sb.Append(" sprite=" + sprite.spriteName);
            UITexture texture = t.GetComponent<UITexture>();
            if (texture != null && texture.mainTexture != null)
                sb.Append(" texture=" + texture.mainTexture.name);
            Vector3 p = t.localPosition;
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, " ({0:0.#},{1:0.#})", p.x, p.y));
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), sb);
        }
    }
}
