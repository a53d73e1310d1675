/*
 * Runs the two-item pause menu drawn over the level: item 0 resumes play, and item 1 saves and
 * returns to the main menu. Per-item arrays hold scale, grey level and rotation. Each frame,
 * Update eases these toward a larger, brighter, wobbling look for the selected item and back to
 * rest for the others. The ItemSelected setter clamps navigation to the valid range and supplies
 * the move sound and a fresh wobble direction. Draw begins and ends its own SpriteBatch with the
 * resolution transform, dimming the screen and adding letterbox bars before drawing the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class MiniGameState_Paused : MiniGameState
    {
        private static MiniGameState_Paused instance;
        private Texture2D pauseTexture;
        private Texture2D menuSprites;

        public static MiniGameState_Paused GetInstance()
        {
            if ( instance == null )
            {
                instance = new MiniGameState_Paused();
            }
            return instance;
        }

        private static Vector2 MENU_COORD_TOPLEFT = new Vector2( 370f, 426f );
        private const int MAX_MENU_ITEM = 2;
        private int MENU_TEXTURE_COORD_TOP = 522;
        private int itemSelected = 0;
        /// <summary>
        /// Indexed by menu item; Reset and loadContent both return every entry to minimum scale,
        /// minimum grey and zero rotation.
        /// </summary>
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

        private MiniGameState_Paused() {}

        public override void Reset( GameState parent )
        {
            itemSelected = 0;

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
            pauseTexture = Game1.Instance.Content.Load<Texture2D>( "Sprites/Menus/paused" );
            menuSprites = Game1.Instance.Content.Load<Texture2D>( "Sprites/Menus/pc_menuSprites" );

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
                // A new wobble direction is picked only for a changed, in-range value, so pressing
                // up on item 0 (value -1) leaves the direction alone.
                if ( itemSelected != value )
                {
                    if ( value >= 0 && value < MAX_MENU_ITEM )
                    {
                        rotatePositive = MIRIZOUtility.GetRandomBool();
                    }
                }
                // Clamping keeps the index in 0..1, and the move sound plays only if the clamped
                // value really changed, so bumping against either end is silent.
                int retVal = MathHelper.Clamp( value, 0, MAX_MENU_ITEM - 1 );

                if ( itemSelected != retVal )
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound( "menu_move" );
                }
                itemSelected = retVal;
            }
        }

        protected override void Update(GameTime gameTime)
        {
			for(int i=0;i<MAX_MENU_ITEM;i++)
			{
				if(i == ItemSelected)
				{
					// Scale and grey close 10% of the remaining gap per frame; the grey is
					// truncated to int each frame, so it settles just below 255 once a tenth of
					// the gap is under 1.
					menuScale[i] = MathHelper.Lerp(menuScale[i],  MENU_SCALE_MAX, 0.1f);
					menuColor[i] = (int)MathHelper.Lerp(menuColor[i], MENU_COLOR_MAX, 0.1f);
					if( rotatePositive )
					{
						// At 1% per frame the rotation never reaches +10 degrees, so the direction
						// flips once it passes 7.5, and the same holds mirrored on the negative
						// side, giving a back-and-forth wobble.
						menuRotation[i] = MathHelper.Lerp(menuRotation[i], MENU_ROTATION_DEG_MAX, MENU_ROTATION_LERP);
						if( menuRotation[i] > MENU_ROTATION_DEG_MAX-2.5f )
						{
							rotatePositive = !rotatePositive;
						}
					}
					else
					{
						menuRotation[i] = MathHelper.Lerp(menuRotation[i], MENU_ROTATION_DEG_MIN, MENU_ROTATION_LERP);
						if( menuRotation[i] < MENU_ROTATION_DEG_MIN+2.5f )
						{
							rotatePositive = !rotatePositive;
						}
					}
				}
				else
				{
					menuScale[i] = MathHelper.Lerp(menuScale[i],  MENU_SCALE_MIN, 0.1f);
					menuColor[i] = (int)MathHelper.Lerp(menuColor[i], MENU_COLOR_MIN, 0.1f);
					// Unselected items ease back to 0 degrees at 4% per frame and snap to exactly
					// 0 below 0.25 degrees so they come to rest.
					menuRotation[i] = MathHelper.Lerp(menuRotation[i], 0, 0.04f);
					if( Math.Abs(menuRotation[i]) < 0.25f )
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
            // Item 0 resumes through the same path as the back button; any other item saves before
            // leaving for the main menu.
            if ( ItemSelected == 0 )
            {
                pressedBorBack();
            }
            else
            {
                MIRIZOAudioEngine.GetInstance().PlaySound( "menu_ok" );
                MIRIZOSaveGameEngine.GetInstance().Save();
                Game1.Instance.ChangeGameState( GameState_MainMenu.GetInstance() );
            }
            base.pressedStart();
        }

        protected override void pressedBorBack()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound( "menu_no" );
            close();
            base.pressedBorBack();
        }

        public override void Draw( SpriteBatch spriteBatch )
        {
            
            spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, ResolutionHelper.getTransformationMatrix() );

            // Half-transparent black over the whole 1280x720 screen, then opaque 144-pixel bars
            // across the top and bottom.
            spriteBatch.Draw( Game1.TextureEmpty, new Rectangle( 0, 0, 1280, 720 ), new Color( 0, 0, 0, MENU_COLOR_MIN ) );
            spriteBatch.Draw( Game1.TextureEmpty, new Rectangle( 0, 0, 1280, 144 ), Color.Black );
            spriteBatch.Draw( Game1.TextureEmpty, new Rectangle( 0, 576, 1280, 144 ), Color.Black );
            spriteBatch.Draw( pauseTexture, Vector2.Zero, Color.White );

            for(int i=0;i<MAX_MENU_ITEM;i++)
            {
                // Each item is a 540x58 strip taken from row 522 + 58*i of the sprite sheet, drawn
                // with its center as origin so rotation and scale pivot around the middle; the
                // position adds the same center offset, putting item 0's center at (640, 455) and
                // item 1's at (640, 513).
                spriteBatch.Draw( menuSprites, MENU_COORD_TOPLEFT + new Vector2( 270, 29 + 58*i ), new Rectangle( 0, MENU_TEXTURE_COORD_TOP + 58*i, 540, 58 ), new Color( menuColor[i], menuColor[i], menuColor[i] ), MathHelper.ToRadians( menuRotation[i] ), new Vector2( 270f, 29f ), menuScale[i], SpriteEffects.None, 0f );
            }

            spriteBatch.End();
        }
    }
}
