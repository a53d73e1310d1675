/*
 * Draws the in-level HUD: a background overlay and the player's deaths this level against the
 * level's target, with the count tinted by how it compares to that target. One lazily created
 * instance loads its fonts and textures from the game's content manager on first access, so
 * GetInstance must not be called before that content manager can load assets. Draw only queues
 * sprites and never calls Begin or End, so the caller must already have begun the SpriteBatch.
 * Each piece of text is layered from several offset DrawString calls that build a shadow and an
 * outline beneath the final colored text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
public class IJCHUDEngine
{
    private static IJCHUDEngine instance;
    private SpriteFont debugFont;
    private SpriteFont HUDFont;
    private SpriteFont HUDFontSmall;
    private Texture2D textureHUD;
    private Texture2D textureHUD_pc;


    private IJCHUDEngine()
    {
        // Loading in the constructor ties asset loading to the first GetInstance call; later calls
        // reuse the fonts and textures already loaded.
        this.customLoadContent();
    }

    public static IJCHUDEngine GetInstance()
    {
        if (instance == null)
        {
            instance = new IJCHUDEngine();
        }
        return instance;
    }

    private void customLoadContent()
    {
        HUDFontSmall = Game1.Instance.Content.Load<SpriteFont>( "Fonts/gameFont_sml" );
        HUDFont = Game1.Instance.Content.Load<SpriteFont>( "Fonts/gameFont_med" );
        debugFont = Game1.Instance.Content.Load<SpriteFont>( "Fonts/debugFont" );
        textureHUD = Game1.Instance.Content.Load<Texture2D>( "Sprites/HUD" );
        textureHUD_pc = Game1.Instance.Content.Load<Texture2D>( "Sprites/HUD_pc" );
    }

    public void Draw( SpriteBatch spriteBatch )
    {
        spriteBatch.Draw( textureHUD_pc, Vector2.Zero, new Color( 255, 255, 255, 255 ) );

        string temp;
        int playingDeaths = GameState_Playing.GetInstance().DeathsThisLevel;
        // The text reads as deaths over target, e.g. 3 deaths with a target of 5 gives "3 / 5".
        temp = playingDeaths.ToString() + " / " + Game1.CurrentLevel.TargetDeathsToComplete;
		/* DEATHS */
		Color goalColor = new Color( 224, 224, 0 );
        // Yellow while below the target, green when exactly at it, red once past it; with a target
        // of 5, 4 deaths is yellow, 5 is green and 6 is red.
        if ( playingDeaths == Game1.CurrentLevel.TargetDeathsToComplete )
        {
			goalColor = new Color( 64, 192, 0 );
        }
        else if ( playingDeaths > Game1.CurrentLevel.TargetDeathsToComplete )
        {
			goalColor = new Color (255, 0, 0);
        }
        // The count and the GOAL: label share one tint and sit 20 pixels apart vertically, with
        // the label above in the smaller font.
        drawStringWithBorder( spriteBatch, temp, new Vector2( 185f, 75f ), goalColor, 4 );
	
		temp = "GOAL:";
		drawStringWithBorder( spriteBatch, temp, new Vector2( 185f, 55f ), goalColor, 4, HUDFontSmall );
    }

    private void drawStringWithBorder( SpriteBatch spriteBatch, String stringToDraw, Vector2 position )
    {
        spriteBatch.DrawString( debugFont, stringToDraw, position + new Vector2( 4, 0 ), new Color( 80, 80, 80 ) );
        spriteBatch.DrawString( debugFont, stringToDraw, position - new Vector2( 4, 0 ), new Color( 80, 80, 80 ) );
        spriteBatch.DrawString( debugFont, stringToDraw, position + new Vector2( 0, 4 ), new Color( 80, 80, 80 ) );
        spriteBatch.DrawString( debugFont, stringToDraw, position - new Vector2( 0, 4 ), new Color( 80, 80, 80 ) );
        spriteBatch.DrawString( debugFont, stringToDraw, position, new Color( 160, 160, 160 ) );
    }

	// larger border for HUDFont font
	private void drawStringWithBorder(SpriteBatch spriteBatch, String stringToDraw, Vector2 position, Color color, int borderAmount)
	{
		// The shadow is shifted left and down by twice the border, (-8, +8) for a border of 4, in
		// half-transparent black; it is queued first so the outline and text cover it.
		spriteBatch.DrawString( HUDFont, stringToDraw, position - new Vector2(borderAmount*2, -borderAmount*2), new Color(0, 0, 0, 128) );
		// Four outline copies at plus and minus borderAmount on each axis use a quarter of each
		// color channel, truncated to int, so the yellow (224, 224, 0) goal color gives a (56, 56,
		// 0) outline.
		spriteBatch.DrawString( HUDFont, stringToDraw, position + new Vector2( borderAmount, 0 ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
		spriteBatch.DrawString( HUDFont, stringToDraw, position - new Vector2( borderAmount, 0 ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
		spriteBatch.DrawString( HUDFont, stringToDraw, position + new Vector2( 0, borderAmount ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
		spriteBatch.DrawString( HUDFont, stringToDraw, position - new Vector2( 0, borderAmount ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
		// The full-color text is drawn last so it sits on top of its shadow and outline.
		spriteBatch.DrawString( HUDFont, stringToDraw, position, color );
	}

    // for different sized sprite fonts
    private void drawStringWithBorder(SpriteBatch spriteBatch, String stringToDraw, Vector2 position, Color color, int borderAmount, SpriteFont font)
    {
        // Same layering as the HUDFont overload, but with any font and a shadow offset of 1.5
        // times the border, (-6, +6) for the border of 4 used by the GOAL: label.
        spriteBatch.DrawString( font, stringToDraw, position - new Vector2( borderAmount * 1.5f, -borderAmount * 1.5f ), new Color( 0, 0, 0, 128 ) );
        spriteBatch.DrawString( font, stringToDraw, position + new Vector2( borderAmount, 0 ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
        spriteBatch.DrawString( font, stringToDraw, position - new Vector2( borderAmount, 0 ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
        spriteBatch.DrawString( font, stringToDraw, position + new Vector2( 0, borderAmount ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
        spriteBatch.DrawString( font, stringToDraw, position - new Vector2( 0, borderAmount ), new Color((int)(color.R*0.25f), (int)(color.G*0.25f), (int)(color.B*0.25f) ) );
        spriteBatch.DrawString( font, stringToDraw, position, color );
    }
}
}
