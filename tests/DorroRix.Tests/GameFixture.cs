using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DorroRix.Tests
{
    /// <summary>
    /// MonoGame loads textures and draws only on the thread that made the game, so one thread
    /// owns Game1 and runs every test body. The save file goes to a fresh temporary folder.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public static readonly string DataHome = Path.Combine(Path.GetTempPath(), "dorrorix-tests-" + Guid.NewGuid().ToString("N"));

        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Thread thread;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            Run(() => new Game1().RunOneFrame());
        }

        public void Run(Action body)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        public void Dispose()
        {
            Run(() => Game1.Instance.Dispose());
            work.CompleteAdding();
            if (Directory.Exists(DataHome))
            {
                Directory.Delete(DataHome, true);
            }
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// Drives the current screen as Game1.Update does: this frame's keys become last frame's,
    /// then the state updates.
    /// </summary>
    public static class Play
    {
        public static GameTime Time(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        public static void Frame(params Keys[] keysDown)
        {
            Game1.Pkbs = Game1.Kbs;
            Game1.Kbs = new KeyboardState(keysDown);
            Game1.Pgps = Game1.Gps;
            Game1.Instance.CurrentState.BeginUpdate(Time(16));
        }

        public static void Frames(int count, params Keys[] keysDown)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(keysDown);
            }
        }

        /// <summary>
        /// Presses and releases the keys over two frames.
        /// </summary>
        public static void Tap(params Keys[] keys)
        {
            Frame(keys);
            Frame();
        }

        public static string SavePath
        {
            get { return Path.Combine(GameFixture.DataHome, "DorroRix", "save.xml"); }
        }

        private static SpriteBatch spriteBatch;

        private static SpriteBatch batch
        {
            get
            {
                if (spriteBatch == null)
                {
                    spriteBatch = new SpriteBatch(Game1.Instance.GraphicsDevice);
                }
                return spriteBatch;
            }
        }

        /// <summary>
        /// Draws the current screen as Game1.Draw does.
        /// </summary>
        public static void Draw()
        {
            Game1.Instance.CurrentState.Draw(batch);
        }

        /// <summary>
        /// Draws into a clear picture of width x height, moved by the transform, and returns its
        /// pixels row by row.
        /// </summary>
        public static Color[] Picture(int width, int height, Matrix transform, Action<SpriteBatch> draw)
        {
            GraphicsDevice device = Game1.Instance.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, width, height))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, transform);
                draw(batch);
                batch.End();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[width * height];
                target.GetData(pixels);
                return pixels;
            }
        }

        public static void Level(int number)
        {
            Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
            Game1.StartNewGame();
            if (number != 1)
            {
                Game1.LoadLevel(number);
            }
            Frame();
        }
    }
}
