// Stand-in for the Unity player: the host that runs frames and plays the window and the user by typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace StandIn
{
    public static class Player
    {
        /// <summary>Time.deltaTime of every frame and fixed step.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Frames wait for real time (FrameTime each).</summary>
        public static bool Paced = true;
        public static TextWriter Out = Console.Out;
        public static TextReader In = Console.In;
        public static TextWriter LogOut = Console.Error;

        /// <summary>Every URL Application.OpenURL was given.</summary>
        public static List<string> OpenedUrls = new List<string>();

        /// <summary>Raised at the very start and the very end of every frame.</summary>
        internal static event Action BeforeFrame, AfterFrame;

        private static readonly Dictionary<string, (string usage, Action<string[]> run)> commands =
            new Dictionary<string, (string usage, Action<string[]> run)>();
        private static readonly List<string> verbs = new List<string>();
        private static bool inFrame;

        static Player()
        {
            RegisterCommand("frames", "frames N", args => Frames(int.Parse(args[0], CultureInfo.InvariantCulture)));
            RegisterCommand("focus", "focus true|false", args => Focus(bool.Parse(args[0])));
            RegisterCommand("screen", "screen", args => Out.Write(ScreenText()));
            RegisterCommand("quit", "quit", args => { });
            RegisterCommand("help", "help", args => Help());
            UiCommands.Register();
        }

        /// <summary>Registers the builder of a scene: it creates the scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Scenes.Register(name, build);
        }

        /// <summary>Adds (or replaces) a typed command; run gets the words after the verb.</summary>
        public static void RegisterCommand(string verb, string usage, Action<string[]> run)
        {
            if (!commands.ContainsKey(verb))
            {
                verbs.Add(verb);
            }
            commands[verb] = (usage, run);
        }

        /// <summary>Builds a registered scene now.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.Exists(name))
            {
                throw new ArgumentException("No scene registered as " + name);
            }
            Scenes.Load(name);
        }

        /// <summary>
        /// One frame: time advances; queued scene loads; Starts; FixedUpdate; Update; coroutines waiting for a
        /// frame or for seconds; LateUpdate; end-of-frame coroutines; Destroys; then, when Paced, the rest of
        /// FrameTime in real time.
        /// </summary>
        public static void Frame()
        {
            if (inFrame)
            {
                throw new InvalidOperationException("A frame cannot start inside a frame.");
            }
            Stopwatch watch = Stopwatch.StartNew();
            inFrame = true;
            try
            {
                BeforeFrame?.Invoke();
                Time.frameCount++;
                Time.time = (float)(Time.frameCount * (double)FrameTime);
                Scenes.RunPendingLoads();
                Lifecycle.RunStarts();
                Lifecycle.Broadcast(m => m.FixedUpdate, true);
                Lifecycle.Broadcast(m => m.Update, true);
                Coroutines.ResumeFrameWaits();
                Lifecycle.Broadcast(m => m.LateUpdate, true);
                Coroutines.ResumeEndOfFrame();
                Lifecycle.RunDestroys();
                AfterFrame?.Invoke();
            }
            finally
            {
                inFrame = false;
            }
            if (Paced)
            {
                int left = (int)(FrameTime * 1000f - watch.ElapsedMilliseconds);
                if (left > 0)
                {
                    Thread.Sleep(left);
                }
            }
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs one typed command; false after `quit`. A command's exception is logged, as the engine does.</summary>
        public static bool Execute(string line)
        {
            string[] words = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string verb = words[0];
            if (verb == "quit")
            {
                return false;
            }
            if (!commands.TryGetValue(verb, out (string usage, Action<string[]> run) command))
            {
                Out.WriteLine("unknown command");
                return true;
            }
            string[] args = new string[words.Length - 1];
            Array.Copy(words, 1, args, 0, args.Length);
            try
            {
                command.run(args);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Out.WriteLine("usage: " + command.usage);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return true;
        }

        /// <summary>Reads commands from In until `quit` or the end of input.</summary>
        public static void Run()
        {
            bool prompt = In == Console.In && !Console.IsInputRedirected;
            while (true)
            {
                if (prompt)
                {
                    Out.Write("> ");
                    Out.Flush();
                }
                string line = ReadLine();
                if (line == null || !Execute(line))
                {
                    return;
                }
            }
        }

        /// <summary>The next input line; null at the end of input.</summary>
        public static string ReadLine()
        {
            return In.ReadLine();
        }

        /// <summary>The first active object with that name (parents before children), else null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in ActiveObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>The active objects as an indented tree: name, then what its components describe.</summary>
        public static string ScreenText()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject go in ActiveObjects())
            {
                int depth = 0;
                for (Transform t = go._transform._parent; t != null; t = t._parent)
                {
                    depth++;
                }
                text.Append(' ', depth * 2).Append(go.name);
                foreach (Component c in go.components)
                {
                    string described = c.Describe();
                    bool disabled = c is Behaviour b && !b.enabled;
                    if (described != null)
                    {
                        text.Append(' ').Append(described);
                    }
                    else if (disabled)
                    {
                        text.Append(' ').Append(c.GetType().Name);
                    }
                    if (disabled)
                    {
                        text.Append(" [disabled]");
                    }
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        /// <summary>Destroys every object at once, forgets the scenes, time and opened URLs; commands stay.</summary>
        public static void Reset()
        {
            Lifecycle.Clear();
            Coroutines.Clear();
            Scenes.Clear();
            Time.frameCount = 0;
            Time.time = 0f;
            OpenedUrls.Clear();
            Application.Reset();
            Screen.Reset();
            Input.Clear();
        }

        /// <summary>Every GameObject active in hierarchy, parents before children, roots in creation order.</summary>
        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Lifecycle.objects.ToArray())
            {
                if (go._transform._parent == null)
                {
                    AddActive(go, list);
                }
            }
            return list;
        }

        private static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go._activeSelf || go.destroyed)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go._transform.children)
            {
                AddActive(child.go, list);
            }
        }

        private static void Focus(bool hasFocus)
        {
            Lifecycle.Broadcast(m => m.OnApplicationFocus, false, new object[] { hasFocus });
        }

        private static void Help()
        {
            foreach (string verb in verbs)
            {
                Out.WriteLine(commands[verb].usage);
            }
        }
    }
}
