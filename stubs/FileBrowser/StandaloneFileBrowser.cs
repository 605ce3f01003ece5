// Stand-in for the native file dialog: prints the dialog's title on the player's output and takes the
// path typed on the next input line. An empty line (or the end of input) cancels.
using System;
using System.IO;
using StandIn;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// One path, or an empty array when cancelled. Like the native dialog, a file that doesn't
        /// exist can't be picked (the dialog then counts as cancelled).
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            string path = AskPath("open file", title);
            if (path.Length == 0)
                return new string[0];
            if (!File.Exists(path))
            {
                Player.Out.WriteLine("no such file: " + path);
                return new string[0];
            }
            return new[] { path };
        }

        /// <summary>
        /// The callback runs before this returns.
        /// </summary>
        public static void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            cb(OpenFilePanel(title, directory, extensions, multiselect));
        }

        /// <summary>
        /// The path to save at, or "" when cancelled.
        /// </summary>
        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
        {
            return AskPath("save file", title);
        }

        private static string AskPath(string kind, string title)
        {
            Player.Out.WriteLine(kind + ": " + title);
            string line = Player.ReadLine();
            return line == null ? "" : line.Trim();
        }
    }
}
