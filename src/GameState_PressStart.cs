/*
 * Title screen singleton that draws the menu background and logo. Once Game1's fade alpha is zero,
 * it also draws a swaying sprite cut from the menu sheet. Update advances the sway angle and calls
 * ChangeGameState with the main menu instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorroRix
{
	public class GameState_PressStart : GameState
	{
		private Texture2D menuSprites;
		private Texture2D gameLogo;
		private Texture2D credits;

		private int loadTimer = 0;

		/// <summary>
		/// Sway limits in degrees; mainDraw converts with ToRadians.
		/// </summary>
		private const int MENU_ROTATION_DEG_MIN = -10;
		private const int MENU_ROTATION_DEG_MAX = 10;
		private bool rotatePositive = true;

		/// <summary>
		/// Each update moves the angle 1% of the remaining way toward the current limit, so it
		/// slows as it nears it.
		/// </summary>
		private const float MENU_ROTATION_LERP = 0.01f;
		private float menuRotation = 0f;

		private static GameState_PressStart instance = null;
		
		private GameState_PressStart ()
		{
			menuMusic = "m_theme";
		}
		
		public static GameState_PressStart GetInstance ()
		{
			if (instance == null) {
				instance = new GameState_PressStart ();
			}
			return instance;
		}
		
		protected override void loadContent ()
		{
			credits = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/credits");
			gameLogo = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/logo");
			menuSprites = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/pc_menuSprites");

			base.loadContent ();
		}
		
		protected override void Update (GameTime gameTime)
		{
			if(rotatePositive)
			{
				menuRotation = MathHelper.Lerp(menuRotation, MENU_ROTATION_DEG_MAX, MENU_ROTATION_LERP);
				// Direction flips at 75% of the limit, ±7.5 degrees, because 1% steps only
				// approach ±10.
				if(menuRotation > MENU_ROTATION_DEG_MAX * 0.75f)
				{
					rotatePositive = !rotatePositive;
				}
			}
			else
			{
				menuRotation = MathHelper.Lerp(menuRotation, MENU_ROTATION_DEG_MIN, MENU_ROTATION_LERP);
				if(menuRotation < MENU_ROTATION_DEG_MIN * 0.75f)
				{
					rotatePositive = !rotatePositive;
				}
			}

			Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
		}
		
		protected override void mainDraw (SpriteBatch spriteBatch)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
			
			spriteBatch.Draw(menuBG, Vector2.Zero, Color.White);
			spriteBatch.Draw(gameLogo, Vector2.Zero, Color.White);

			if(Game1.Instance.FadeAlpha <= 0)
			{
				if(loadTimer <= 0)
				{
					// The source strip is 540×58. Placing it at (379, 567) plus its half size,
					// with that half size as origin, makes it rotate and scale 1.5× about its own
					// center. loadTimer picks the strip at y 348 when zero or less, else the one
					// at y 870.
					spriteBatch.Draw(menuSprites, new Vector2(379, 567) + new Vector2(270, 29), new Rectangle(0, 348, 540, 58), Color.White, MathHelper.ToRadians(menuRotation), new Vector2(270, 29), 1.5f, SpriteEffects.None, 0f);
				}
				else
				{
					spriteBatch.Draw(menuSprites, new Vector2(379, 567) + new Vector2(270, 29), new Rectangle(0, 870, 540, 58), Color.White, MathHelper.ToRadians(menuRotation), new Vector2(270, 29), 1.5f, SpriteEffects.None, 0f);
				}
			}
			
			spriteBatch.End();
			
			base.mainDraw (spriteBatch);
		}
	}
}
