/*
 * Runs the main gameplay screen as a singleton made on first use. Each Update advances the play
 * timer, drops a falling leaf every half second and scrolls the clouds. It then either runs the
 * game-over sequence once TotalDeaths reaches 100, or updates player, camera, level, entities and
 * particles and animates the level-clear banner. mainDraw picks sky, cloud and tile art by level
 * number and draws the world through the camera. It then draws a screen-space overlay: the
 * game-over fade, the level-clear banner with counts, or the HUD. Reset clears only gameOverTimer
 * and deathsThisLevel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorroRix
{
	public class GameState_Playing : GameState
	{
		// CONFIG VARIABLES
		private const float LEVEL_CLEAR_SCALE_FACTOR = 1.25f;
		/// <summary>
		/// The banner grows from 0.01 by LEVEL_CLEAR_SCALE_FACTOR each update. 0.01 × 1.25^21 ≈
		/// 1.08 is still below this cap, while 0.01 × 1.25^22 ≈ 1.36 passes it, so the scale clamps
		/// to 1.25 on the 22nd update of a cleared level.
		/// </summary>
		private const float LEVEL_CLEA_SCALE_MAX = 1.25f;
		/// <summary>
		/// Added once per update. From the -90 set by BeginningLevel the banner reaches upright (0)
		/// after 20 updates; from the initial -180 it takes 40.
		/// </summary>
		private const float LEVEL_CLEAR_ROTATION_SPEED = 4.5f; // in Degrees
		private const int LEAVES_PER_SEC = 2; // max 4

		/// <summary>
		/// Play time in milliseconds, summed from ElapsedGameTime and clamped by the Timer setter
		/// to 0..18,000,000.
		/// </summary>
		private int timer = 0;
		/// <summary>
		/// Both death counts are clamped to 0..100 by their properties, so TotalDeaths ranges
		/// 0..200 and the game-over branch fires from 100.
		/// </summary>
		private int savedDeaths = 0;
		private int deathsThisLevel = 0;

		/// <summary>
		/// Milliseconds since TotalDeaths reached 100, held at 6000. Both the input gating in
		/// Update and the two overlay fades in mainDraw read it.
		/// </summary>
		private int gameOverTimer = 0;

		private float levelClearScale = 0.01f;
		private float levelClearRotation_Deg = -180f;

		private int leafSpawnTimer = 0;

		// textures
		private SpriteFont levelClearFont;
		private Texture2D levelBackground_BG, levelBackground_FG,
						  clouds_sunrise, clouds_midday, clouds_sunset, clouds_night,
						  bg_sunrise,     bg_midday,     bg_sunset,     bg_night,
		                  tileset_sun,    tileset_day,   tileset_night;
		private Texture2D levelClear, gameOver;
		
		/// <summary>
		/// Horizontal cloud offset, kept in (0, 1280] by the wrap in Update. mainDraw draws the
		/// cloud texture at cloudX - 1280, cloudX and cloudX + 1280.
		/// </summary>
		private float cloudX = 0f;
		private const float CLOUDS_SCROLL_SPEED = 0.75f;

		/// <summary>
		/// Overwritten at the start of every mainDraw from the level number; TextureEmpty is only
		/// their value before the first draw.
		/// </summary>
		private Texture2D currentClouds = Game1.TextureEmpty,
						  currentSky = Game1.TextureEmpty,
						  currentTiles= Game1.TextureEmpty;

		// render target
		private RenderTarget2D renderTarget;

		private static GameState_Playing instance = null;
		
		private GameState_Playing ()
		{
			miniGameStatesAllowed = true;
		}
		
		/// <summary>
		/// Lazily creates the single instance; the private constructor keeps other code from making
		/// a second one.
		/// </summary>
		public static GameState_Playing GetInstance ()
		{
			if (instance == null) {
				instance = new GameState_Playing ();
			}
			return instance;
		}
		
		/// <summary>
		/// Creates the engine singletons and loads every texture and the font before
		/// base.loadContent runs. The player sprite sheet is loaded without being stored;
		/// ContentManager caches assets by name, so later loads of that path get the cached
		/// texture.
		/// </summary>
		protected override void loadContent ()
		{
			// Instantiate singletons
			MIRIZOEntityEngine.GetInstance();
			MIRIZOParticleEngine.GetInstance();
			IJCHUDEngine.GetInstance();

			// Load all player textures
			Game1.Instance.Content.Load<Texture2D> ("Sprites/Player/playerSprites");

			// Load misc UI textures
			levelClearFont = Game1.Instance.Content.Load<SpriteFont> ("Fonts/gameFont_med");

			// Load all level textures
			levelBackground_BG = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/background_BG");
			levelBackground_FG = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/background_FG");

			bg_sunrise = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/bg_sunrise");
			bg_midday = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/bg_midday");
			bg_sunset = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/bg_sunset");
			bg_night = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/bg_night");

			clouds_sunrise = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/clouds_sunrise");
			clouds_midday = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/clouds_midday");
			clouds_sunset = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/clouds_sunrise");
			clouds_night = Game1.Instance.Content.Load<Texture2D> ("Sprites/Levels/clouds_night");
	
			tileset_sun = Game1.Instance.Content.Load<Texture2D> ("Sprites/Tilesets/tileset_sun");
			tileset_day = Game1.Instance.Content.Load<Texture2D> ("Sprites/Tilesets/tileset_day");
			tileset_night = Game1.Instance.Content.Load<Texture2D> ("Sprites/Tilesets/tileset_day");

			levelClear = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/levelClear");
			gameOver = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/gameOver");

			renderTarget = new RenderTarget2D(Game1.Instance.GraphicsDevice, 1280, 720);

			base.loadContent ();
		}

		public int Timer
		{
			get { return timer; }
			// Assigns first and then clamps, so a negative or oversized value leaves timer at the
			// nearest bound. Update relies on this when it adds frame time through the property.
			set 
			{
				timer = value;
				
				if(timer < 0) timer = 0;
				// 300 × 60000 = 18,000,000 ms, well inside int range.
				if(timer > 300 * 60000) timer = 300 * 60000; // cap the timer at 300 minutes
			}
		}
		public int SavedDeaths
		{
			get { return savedDeaths; }
			set 
			{
				savedDeaths = value;
				
				if(savedDeaths < 0) savedDeaths = 0;
				if(savedDeaths >= 100) savedDeaths = 100;
			}
		}
		public int DeathsThisLevel
		{
			get { return deathsThisLevel; }
			set 
			{
				deathsThisLevel = value;
				
				if(deathsThisLevel < 0) deathsThisLevel = 0;
				if(deathsThisLevel >= 100) deathsThisLevel = 100;
			}
		}
		public int TotalDeaths
		{
			// For example, 60 saved plus 45 this level gives 105, past the game-over threshold of
			// 100.
			get { return SavedDeaths + DeathsThisLevel; }
		}

		/// <summary>
		/// Writes the backing fields directly, skipping the clamping setters (zero is in range).
		/// The banner fields, savedDeaths and timer are untouched here; BeginningLevel, ResetDeaths
		/// and ResetTimer reset them.
		/// </summary>
		public override void Reset ()
		{
			gameOverTimer = 0;
			deathsThisLevel = 0;

			SetMiniState(null);

			MIRIZORumbleEngine.GetInstance().StopAllRumbles();
		}
		
		public void ResetDeaths() 
		{
			savedDeaths = 0;
		}
		
		public void ResetTimer() 
		{
			timer = 0;
		}

		/// <summary>
		/// Rewinds the level-clear banner to its smallest scale and a quarter turn back, so the
		/// next clear replays the grow-and-spin animation.
		/// </summary>
		public void BeginningLevel()
		{
			levelClearScale = 0.01f;
			levelClearRotation_Deg = -90f;
		}

		/// <summary>
		/// Only updates the camera with the player's center before deferring to the base class; the
		/// player, level and entities do not advance here.
		/// </summary>
		public override void MinimalUpdate (GameTime gameTime)
		{
			Game1.Camera.Update (Game1.Player.Center);
			base.MinimalUpdate (gameTime);
		}
		
		protected override void Update (GameTime gameTime)
		{
			// Goes through the Timer property so the sum stays clamped at 300 minutes.
			Timer += gameTime.ElapsedGameTime.Milliseconds;

			leafSpawnTimer += gameTime.ElapsedGameTime.Milliseconds;
			if(leafSpawnTimer >= 500)
			{
				// Reset to zero rather than decremented, so any overshoot past 500 ms is dropped
				// and at most one leaf spawns per update.
				leafSpawnTimer = 0;
				// The leaf starts at a random x from ViewArea.Left up to, but not including,
				// ViewArea.Right, at the view top plus ViewArea_PaddingV. Its velocity is
				// GetRandomVector2(190, 210) scaled by Next(8, 32) × 0.1, a factor of 0.8 to 3.1.
				MIRIZOParticleEngine.GetInstance().MakeP_FallingLeaf(new Vector2(Game1.RandomNumber.Next(Game1.Camera.ViewArea.Left, Game1.Camera.ViewArea.Right), Game1.Camera.ViewArea.Top + Game1.Camera.ViewArea_PaddingV), MIRIZOUtility.GetRandomVector2 (190, 210) * Game1.RandomNumber.Next(8, 32) * 0.1f);
			}
			
			cloudX += CLOUDS_SCROLL_SPEED;
			// Wraps by subtracting rather than zeroing, so 1280.5 becomes 0.5 and the scroll keeps
			// its fractional phase.
			if(cloudX > 1280f)
				cloudX -= 1280f;

			// Game over: player, level and entities stop updating, while particles and the base
			// update still run.
			if (TotalDeaths >= 100)
			{
				// Counts up to 6000 and stops; once there, this block is skipped.
				if(gameOverTimer < 6000)
				{
					gameOverTimer += gameTime.ElapsedGameTime.Milliseconds;
					if(gameOverTimer >= 6000) gameOverTimer = 6000;
				}

				// Input is ignored for the first second of game over.
				if(gameOverTimer >= 1000)
				{
					// Each test is a fresh press: down in the current state (Gps, Kbs) and up in
					// the previous one (Pgps, Pkbs). Holding a button therefore triggers only
					// once.
					if((Game1.Gps.Buttons.A == ButtonState.Pressed && Game1.Pgps.Buttons.A == ButtonState.Released) ||
					   (Game1.Gps.Buttons.B == ButtonState.Pressed && Game1.Pgps.Buttons.B == ButtonState.Released) ||
					   (Game1.Gps.Buttons.X == ButtonState.Pressed && Game1.Pgps.Buttons.X == ButtonState.Released) ||
					   (Game1.Gps.Buttons.Y == ButtonState.Pressed && Game1.Pgps.Buttons.Y == ButtonState.Released) ||
					   (Game1.Gps.Buttons.Start == ButtonState.Pressed && Game1.Pgps.Buttons.Start == ButtonState.Released) ||
					   (Game1.Gps.Buttons.Back == ButtonState.Pressed && Game1.Pgps.Buttons.Back == ButtonState.Released) ||
					   (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Kick) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Kick)) ||
					   (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Jump) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Jump)) ||
					   (Game1.Kbs.IsKeyDown(Keys.Space) && Game1.Pkbs.IsKeyUp(Keys.Space)) ||
					   (Game1.Kbs.IsKeyDown(Keys.Enter) && Game1.Pkbs.IsKeyUp(Keys.Enter)) ||
					   (Game1.Kbs.IsKeyDown(Keys.Escape)&& Game1.Pkbs.IsKeyUp(Keys.Escape)))
					{
						// A press before 3000 ms jumps the timer to 6000, so both overlays show
						// fully at once. A press at 3000 ms or later, including the next one after
						// that jump, returns to the main menu.
						if(gameOverTimer >= 3000)
							Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
						else
							gameOverTimer = 6000;
					}
				}

				MIRIZOParticleEngine.Update (gameTime.ElapsedGameTime.Milliseconds);
				base.Update (gameTime);
			} 
			else
			{
				// Once the level is clear the player is neither updated nor drawn, while the
				// camera, level, entities and particles keep going.
				if(!Game1.CurrentLevel.IsLevelClear)
					Game1.Player.Update (gameTime.ElapsedGameTime.Milliseconds);

				Game1.Camera.Update (Game1.Player.Center);
				Game1.CurrentLevel.Update (gameTime.ElapsedGameTime.Milliseconds);
				MIRIZOEntityEngine.Update (gameTime);
				MIRIZOParticleEngine.Update (gameTime.ElapsedGameTime.Milliseconds);

				if(Game1.CurrentLevel.IsLevelClear)
				{
					// Grows only while below the cap, so the particle burst and sound run just
					// once: on the update where the scale first reaches 1.25.
					if(levelClearScale < LEVEL_CLEA_SCALE_MAX)
					{
						levelClearScale *= LEVEL_CLEAR_SCALE_FACTOR;
						if(levelClearScale >= LEVEL_CLEA_SCALE_MAX)
						{
							levelClearScale = LEVEL_CLEA_SCALE_MAX;

							// spawn particles
							int numberOfParticles = 16;
							// 16 clouds fly outward from the view center. Direction (0, -1) is
							// rotated by 360/16 = 22.5 degrees × i, so i = 4 gives 90 degrees.
							for(int i = 0; i < numberOfParticles; i++)
							{
								MIRIZOParticleEngine.GetInstance()
									.MakeP_LevelClearCloud(new Vector2(Game1.Camera.ViewArea.Center.X, Game1.Camera.ViewArea.Center.Y),
								                       Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ(MathHelper.ToRadians(360f/numberOfParticles * i))));
							}

							// sound
							MIRIZOAudioEngine.GetInstance().PlaySound("boing");
						}
					}

					// Rotation climbs 4.5 degrees per update and stops at 0, independently of the
					// scale animation.
					levelClearRotation_Deg += LEVEL_CLEAR_ROTATION_SPEED;
					if(levelClearRotation_Deg >= 0)
						levelClearRotation_Deg = 0;
				}
				
				base.Update (gameTime);
			}
		}
		
		protected override void mainDraw (SpriteBatch spriteBatch)
		{
			Game1.Instance.GraphicsDevice.Clear (Microsoft.Xna.Framework.Color.Black);

			// Art runs in bands of five levels: 1-5 sunrise, 6-10 midday, 11-15 sunset, 16-20
			// night. The pattern repeats for 21-40, then 41-45 is sunrise and 46 and up midday;
			// level 0 or below falls in the first band.
			int currentLevel = Game1.Instance.GetCurrentLevelNumber();
			if(currentLevel <= 5)
			{
				currentClouds = clouds_sunrise;
				currentSky    = bg_sunrise;
				currentTiles  = tileset_sun; 
			}
			else if(currentLevel <= 10)
			{
				currentClouds = clouds_midday;
				currentSky    = bg_midday;
				currentTiles = tileset_day;
			}
			else if(currentLevel <= 15)
			{
				currentClouds = clouds_sunset;
				currentSky    = bg_sunset;
				currentTiles  = tileset_sun;
			}
			else if(currentLevel <= 20)
			{
				currentClouds = clouds_night;
				currentSky    = bg_night;
				currentTiles  = tileset_night;
			}
			else if(currentLevel <= 25)
			{
				currentClouds = clouds_sunrise;
				currentSky    = bg_sunrise;
				currentTiles  = tileset_sun; 
			}
			else if(currentLevel <= 30)
			{
				currentClouds = clouds_midday;
				currentSky    = bg_midday;
				currentTiles = tileset_day;
			}
			else if(currentLevel <= 35)
			{
				currentClouds = clouds_sunset;
				currentSky    = bg_sunset;
				currentTiles  = tileset_sun;
			}
			else if(currentLevel <= 40)
			{
				currentClouds = clouds_night;
				currentSky    = bg_night;
				currentTiles  = tileset_night;
			}
			else if(currentLevel <= 45)
			{
				currentClouds = clouds_sunrise;
				currentSky    = bg_sunrise;
				currentTiles  = tileset_sun;
			}
			else
			{
				currentClouds = clouds_midday;
				currentSky    = bg_midday;
				currentTiles = tileset_day;
			}

			// World pass: camera transform times resolution transform, with Immediate sorting so
			// each Draw lands in call order. Everything from the sky to the tutorials is painted
			// back to front in that order.
			spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.None, RasterizerState.CullNone, null, Game1.Camera.GetTransformation() * ResolutionHelper.getTransformationMatrix());

			// Clouds are tinted 208 and the sky 224 of 255. The sky rectangle is the camera view
			// shrunk by ViewArea_PaddingV on every side.
			Color cloudAndSkyColor = new Color(208, 208, 208);

			// draw sky
			spriteBatch.Draw (currentSky, new Rectangle(Game1.Camera.ViewArea.Left + Game1.Camera.ViewArea_PaddingV, Game1.Camera.ViewArea.Top  + Game1.Camera.ViewArea_PaddingV, Game1.Camera.ViewArea.Width - Game1.Camera.ViewArea_PaddingV * 2, Game1.Camera.ViewArea.Height - Game1.Camera.ViewArea_PaddingV * 2), null, new Color(224, 224, 224));

			// draw clouds
			spriteBatch.Draw (currentClouds, new Vector2(cloudX - 1280f, 0), null, cloudAndSkyColor);
			spriteBatch.Draw (currentClouds, new Vector2(cloudX, 0), null, cloudAndSkyColor);
			spriteBatch.Draw (currentClouds, new Vector2(cloudX + 1280f, 0), null, cloudAndSkyColor);

			// draw level background
			MIRIZOUtility.DrawTiles (spriteBatch, Game1.CurrentLevel.Grid_BG, currentTiles, Game1.TILE_SIZE, Color.White);

			// Level, entities and player sit between the background and foreground tile grids, so
			// foreground tiles draw over the player.
			Game1.CurrentLevel.Draw (spriteBatch);
			MIRIZOEntityEngine.Draw (spriteBatch);
			if(!Game1.CurrentLevel.IsLevelClear)
				Game1.Player.Draw (spriteBatch);

			// draw level foreground
			MIRIZOUtility.DrawTiles (spriteBatch, Game1.CurrentLevel.Grid_FG, currentTiles, Game1.TILE_SIZE, Color.White);
			
			// draw particles
			MIRIZOParticleEngine.Draw (spriteBatch);

			if(Game1.CurrentLevel != null)
			if(!Game1.CurrentLevel.IsLevelClear)
				Game1.CurrentLevel.DrawTutorials(spriteBatch);

			spriteBatch.End();

			// Screen-space pass: only the resolution transform applies, so overlay coordinates are
			// on the 1280×720 layout.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());

			if (TotalDeaths >= 100)
			{
				// Fades from gameOverTimer t. The black cover has alpha (t - 3000) × 0.1, full at
				// t = 5550. The game-over image has alpha (t - 1000) × 0.1, full at t = 3550.
				// Below each start time the clamp keeps alpha at 0.
				spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, (int)(byte)MathHelper.Clamp((gameOverTimer - 3000) * 0.1f, 0f, 255f)));
				spriteBatch.Draw(gameOver, Vector2.Zero, new Color(255, 255, 255, (int)(byte)MathHelper.Clamp((gameOverTimer - 1000) * 0.1f, 0f, 255f)));
			}
			else if(Game1.CurrentLevel.IsLevelClear)
			{
				// A half-transparent black strip goes behind the text lines. The banner is then
				// drawn at (640, 300) around origin (320, 160) with the animated rotation and
				// scale.
				spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(0, 515, 1280, 120), new Color(0, 0, 0, 128));
				spriteBatch.Draw (levelClear, new Vector2(640, 300), null, Color.White, MathHelper.ToRadians(levelClearRotation_Deg), new Vector2(320, 160), levelClearScale, SpriteEffects.None, 0);

				// For example, 30 total deaths shows 70 remaining.
				int extraLives = 100 - TotalDeaths;
				Color statColor = getColorFromInt (extraLives);

				// The lines appear in turn: the first at 1000 ms of LevelCompleteTimer, the second
				// at 1500 ms.
				if(Game1.CurrentLevel.LevelCompleteTimer >= 1000)
					drawStringWithBorder(spriteBatch, extraLives.ToString() + " CRITTERS REMAIN", new Vector2(640, 550), statColor, 4);

				// With 30 deaths and TargetLivesOnceComplete 50 this is 100 - 30 - 50 + 10 = 30,
				// shown green; 0 to 9 shows yellow and below 0 red.
				extraLives = 100 - TotalDeaths - Game1.CurrentLevel.TargetLivesOnceComplete + 10;
				statColor = getColorFromInt (extraLives);

				if(Game1.CurrentLevel.LevelCompleteTimer >= 1500)
					drawStringWithBorder(spriteBatch, "(" + extraLives.ToString() + " ARE EXPENDABLE)", new Vector2(640, 600), statColor, 4);
			}
			else
			{
				IJCHUDEngine.GetInstance().Draw(spriteBatch);
			}

			spriteBatch.End();
			
			base.mainDraw (spriteBatch);
		}
		
		/// <summary>
		/// Three colour bands: 10 and up green, 0 to 9 yellow, negative red.
		/// </summary>
		private Color getColorFromInt(int number)
		{
			if(number >= 10)
				return new Color(64, 192, 0);
			else if(number >= 0)
				return new Color(224, 224, 0);
			else 
				return new Color(255, 0, 0);
		}

		/// <summary>
		/// Draws the text six times, centered: a shadow, four outline copies, then the text itself
		/// on top.
		/// </summary>
		private void drawStringWithBorder(SpriteBatch spriteBatch, string stringToDraw, Vector2 position, Color color, int borderAmount)
		{
			// Subtracting (2b, -2b) moves the shadow 2b left and 2b down. With borderAmount 4 it
			// sits 8 px left and 8 down, in half-transparent black.
			MIRIZOUtility.DrawStringCentered(spriteBatch, levelClearFont, stringToDraw, position - new Vector2(borderAmount * 2, -borderAmount * 2), new Color(0, 0, 0, 128));
			// The outline copies are offset by borderAmount right, left, down and up, in the text
			// colour at quarter brightness; green (64, 192, 0) becomes (16, 48, 0).
			MIRIZOUtility.DrawStringCentered(spriteBatch, levelClearFont, stringToDraw, position + new Vector2(borderAmount, 0), new Color((byte)(color.R * 0.25f), (byte)(color.G * 0.25f), (byte)(color.B * 0.25f)));
			MIRIZOUtility.DrawStringCentered(spriteBatch, levelClearFont, stringToDraw, position - new Vector2(borderAmount, 0), new Color((byte)(color.R * 0.25f), (byte)(color.G * 0.25f), (byte)(color.B * 0.25f)));
			MIRIZOUtility.DrawStringCentered(spriteBatch, levelClearFont, stringToDraw, position + new Vector2(0, borderAmount), new Color((byte)(color.R * 0.25f), (byte)(color.G * 0.25f), (byte)(color.B * 0.25f)));
			MIRIZOUtility.DrawStringCentered(spriteBatch, levelClearFont, stringToDraw, position - new Vector2(0, borderAmount), new Color((byte)(color.R * 0.25f), (byte)(color.G * 0.25f), (byte)(color.B * 0.25f)));
			// Drawn last so it covers the outline and shadow.
			MIRIZOUtility.DrawStringCentered(spriteBatch, levelClearFont, stringToDraw, position, color);
		}
	}
}
