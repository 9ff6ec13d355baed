using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TribbleExtinction.Tests
{
    /// <summary>
    /// Runs each test on the one thread that owns the real MasterGame, its window, GL context and
    /// Content, as Program.Main would make it.
    /// </summary>
    static class Play
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Play()
        {
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
        }

        public static void Run(Action body)
        {
            ExceptionDispatchInfo error = null;
            using ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    if (Program.masterGame == null)
                    {
                        Program.masterGame = new MasterGame();
                        Program.masterGame.RunOneFrame();
                    }
                    body();
                }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            done.Wait();
            error?.Throw();
        }

        /// <summary>A round started as the tutorial starts it.</summary>
        public static Game1 Round()
        {
            Game1 game = new Game1();
            game.Initialize();
            Program.masterGame.ChildGame = game;
            return game;
        }

        public static GameTime Time(double seconds) => new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));

        public static MouseState Mouse(int x, int y, ButtonState left, ButtonState right) =>
            new MouseState(x, y, 0, left, ButtonState.Released, right, ButtonState.Released, ButtonState.Released);

        public static T Get<T>(object o, string field) =>
            (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        public static Enemy Creature(Game1 game, float x, float y)
        {
            Enemy e = new Enemy(game, 32);
            e.pos = new Vector2(x, y);
            game.enemies.Add(e);
            game.enemyCount++;
            return e;
        }

        public static void NoCreatures(Game1 game)
        {
            game.enemies.Clear();
            game.enemyCount = 0;
        }

        /// <summary>Presses and lets go of the real left button, each followed by a screen update.</summary>
        public static void Click(GenericGame screen, double secondsEach)
        {
            Xdotool("mousedown 1");
            screen.Update(Time(secondsEach));
            Xdotool("mouseup 1");
            screen.Update(Time(secondsEach));
        }

        /// <summary>Moves the real mouse; SDL sees it once its events are pumped, as each frame does.</summary>
        static void Xdotool(string args)
        {
            Process.Start("xdotool", args).WaitForExit();
            SDL_PumpEvents();
        }

        [DllImport("libSDL2-2.0.so.0")]
        static extern void SDL_PumpEvents();
    }
}
