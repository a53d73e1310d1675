/*
 * Shows the saved records from Game1.CurrentData as centred text over the menu background, scaled
 * through ResolutionHelper's matrix. GetInstance creates a single instance the first time it is
 * asked for. loadContent loads the medium font before the base class loads its content. Update
 * leaves for the main menu, and mainDraw reads the scores again each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
    /// <summary>
    /// Shows the best time and the most critters left over a finished run, until any confirm or
    /// back input returns to the main menu.
    /// </summary>
    public class GameState_HiScores : GameState
    {
        private static GameState_HiScores instance;
        private SpriteFont font;

        private GameState_HiScores()
        {
            this.menuMusic = "m_theme";
        }

        public static GameState_HiScores GetInstance()
        { // singleton pattern
            if (instance == null)
            {
                instance = new GameState_HiScores();
            }
            return instance;
        }

        protected override void loadContent()
        {
            this.font = Game1.Instance.Content.Load<SpriteFont>("Fonts/gameFont_med");
            base.loadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            // X and Y also leave, so any face button backs out.
            if (MIRIZOInput.ConfirmPressed() || MIRIZOInput.BackPressed()
                || MIRIZOInput.ButtonPressed(Buttons.X) || MIRIZOInput.ButtonPressed(Buttons.Y))
            {
                // The state changes before the sound plays, so the sound still plays on the frame
                // the screen is left.
                Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
                MIRIZOAudioEngine.GetInstance().PlaySound("menu_no");
            }
            base.Update(gameTime);
        }

        protected override void mainDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
            spriteBatch.Draw(this.menuBG, Vector2.Zero, Color.White);
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.font, "HIGH SCORES", new Vector2(640, 200), Color.Black);
            // Level stores the run's Timer here only when it is lower, so this is the fastest
            // finish, converted from milliseconds.
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.font, "BEST TIME: " + MIRIZOUtility.ConvertMillisecondsToTime(Game1.CurrentData.Score_BestTime), new Vector2(640, 320), Color.Black);
            // Stored as 100 minus the run's total deaths, kept only when higher.
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.font, "MOST CRITTERS LEFT: " + Game1.CurrentData.Score_LivesLeft, new Vector2(640, 400), Color.Black);
            spriteBatch.End();
            base.mainDraw(spriteBatch);
        }
    }
}
