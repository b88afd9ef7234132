using System;
using System.IO;

namespace Host
{
    /// <summary>dotnet run --project host -- [--prefs FILE] [--lang LANGUAGE] [--scene NAME] [--chapter N] [SCRIPT]</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "prefs.txt", lang = null, scene = null, script = null;
            int chapter = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--prefs") prefs = args[++i];
                else if (args[i] == "--lang") lang = args[++i];
                else if (args[i] == "--scene") scene = args[++i];
                else if (args[i] == "--chapter") chapter = int.Parse(args[++i]);
                else script = args[i];
            }
            var host = new GameHost();
            host.Boot(prefs, lang, scene, chapter);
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
