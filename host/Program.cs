/*
 * Runs the game from the command line without a screen. It parses the flags, boots a GameHost with
 * them, then hands each line of the script file (or of standard input when no script is named) to
 * host.Run. It prints any non-empty output and stops at end of input or once the host sets Quit,
 * then shuts the host down.
 */
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>dotnet run --project host -- [--prefs FILE] [--lang LANGUAGE] [--scene NAME] [--chapter N] [--platform NAME] [--offline] [SCRIPT]</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "prefs.txt", lang = null, scene = null, script = null;
            int chapter = 0;
            RuntimePlatform platform = RuntimePlatform.Android;
            bool offline = false;
            for (int i = 0; i < args.Length; i++)
            {
                // Each value flag consumes the next argument. A value flag given last throws
                // IndexOutOfRangeException, and a bad chapter number or platform name throws from
                // Parse.
                if (args[i] == "--prefs") prefs = args[++i];
                else if (args[i] == "--lang") lang = args[++i];
                else if (args[i] == "--scene") scene = args[++i];
                else if (args[i] == "--chapter") chapter = int.Parse(args[++i]);
                else if (args[i] == "--platform") platform = Enum.Parse<RuntimePlatform>(args[++i], true);
                else if (args[i] == "--offline") offline = true;
                else script = args[i];
            }
            var host = new GameHost();
            host.Boot(prefs, lang, scene, chapter, platform, offline);
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            string line;
            while (!host.Quit && (line = input.ReadLine()) != null)
            {
                string output = host.Run(line);
                if (output.Length > 0) Console.Write(output);
            }
            host.Shutdown();
            return 0;
        }
    }
}
