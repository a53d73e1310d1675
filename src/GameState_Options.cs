/*
 * Edits the volume and tutorial settings held in Game1.CurrentData, so a change takes effect at
 * once and is written to disk when the screen is left. Up and down move ItemSelected, whose setter
 * clamps it and plays the move sound. Left and right pass -1 or +1 to changeValue for the selected
 * row. Confirm toggles tutorials or leaves, and back always leaves through saveAndLeave, which
 * saves before returning to the main menu. mainDraw rebuilds the row texts every frame and lights
 * the row at ItemSelected.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
    /// <summary>
    /// Sound effect and music volumes (0 to 10) and the tutorial texts; leaving saves them.
    /// </summary>
    public class GameState_Options : GameState
    {
        /// <summary>
        /// These are indexes into the lines array in mainDraw, so their order must match it;
        /// MAX_MENU_ITEM is the row count.
        /// </summary>
        private const int ITEM_SFX = 0;
        private const int ITEM_MUSIC = 1;
        private const int ITEM_TUTORIALS = 2;
        private const int ITEM_BACK = 3;
        private const int MAX_MENU_ITEM = 4;
        /// <summary>
        /// The grey level of rows that are not selected; the selected row is drawn white.
        /// </summary>
        private const int MENU_COLOR_MIN = 128;
        private const int MENU_COLOR_MAX = 255;

        private static GameState_Options instance;
        private SpriteFont font;

        private int itemSelected = 0;

        private GameState_Options()
        {
            this.menuMusic = "m_theme";
        }

        public static GameState_Options GetInstance()
        { // singleton pattern
            if (instance == null)
            {
                instance = new GameState_Options();
            }
            return instance;
        }

        protected override void loadContent()
        {
            this.font = Game1.Instance.Content.Load<SpriteFont>("Fonts/gameFont_med");
            base.loadContent();
        }

        public int ItemSelected
        {
            get { return itemSelected; }
            set
            {
                // Clamped at both ends; the move sound plays only when the selection changes.
                int selected = MathHelper.Clamp(value, 0, MAX_MENU_ITEM - 1);
                // At BACK (3), ItemSelected++ asks for 4, which clamps back to 3, so there is no
                // sound.
                if (itemSelected != selected)
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound("menu_move");
                }
                itemSelected = selected;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // && binds tighter than ||, so the stick only counts on the frame it crosses the
            // threshold, judged against Pgps; holding the stick does not repeat.
            if (MIRIZOInput.ButtonPressed(Buttons.DPadUp) || MIRIZOInput.KeyPressed(Keys.Up) || MIRIZOInput.KeyPressed(Keys.W)
                || Game1.Gps.ThumbSticks.Left.Y >= MIRIZOInput.DIGITAL_THRESHOLD && Game1.Pgps.ThumbSticks.Left.Y < MIRIZOInput.DIGITAL_THRESHOLD)
            {
                ItemSelected--;
            }
            if (MIRIZOInput.ButtonPressed(Buttons.DPadDown) || MIRIZOInput.KeyPressed(Keys.Down) || MIRIZOInput.KeyPressed(Keys.S)
                || Game1.Gps.ThumbSticks.Left.Y <= -MIRIZOInput.DIGITAL_THRESHOLD && Game1.Pgps.ThumbSticks.Left.Y > -MIRIZOInput.DIGITAL_THRESHOLD)
            {
                ItemSelected++;
            }
            if (MIRIZOInput.ButtonPressed(Buttons.DPadLeft) || MIRIZOInput.KeyPressed(Keys.Left)
                || Game1.Gps.ThumbSticks.Left.X <= -MIRIZOInput.DIGITAL_THRESHOLD && Game1.Pgps.ThumbSticks.Left.X > -MIRIZOInput.DIGITAL_THRESHOLD)
            {
                // On the tutorials row left also toggles, because changeValue ignores amount
                // there; on the BACK row it does nothing.
                changeValue(-1);
            }
            if (MIRIZOInput.ButtonPressed(Buttons.DPadRight) || MIRIZOInput.KeyPressed(Keys.Right)
                || Game1.Gps.ThumbSticks.Left.X >= MIRIZOInput.DIGITAL_THRESHOLD && Game1.Pgps.ThumbSticks.Left.X < MIRIZOInput.DIGITAL_THRESHOLD)
            {
                changeValue(1);
            }

            // Back is checked first, and the else keeps one frame from both leaving and
            // confirming.
            if (MIRIZOInput.BackPressed())
            {
                saveAndLeave();
            }
            else if (MIRIZOInput.ConfirmPressed())
            {
                // Confirm does nothing on the two volume rows, which change only with left and
                // right.
                if (ItemSelected == ITEM_TUTORIALS)
                {
                    changeValue(1);
                }
                else if (ItemSelected == ITEM_BACK)
                {
                    saveAndLeave();
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// The setters clamp the volumes to 0..10; the new volume is heard at once.
        /// </summary>
        private void changeValue(int amount)
        {
            switch (ItemSelected)
            {
                case ITEM_SFX:
                    Game1.CurrentData.SFXVolume += amount;
                    // PlaySound reads SFXVolume when it is called, so this sound is heard at the
                    // volume just set.
                    MIRIZOAudioEngine.GetInstance().PlaySound("menu_move");
                    break;
                case ITEM_MUSIC:
                    Game1.CurrentData.MusicVolume += amount;
                    // The track name is unchanged, so PlayMusic keeps the same track playing and
                    // only applies the new music volume.
                    MIRIZOAudioEngine.GetInstance().PlayMusic(this.menuMusic);
                    break;
                case ITEM_TUTORIALS:
                    Game1.CurrentData.ShowTutorials = !Game1.CurrentData.ShowTutorials;
                    MIRIZOAudioEngine.GetInstance().PlaySound("menu_ok");
                    break;
            }
        }

        private void saveAndLeave()
        {
            // Save runs while this screen is still the current state, before the main menu takes
            // over.
            MIRIZOSaveGameEngine.GetInstance().Save();
            Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_no");
        }

        protected override void mainDraw(SpriteBatch spriteBatch)
        {
            // Built each frame from CurrentData so the rows show the current values, in ITEM_
            // order.
            string[] lines =
            {
                "SOUND EFFECTS: " + Game1.CurrentData.SFXVolume,
                "MUSIC: " + Game1.CurrentData.MusicVolume,
                "TUTORIALS: " + (Game1.CurrentData.ShowTutorials ? "ON" : "OFF"),
                "BACK"
            };

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
            spriteBatch.Draw(this.menuBG, Vector2.Zero, Color.White);
            MIRIZOUtility.DrawStringCentered(spriteBatch, this.font, "OPTIONS", new Vector2(640, 180), Color.Black);
            for (int i = 0; i < MAX_MENU_ITEM; i++)
            {
                int shade = (i == ItemSelected) ? MENU_COLOR_MAX : MENU_COLOR_MIN;
                // Rows sit 70 pixels apart from y 300; for example BACK (i = 3) is at y 510.
                MIRIZOUtility.DrawStringCentered(spriteBatch, this.font, lines[i], new Vector2(640, 300 + 70 * i), new Color(shade, shade, shade));
            }
            spriteBatch.End();
            base.mainDraw(spriteBatch);
        }
    }
}
