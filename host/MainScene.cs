using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        public static void MainScene()
        {
            Camera(0, 0, 5);
        }
    }
}
