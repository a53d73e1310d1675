/*
 * Splash screen singleton. Update adds elapsed milliseconds to splashTimer and, once it reaches
 * SPLASH_TIME (2500), calls ChangeGameState with the main menu. mainDraw fades the logo in from
 * that same timer, and Reset zeroes it before the base reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorroRix
{
	public class GameState_Splash : GameState
	{
		private const int SPLASH_TIME = 2500;
		
		private Texture2D RENDALIXLogo;
		
		private int splashTimer = 0;
		private bool musicStarted = false;
		
		private static GameState_Splash instance = null;
		
		private GameState_Splash ()
		{
		}
		
		public static GameState_Splash GetInstance ()
		{
			if (instance == null) {
				instance = new GameState_Splash ();
			}
			return instance;
		}
		
		public override void Reset ()
		{
			splashTimer = 0;

			base.Reset ();
		}
		
		protected override void loadContent ()
		{
			RENDALIXLogo = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/logoRENDALIX");

			base.loadContent ();
		}
		
		protected override void Update (GameTime gameTime)
		{
			splashTimer += gameTime.ElapsedGameTime.Milliseconds;

			if(splashTimer >= SPLASH_TIME)
			{
				Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
			}
	
			base.Update (gameTime);
		}
		
		protected override void mainDraw (SpriteBatch spriteBatch)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());

			// Alpha is splashTimer / 2 - 250 with integer division, clamped to 0..255. It is 0
			// until 500 ms, 125 at 750 ms and full at 1010 ms.
			spriteBatch.Draw(RENDALIXLogo, Vector2.Zero, new Color(255, 255, 255, (int)(byte)MathHelper.Clamp((splashTimer/2)-250, 0, 255)));
			
			spriteBatch.End();
			
			base.mainDraw (spriteBatch);
		}
	}
}
