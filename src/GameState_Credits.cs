/*
 * Singleton state that shows a full-screen credits image. Any newly pressed face button, Start or
 * Back on Game1's gamepad state, or a new press of the kick key, jump key, Space, Escape or Enter,
 * returns to the main menu with a sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace DorroRix
{
    public class GameState_Credits : GameState
    {

        /// <summary>
        /// Created lazily by GetInstance and reused.
        /// </summary>
        private static GameState_Credits instance;
        private Texture2D credits;

        private GameState_Credits()
        {
            // Set after the base constructor has loaded content; Reset later plays this track.
            this.menuMusic = "m_theme";
        }

        public static GameState_Credits GetInstance()
        { // singleton pattern
            if (instance == null)
            {
                instance = new GameState_Credits();
            }
            return instance;
        }

        protected override void loadContent()
        {
            this.credits = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/credits");
            base.loadContent();
        }

        /// <summary>
        /// Each test needs the input down now and not down in the previous state, so a key held
        /// through the switch does not fire again. It reads Game1's shared pad and keyboard states,
        /// not the base per-player lists, whose hooks do nothing here.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            if (Game1.Gps.Buttons.A == ButtonState.Pressed && Game1.Pgps.Buttons.A != ButtonState.Pressed
            || Game1.Gps.Buttons.B == ButtonState.Pressed && Game1.Pgps.Buttons.B != ButtonState.Pressed
            || Game1.Gps.Buttons.X == ButtonState.Pressed && Game1.Pgps.Buttons.X != ButtonState.Pressed
            || Game1.Gps.Buttons.Y == ButtonState.Pressed && Game1.Pgps.Buttons.Y != ButtonState.Pressed
            || Game1.Gps.Buttons.Start == ButtonState.Pressed && Game1.Pgps.Buttons.Start != ButtonState.Pressed
            || Game1.Gps.Buttons.Back == ButtonState.Pressed && Game1.Pgps.Buttons.Back != ButtonState.Pressed
            || (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Kick) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Kick))
            || (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Jump) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Jump))
            || (Game1.Kbs.IsKeyDown(Keys.Space) && Game1.Pkbs.IsKeyUp(Keys.Space))
            || (Game1.Kbs.IsKeyDown(Keys.Escape) && Game1.Pkbs.IsKeyUp(Keys.Escape))
            || (Game1.Kbs.IsKeyDown(Keys.Enter) && Game1.Pkbs.IsKeyUp(Keys.Enter)) )
            {
                // The state is switched before the sound plays.
                Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
                MIRIZOAudioEngine.GetInstance().PlaySound("menu_no");
            }
            base.Update(gameTime);
        }

        protected override void mainDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
            // The image is drawn at the origin, unscaled, under the resolution transform.
            spriteBatch.Draw(this.credits, Vector2.Zero, Color.White);
            spriteBatch.End();
            base.mainDraw(spriteBatch);
        }
    }
}
