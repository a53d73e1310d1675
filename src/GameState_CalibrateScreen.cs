/*
 * Singleton state that draws a white-framed gray panel with thumbstick calibration text. Its
 * Update sets RenderTargetScale to 1 and switches straight to the main menu, so it leaves on its
 * first updated frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace DorroRix
{
    public class GameState_CalibrateScreen : GameState
    {
        /// <summary>
        /// Created on first GetInstance call and reused after that.
        /// </summary>
        private static GameState_CalibrateScreen instance;


        private SpriteFont calibrationFont;

        private GameState_CalibrateScreen()
        {
        }

        public static GameState_CalibrateScreen GetInstance()
        { // singleton pattern
            if (instance == null)
            {
                instance = new GameState_CalibrateScreen();
            }
            return instance;
        }

        /// <summary>
        /// Runs from the base constructor; the font loads first, then the base loads the shared
        /// menu background.
        /// </summary>
        protected override void loadContent()
        {
            this.calibrationFont = Game1.Instance.Content.Load<SpriteFont>("Fonts/gameFont_med");
            base.loadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            // The scale is reset before the switch, so the main menu is drawn at scale 1.
            Game1.CurrentData.RenderTargetScale = 1;
            Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
            base.Update(gameTime);
        }

        protected override void mainDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
            // Both rectangles are centered at (640, 360) with the same origin. The gray one's
            // scale is 16 smaller on each axis (624 by 344 against 640 by 360), so a white margin
            // stays visible around it. Both scales follow RenderTargetScale.
            spriteBatch.Draw(Game1.TextureEmpty, new Vector2(640, 360), null, new Color(255, 255, 255), 0, Vector2.One, new Vector2(640, 360) * Game1.CurrentData.RenderTargetScale, SpriteEffects.None, 0);
            spriteBatch.Draw(Game1.TextureEmpty, new Vector2(640, 360), null, new Color(128, 128, 128), 0, Vector2.One, new Vector2(624, 344) * Game1.CurrentData.RenderTargetScale, SpriteEffects.None, 0);

            // Lines are spaced 40 apart from y 240 to 360; the last line at 440 leaves a blank row
            // before it.
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.calibrationFont, "USE THE THUMBSTICK TO", new Vector2(640, 240), Color.Black);
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.calibrationFont, "ADJUST THE SCREEN", new Vector2(640, 280), Color.Black);
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.calibrationFont, "UNTIL YOU CAN VIEW", new Vector2(640, 320), Color.Black);
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.calibrationFont, "THE WHITE BORDER", new Vector2(640, 360), Color.Black);
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.calibrationFont, "THEN PRESS START", new Vector2(640, 440), Color.Black);
            spriteBatch.End();
            base.mainDraw(spriteBatch);
        }
    }
}
