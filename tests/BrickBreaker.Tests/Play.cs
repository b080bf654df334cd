using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game window at a time: the game's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrickBreaker.Tests
{
    /// <summary>
    /// Runs the real Game a frame at a time, with the keys that MonoGame's Keyboard reports.
    /// </summary>
    static class Play
    {
        static readonly MethodInfo SetKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic);

        public static void Frame(this Game Game, params Keys[] Held)
        {
            SetKeys.Invoke(null, new object[] { new List<Keys>(Held) });
            Game.RunOneFrame();
        }

        // A press held for two frames, then released
        public static void Press(this Game Game)
        {
            Game.Frame(Keys.Space);
            Game.Frame(Keys.Space);
            Game.Frame();
        }

        // Menu, Start, Pause, then the launch
        public static Game Launched()
        {
            Game Game = new Game();
            Game.Frame();
            Game.Press();
            Game.Press();
            Game.Press();
            return Game;
        }

        public static ArrayList Bricks(this Game Game)
        {
            return (ArrayList)typeof(GameManager).GetField("bricks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.GameManager);
        }
    }
}
