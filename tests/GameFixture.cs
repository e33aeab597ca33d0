using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CoolEngine.Tests
{
    /// <summary>
    /// Starts the one CoolGame of the test process as Program does, on a thread of its own that
    /// owns the window and the GL context; tests run game work on it through Run.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public CoolGame Game { get; private set; }

        public GameFixture()
        {
            new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            Run(() => { Game = new CoolGame(); Game.RunOneFrame(); });
        }

        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        public void Frame()
        {
            Run(() => Game.RunOneFrame());
        }

        /// <summary>
        /// Draws the GUI, world included, as a frame does and reads back the pixel at (x, y) before
        /// the frame is presented.
        /// </summary>
        public Color DrawAndReadPixel(int x, int y)
        {
            var pixel = new Color[1];
            Run(() =>
            {
                Game.GuiRenderer.Draw(new GameTime());
                Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            });
            return pixel[0];
        }

        /// <summary>
        /// The list of held keys that MonoGame's keyboard state is read from, as its window fills it.
        /// </summary>
        public static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public void Dispose()
        {
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
