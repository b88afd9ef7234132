using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A host booted on a fresh PlayerPrefs file, driven by host commands as a player would.</summary>
    public sealed class Play : IDisposable
    {
        public readonly GameHost Host = new GameHost();
        public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

        public Play(string scene = null, Action<Play> before = null, RuntimePlatform platform = RuntimePlatform.Android)
        {
            before?.Invoke(this);
            Host.Boot(Prefs, null, scene, 0, platform);
        }

        /// <summary>Runs the command lines; a script exception fails the test.</summary>
        public string Do(params string[] lines)
        {
            string output = string.Concat(lines.Select(Host.Run));
            Assert.DoesNotContain("exception:", output);
            Assert.DoesNotContain("error:", output);
            return output;
        }

        /// <summary>Drags one straight run of tiles, from (c0, r0) to (c1, r1).</summary>
        public void Drag(int c0, int r0, int c1, int r1)
        {
            Do($"tile down {c0} {r0}");
            int steps = Math.Max(Math.Abs(c1 - c0), Math.Abs(r1 - r0));
            for (int i = 1; i <= steps; i++)
                Do($"tile move {c0 + Math.Sign(c1 - c0) * i} {r0 + Math.Sign(r1 - r0) * i}");
            Do($"tile up {c1} {r1}");
        }

        public void Dispose() { File.Delete(Prefs); }
    }
}
