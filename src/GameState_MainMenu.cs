/*
 * Runs the main menu screen as a single shared game state: each frame Update eases every item's
 * scale, grey level and tilt toward its selected or idle target, moves the selection on
 * edge-triggered pad or keyboard input, and acts on the chosen item. The ItemSelected setter is
 * the one path that changes the highlight; it clamps the index, picks a new swing direction and
 * plays the move sound. mainDraw reads the per-item animation arrays to draw the menu rows over
 * the background and logo. Reset and loadContent both return the animation arrays to their idle
 * values.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorroRix
{
    public class GameState_MainMenu : GameState
    {
        private const int PURCHASE_ERROR_ALPHA_FADE = 4;
        private const int PURCHASE_ERROR_ALPHA = 500;
        private const int MAX_MENU_ITEM = 6;
        private const float MENU_SCALE_MIN = 0.9f;
        private const float MENU_SCALE_MAX = 1.4f;
        private const int MENU_COLOR_MIN = 128;
        private const int MENU_COLOR_MAX = 255;
        private const int MENU_ROTATION_DEG_MIN = -10;
        private const int MENU_ROTATION_DEG_MAX = 10;
        private const float MENU_ROTATION_LERP = 0.01f;
        /// <summary>
        /// Shared instance created lazily by GetInstance, so the selection and animation arrays
        /// persist each time the menu is entered again.
        /// </summary>
        private static GameState_MainMenu instance = null;

        private Texture2D menuSprites;
        private Texture2D menuSprites_trial;
        private Texture2D gameLogo;
        private Texture2D purchaseError;

        private int purchaseErrorAlpha = 0;
        
        /// <summary>
        /// Position on screen of main menu, from top left corner
        /// </summary>
        private Vector2 MENU_COORD_TOPLEFT = new Vector2(370, 360);        
        /// <summary>
        /// Vertical offset of the first menu row inside menuSprites; each row below it is 58 pixels
        /// further down.
        /// </summary>
        private int MENU_TEXTURE_COORD_TOP = 0;

        /// <summary>
        /// Which main menu item is selected. 
        /// </summary>
        private int itemSelected = 0;

        /// <summary>
        /// Per-item animation state, indexed like ItemSelected and filled with idle values by Reset
        /// and loadContent before the first Update.
        /// </summary>
        private float[] menuScale = new float[MAX_MENU_ITEM];
        private int[] menuColor = new int[MAX_MENU_ITEM];
        /// <summary>
        /// Direction the selected item is currently swinging; it flips whenever the tilt passes
        /// three quarters of the limit.
        /// </summary>
        private bool rotatePositive = true;
        private float[] menuRotation = new float[MAX_MENU_ITEM];

        private GameState_MainMenu()
        {
            menuMusic = "m_theme";
            // Starts with index 1, New Game, highlighted rather than Resume.
            itemSelected = 1;
        }

        public static GameState_MainMenu GetInstance()
        {
            if (instance == null)
            {
                instance = new GameState_MainMenu();
            }

            return instance;
        }

        /// <summary>
        /// Returns every item to idle scale, grey and tilt without touching itemSelected, so the
        /// previous choice stays highlighted.
        /// </summary>
        public override void Reset()
        {
            purchaseErrorAlpha = 0;
            for (int i = 0; i < MAX_MENU_ITEM; i++)
            {
                menuScale[i] = MENU_SCALE_MIN;
                menuColor[i] = MENU_COLOR_MIN;
                menuRotation[i] = 0.0f;
            }

            base.Reset();
        }

        protected override void loadContent()
        {
            purchaseError = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/purchaseError");
            gameLogo = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/logo_demo");
            menuSprites = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/pc_menuSprites");
            menuSprites_trial = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/menuSprites_trial");

            for (int i = 0; i < MAX_MENU_ITEM; i++)
            {
                menuScale[i] = MENU_SCALE_MIN;
                menuColor[i] = MENU_COLOR_MIN;
                menuRotation[i] = 0.0f;
            }

            base.loadContent();
        }

        public int ItemSelected
        {
            get { return itemSelected; }
            set
            {
                // A new swing direction is rolled only for an in-range change; for example,
                // pressing up on item 0 gives -1, which clamps back to 0 without a new direction
                // or a sound.
                if (itemSelected != value && value >= 0 && value < MAX_MENU_ITEM)
                {
                    rotatePositive = MIRIZOUtility.GetRandomBool();
                }

                // Clamping rather than wrapping means the selection stops at the first and last
                // items.
                int selected = MathHelper.Clamp(value, 0, MAX_MENU_ITEM - 1);
                if (itemSelected != selected)
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound("menu_move");
                }
                itemSelected = selected;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            purchaseErrorAlpha = 0;

            for (int i = 0; i < MAX_MENU_ITEM; i++)
            {
                if (i == ItemSelected)
                {
                    // Each frame closes 10% of the gap to the target: scale goes 0.9, 0.95, 0.995,
                    // and so on toward 1.4.
                    menuScale[i] = MathHelper.Lerp(menuScale[i], MENU_SCALE_MAX, 0.1f);
                    // The int cast truncates, so brightness stops rising once 10% of the gap drops
                    // below 1; from 128 it settles at 246, not 255.
                    menuColor[i] = (int)MathHelper.Lerp(menuColor[i], MENU_COLOR_MAX, 0.1f);

                    if (rotatePositive)
                    {
                        menuRotation[i] = MathHelper.Lerp(menuRotation[i], MENU_ROTATION_DEG_MAX, MENU_ROTATION_LERP);
                        // Flipping at 7.5 degrees, before the slow 1% lerp gets close to 10, makes
                        // the highlighted item rock roughly between -7.5 and +7.5 degrees.
                        if (menuRotation[i] > ((float)MENU_ROTATION_DEG_MAX * 0.75f))
                        {
                            rotatePositive = !rotatePositive;
                        }
                    }
                    else
                    {
                        menuRotation[i] = MathHelper.Lerp(menuRotation[i], MENU_ROTATION_DEG_MIN, MENU_ROTATION_LERP);
                        if (menuRotation[i] < ((float)MENU_ROTATION_DEG_MIN * 0.75f))
                        {
                            rotatePositive = !rotatePositive;
                        }
                    }
                }
                else
                {
                    menuScale[i] = MathHelper.Lerp(menuScale[i], MENU_SCALE_MIN, 0.1f);
                    menuColor[i] = (int)MathHelper.Lerp(menuColor[i], MENU_COLOR_MIN, 0.1f);
                    // Unselected items straighten four times faster than the selected one swings.
                    menuRotation[i] = MathHelper.Lerp(menuRotation[i], 0.0f, MENU_ROTATION_LERP * 4);
                    // Snaps small leftover tilts to zero, since the lerp alone would only approach
                    // zero and never reach it.
                    if (Math.Abs(menuRotation[i]) < 0.25f)
                    {
                        menuRotation[i] = 0;
                    }
                }
            }

            //Menu buttons in the "up" direction
            if ((Game1.Gps.DPad.Up == ButtonState.Pressed && Game1.Pgps.DPad.Up != ButtonState.Pressed)
                || (Game1.Gps.ThumbSticks.Left.Y >= MIRIZOInput.DIGITAL_THRESHOLD && Game1.Pgps.ThumbSticks.Left.Y < MIRIZOInput.DIGITAL_THRESHOLD)
                || (Game1.Kbs.IsKeyDown(Keys.W) && Game1.Pkbs.IsKeyUp(Keys.W))
                || (Game1.Kbs.IsKeyDown(Keys.Up) && Game1.Pkbs.IsKeyUp(Keys.Up))
                )
            {
                // Up lowers the index because rows are drawn top to bottom in index order; each
                // condition fires only on the transition, comparing Gps/Kbs against Pgps/Pkbs, so
                // a held input moves once.
                ItemSelected--;
            }

            //Menu buttons in the "down" direction
            if ((Game1.Gps.DPad.Down == ButtonState.Pressed && Game1.Pgps.DPad.Down != ButtonState.Pressed)
                || (Game1.Gps.ThumbSticks.Left.Y <= -MIRIZOInput.DIGITAL_THRESHOLD && Game1.Pgps.ThumbSticks.Left.Y > -MIRIZOInput.DIGITAL_THRESHOLD)
                || (Game1.Kbs.IsKeyDown(Keys.S) && Game1.Pkbs.IsKeyUp(Keys.S))
                || (Game1.Kbs.IsKeyDown(Keys.Down) && Game1.Pkbs.IsKeyUp(Keys.Down))
                )
            {
                ItemSelected++;
            }


            if ((Game1.Gps.Buttons.A == ButtonState.Pressed && Game1.Pgps.Buttons.A != ButtonState.Pressed)
                || (Game1.Gps.Buttons.Start == ButtonState.Pressed && Game1.Pgps.Buttons.Start != ButtonState.Pressed)
                || (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Kick) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Kick))
                || (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Jump) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Jump)) 
                || (Game1.Kbs.IsKeyDown(Keys.Space) && Game1.Pkbs.IsKeyUp(Keys.Space))
                || (Game1.Kbs.IsKeyDown(Keys.Enter) && Game1.Pkbs.IsKeyUp(Keys.Enter))
                )
            {
                // Confirm also accepts the player's configured kick and jump keys from
                // CurrentData, along with Space, Enter, A and Start.
                chooseItem();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Plays the confirm sound, then dispatches on the index; the cases must stay in the same
        /// order as the rows in menuSprites.
        /// </summary>
        private void chooseItem()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("menu_ok");
            switch (ItemSelected)
            {
                case 0: //Resume Game
                    // Resumes from the level, death count and timer held in CurrentData.
                    Game1.ResumeGame(
                        Game1.CurrentData.SuspendedInfo_LevelNumber,
                        Game1.CurrentData.SuspendedInfo_Deaths,
                        Game1.CurrentData.SuspendedInfo_Timer);
                    break;

                case 1: //New Game
                    Game1.StartNewGame();
                    break;

                case 2: //HiScores
                    Game1.Instance.ChangeGameState(GameState_HiScores.GetInstance());
                    break;

                case 3: //Options
                    Game1.Instance.ChangeGameState(GameState_Options.GetInstance());
                    break;

                case 4: //Credits
                    Game1.Instance.ChangeGameState(GameState_Credits.GetInstance());
                    break;

                case 5: //Exit
                    // EXITING is set before Exit is called.
                    Game1.EXITING = true;
                    Game1.Instance.Exit();
                    break;
            }
        }

        protected override void mainDraw(SpriteBatch spriteBatch)
        {
            // Draws in virtual coordinates through the ResolutionHelper transform; PointClamp
            // keeps the scaled and rotated sprites pixel-sharp.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());

            spriteBatch.Draw(menuBG, Vector2.Zero, Color.White);
            spriteBatch.Draw(gameLogo, Vector2.Zero, Color.White);

            for (int i = 0; i < MAX_MENU_ITEM; i++)
            {
                // Each row is a 540x58 cell taken from the sprite sheet, tinted grey by menuColor.
                // The origin (270,29) is the cell's centre, so rotation and scale pivot there, and
                // the +(270,29) offset keeps the unscaled top-left at MENU_COORD_TOPLEFT plus
                // 50*i. For example, item 2 is centred at (640,489) using source rows 116 to 173.
                // Rows are spaced 50 pixels apart but are 58 tall, so neighbouring items overlap.
                spriteBatch.Draw(
                    menuSprites,
                    MENU_COORD_TOPLEFT + new Vector2(270, 29 + 50 * i),
                    new Rectangle(0, MENU_TEXTURE_COORD_TOP + 58 * i, 540, 58),
                    new Color(menuColor[i], menuColor[i], menuColor[i]),
                    MathHelper.ToRadians(menuRotation[i]),
                    new Vector2(270, 29),
                    menuScale[i],
                    SpriteEffects.None,
                    0);
            }

            // Alpha is clamped to 0 to 255 before the byte cast, so values such as 500 draw fully
            // opaque instead of wrapping around.
            spriteBatch.Draw(purchaseError, Vector2.Zero, new Color(MENU_COLOR_MAX, MENU_COLOR_MAX, MENU_COLOR_MAX, (int)(byte)MathHelper.Clamp(purchaseErrorAlpha, 0, MENU_COLOR_MAX)));

            spriteBatch.End();

            base.mainDraw(spriteBatch);
        }
    }
}
