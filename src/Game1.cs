/*
 * Keeps the state every screen and entity shares in static fields and runs one GameState at a
 * time. LoadContent builds the shared texture, save data, camera and player before the splash
 * screen becomes current. Each frame Update saves last frame's input, reads the new input, then
 * hands control to the current state. While a state change is fading in, the state gets
 * MinimalUpdate; once the fade is done it gets BeginUpdate. Draw draws the state, then a black
 * overlay that grows lighter as fadeAlpha falls. LoadLevel builds and fills a Level, then switches
 * to the playing state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
    /// <summary>
    /// The game: holds what every screen and entity shares, reads input once a frame, runs the
    /// current GameState and fades to it on every change.
    /// </summary>
    public class Game1 : Game
    {
        public const int TILE_SIZE = 64;

        /// <summary>
        /// Alpha the black fade loses per millisecond after a state change, so 255 clears in a
        /// quarter of a second.
        /// </summary>
        private const int FADE_SPEED = 1;

        /// <summary>
        /// Set in the constructor, so static methods such as LoadLevel can reach ChangeGameState.
        /// </summary>
        public static Game1 Instance;

        public static Texture2D TextureEmpty;
        public static Texture2D TextureTileset;

        public static Camera Camera;
        public static Player Player;
        public static Level CurrentLevel;
        public static Random RandomNumber = new Random();
        public static SaveGameData CurrentData;

        /// <summary>
        /// Added each frame to the velocity of entities and particles, times their weight.
        /// </summary>
        public static Vector2 Gravity = new Vector2(0, 0.5f);

        public static bool DebugMode = false;
        public static bool EXITING = false;

        // this and last frame's input
        public static GamePadState Gps, Pgps;
        /// <summary>
        /// The old states are copied before the new ones are read, so comparing the two shows input
        /// that began this frame. The options screen compares thumbstick values this way.
        /// </summary>
        public static KeyboardState Kbs, Pkbs;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        private GameState currentState;
        private int fadeAlpha = 0;

        public Game1()
        {
            Instance = this;
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = ResolutionHelper.VIRTUAL_WIDTH;
            graphics.PreferredBackBufferHeight = ResolutionHelper.VIRTUAL_HEIGHT;
            Content.RootDirectory = "Content";
            Window.Title = "DorroRix";
        }

        public GameState CurrentState
        {
            get { return currentState; }
        }

        public int FadeAlpha
        {
            get { return fadeAlpha; }
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // A 1x1 white pixel; the draw colour tints it and a destination rectangle stretches
            // it, as the fade overlay below does.
            TextureEmpty = new Texture2D(GraphicsDevice, 1, 1);
            TextureEmpty.SetData(new Color[] { Color.White });
            TextureTileset = Content.Load<Texture2D>("Sprites/Tilesets/tileset_day");

            // loads CurrentData
            MIRIZOSaveGameEngine.GetInstance();

            Camera = new Camera();
            Player = new Player();

            ChangeGameState(GameState_Splash.GetInstance());
        }

        /// <summary>
        /// Makes the state current, resets it and fades in from black.
        /// </summary>
        public void ChangeGameState(GameState newState)
        {
            currentState = newState;
            currentState.Reset();
            // Full black; the next updates run only MinimalUpdate on the new state until Update
            // has faded this to 0.
            fadeAlpha = 255;
        }

        public int GetCurrentLevelNumber()
        {
            if (CurrentLevel == null)
            {
                // Also the value ResumeGame treats as no saved game.
                return 0;
            }
            return CurrentLevel.LevelNumber;
        }

        public static void StartNewGame()
        {
            GameState_Playing.GetInstance().ResetDeaths();
            GameState_Playing.GetInstance().ResetTimer();
            LoadLevel(1);
        }

        /// <summary>
        /// Continues a saved game; with none saved (level 0) it starts a new one.
        /// </summary>
        public static void ResumeGame(int levelNumber, int deaths, int timer)
        {
            if (levelNumber <= 0)
            {
                StartNewGame();
                return;
            }
            GameState_Playing.GetInstance().SavedDeaths = deaths;
            GameState_Playing.GetInstance().Timer = timer;
            LoadLevel(levelNumber);
        }

        public static void LoadLevel(int levelNumber)
        {
            CurrentLevel = new Level(levelNumber);
            // PopulateLevel teleports Player, so this needs LoadContent to have created Player
            // already.
            CurrentLevel.PopulateLevel();
            GameState_Playing.GetInstance().BeginningLevel();
            Instance.ChangeGameState(GameState_Playing.GetInstance());
        }

        protected override void Update(GameTime gameTime)
        {
            // Input is not read and the state is not updated once exiting has begun.
            if (EXITING)
            {
                return;
            }

            Pgps = Gps;
            Pkbs = Kbs;
            Gps = GamePad.GetState(PlayerIndex.One);
            Kbs = Keyboard.GetState();

            if (fadeAlpha > 0)
            {
                // With 16 ms frames, 255 drops to 239, then 223, and Math.Max holds it at 0 on the
                // sixteenth frame.
                fadeAlpha = Math.Max(0, fadeAlpha - gameTime.ElapsedGameTime.Milliseconds * FADE_SPEED);
                currentState.MinimalUpdate(gameTime);
            }
            else
            {
                currentState.BeginUpdate(gameTime);
            }

            // Checked again because the state's update may have set it; rumble and base.Update are
            // then skipped.
            if (EXITING)
            {
                return;
            }
            MIRIZORumbleEngine.GetInstance().Update(gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            currentState.Draw(spriteBatch);

            // NonPremultiplied blending uses the colour's alpha as given, so fadeAlpha alone sets
            // how dark the cover drawn over the state is.
            if (fadeAlpha > 0)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
                spriteBatch.Draw(TextureEmpty, new Rectangle(0, 0, ResolutionHelper.VIRTUAL_WIDTH, ResolutionHelper.VIRTUAL_HEIGHT), new Color(0, 0, 0, fadeAlpha));
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
