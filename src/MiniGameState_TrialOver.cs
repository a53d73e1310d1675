/*
 * Runs the two-item menu shown when the trial ends, drawn over a full-screen background: item 0
 * closes the menu and item 1 goes to the main menu. Per-item scale, grey and rotation arrays are
 * eased each frame toward an enlarged, brightened, wobbling look for the selected item and back to
 * rest for the others. The ItemSelected setter clamps navigation and supplies the move sound and a
 * new wobble direction. Draw begins and ends its own SpriteBatch with the resolution transform and
 * finishes with a purchase-error overlay whose opacity comes from purchaseErrorAlpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class MiniGameState_TrialOver : MiniGameState
    {

        private const int PURCHASE_ERROR_ALPHA_FADE = 4;
        private const int PURCHASE_ERROR_ALPHA = 500;
        private int purchaseErrorAlpha = 0;

        // Singleton pattern
        private static MiniGameState_TrialOver instance = null;
        protected Texture2D menuBG;
        private Texture2D trialOverTexture;
        private Texture2D menuSprites;
        private Texture2D purchaseError;

        public static MiniGameState_TrialOver GetInstance()
        {
            if ( instance == null )
            {
                instance = new MiniGameState_TrialOver();
            }
            return instance;
        }

        private static Vector2 MENU_COORD_TOPLEFT = new Vector2( 370f, 426f );

        private const int MAX_MENU_ITEM = 2;
        private int itemSelected = 0;
        /// <summary>
        /// Top row of this menu's strips on the shared pc_menuSprites sheet; each item occupies the
        /// next 58 pixels below it.
        /// </summary>
        private int MENU_TEXTURE_COORD_TOP = 406;

        private float[] menuScale = new float[MAX_MENU_ITEM];
        private int[] menuColor = new int[MAX_MENU_ITEM];
        private bool rotatePositive = true;
        private float[] menuRotation = new float[MAX_MENU_ITEM];

        private const float MENU_SCALE_MIN = 1.0f;
        private const float MENU_SCALE_MAX = 1.5f;

        private const int MENU_COLOR_MIN = 128;
        private const int MENU_COLOR_MAX = 255;

        private const int MENU_ROTATION_DEG_MIN = -10;
        private const int MENU_ROTATION_DEG_MAX = 10;
        private const float MENU_ROTATION_LERP = 0.01f;


        private MiniGameState_TrialOver() { }

        /// <summary>
        /// Moves the selection back to item 0, hides the purchase-error overlay and returns every
        /// item to rest before the base reset.
        /// </summary>
        public override void Reset( GameState parent )
        {
            itemSelected = 0;
            purchaseErrorAlpha = 0;

            for(int i=0;i<MAX_MENU_ITEM;i++)
            {
                menuScale[i] = MENU_SCALE_MIN;
                menuColor[i] = MENU_COLOR_MIN;
                menuRotation[i] = 0;
            }

            base.Reset( parent );
        }

        protected override void loadContent()
        {
			menuBG = Game1.Instance.Content.Load<Texture2D> ("Sprites/Menus/treasureMap");
			purchaseError = Game1.Instance.Content.Load<Texture2D> ("Sprites/Menus/purchaseError");
            trialOverTexture = Game1.Instance.Content.Load<Texture2D>( "Sprites/Menus/trialOver" );
			menuSprites = Game1.Instance.Content.Load<Texture2D> ("Sprites/Menus/pc_menuSprites");

            for(int i=0;i<MAX_MENU_ITEM;i++)
            {
                menuScale[i] = MENU_SCALE_MIN;
                menuColor[i] = MENU_COLOR_MIN;
                menuRotation[i] = 0;
            }
        }


        public int ItemSelected
        {
            get
            {
                return itemSelected;
            }
            set
            {
                // A fresh random wobble direction is chosen only when the value changes and is in
                // range, so stepping up from item 0 (value -1) keeps the current direction.
                if ( itemSelected != value )
                {
                    if ( value >= 0 && value < MAX_MENU_ITEM )
                    {
                        rotatePositive = MIRIZOUtility.GetRandomBool();
                    }
                }
                // Clamping holds the index in 0..1, and the move sound plays only on a real
                // change, so pushing past either end is silent.
                int retVal = MathHelper.Clamp( value, 0, MAX_MENU_ITEM - 1 );

                if ( itemSelected != retVal )
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound( "menu_move" );
                }
                itemSelected = retVal;
            }
        }

        protected override void Update( GameTime gameTime )
        {
            purchaseErrorAlpha = 0;

            close();

            for ( int i = 0; i < MAX_MENU_ITEM; i++ )
            {
                if ( i == ItemSelected )
                {
                    // Scale and grey cover 10% of the remaining gap per frame; e.g. grey goes from
                    // 128 to 140 on the first frame, because the int cast drops the fraction of
                    // 140.7.
                    menuScale[i] = MathHelper.Lerp( menuScale[i], MENU_SCALE_MAX, 0.1f );
                    menuColor[i] = (int) MathHelper.Lerp( menuColor[i], MENU_COLOR_MAX, 0.1f );
                    if ( rotatePositive )
                    {
                        // At 1% per frame the rotation never reaches the ±10 degree target, so the
                        // direction flips once it passes ±7.5, producing the wobble.
                        menuRotation[i] = MathHelper.Lerp( menuRotation[i], MENU_ROTATION_DEG_MAX, MENU_ROTATION_LERP );
                        if ( menuRotation[i] > MENU_ROTATION_DEG_MAX - 2.5f )
                        {
                            rotatePositive = !rotatePositive;
                        }
                    }
                    else
                    {
                        menuRotation[i] = MathHelper.Lerp( menuRotation[i], MENU_ROTATION_DEG_MIN, MENU_ROTATION_LERP );
                        if ( menuRotation[i] < MENU_ROTATION_DEG_MIN + 2.5f )
                        {
                            rotatePositive = !rotatePositive;
                        }
                    }
                }
                else
                {
                    menuScale[i] = MathHelper.Lerp( menuScale[i], MENU_SCALE_MIN, 0.1f );
                    menuColor[i] = (int) MathHelper.Lerp( menuColor[i], MENU_COLOR_MIN, 0.1f );
                    // Unselected items relax to 0 degrees at 4% per frame and snap to 0 below 0.25
                    // degrees.
                    menuRotation[i] = MathHelper.Lerp( menuRotation[i], 0, 0.04f );
                    if ( Math.Abs( menuRotation[i] ) < 0.25f )
                    {
                        menuRotation[i] = 0;
                    }
                }
            }
        }

        protected override void moveUp()
        {
            ItemSelected--;
            base.moveUp();
        }

        protected override void moveDown()
        {
            ItemSelected++;
            base.moveDown();
        }
        protected override void pressedA()
        {
            pressedStart();
        }
        protected override void pressedStart()
        {
            // The confirm sound plays before either branch, so both choices are acknowledged.
            MIRIZOAudioEngine.GetInstance().PlaySound( "menu_ok" );
            if ( ItemSelected == 0 )
            {
                close();
            }
            else
            {
                Game1.Instance.ChangeGameState( GameState_MainMenu.GetInstance() );
            }
            base.pressedStart();
        }

        public override void Draw( SpriteBatch spriteBatch )
        {

			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix());
            // Background first, then the trial-over artwork, then the menu strips, then the error
            // overlay; deferred sorting keeps that call order on screen.
            spriteBatch.Draw( menuBG, Vector2.Zero, Color.White );
            spriteBatch.Draw( trialOverTexture, Vector2.Zero, Color.White );
			for(int i=0;i<MAX_MENU_ITEM;i++)
			{
				// Each 540x58 strip is drawn around its center (270, 29) so scale and rotation
				// pivot in the middle; item 0's center lands at (640, 455) and item 1's at (640,
				// 513).
				spriteBatch.Draw( menuSprites, MENU_COORD_TOPLEFT + new Vector2( 270, 29 + 58*i ), new Rectangle( 0, MENU_TEXTURE_COORD_TOP + 58*i, 540, 58 ), new Color( menuColor[i], menuColor[i], menuColor[i] ), MathHelper.ToRadians( menuRotation[i] ), new Vector2( 270f, 29f ), menuScale[i], SpriteEffects.None, 0f );
			}
			// Alpha is clamped to 0..255 before the byte cast, so a value such as 500 becomes 255
			// rather than wrapping; at 0 the overlay is invisible.
			spriteBatch.Draw( purchaseError, Vector2.Zero, new Color( MENU_COLOR_MAX, MENU_COLOR_MAX, MENU_COLOR_MAX, (int)(byte)MathHelper.Clamp( purchaseErrorAlpha, 0, MENU_COLOR_MAX ) ) );
            spriteBatch.End();
        }
    }
}
