/*
 * Simulates one sprite-sheet particle with gravity-weighted motion, spin, multiplicative scaling,
 * fading and frame animation, all advanced by Update and rendered by Draw from
 * MIRIZOParticleEngine.ParticleTexture. SetParameters re-arms an instance for reuse, and Reset
 * parks it off-screen as dead. Update and Draw do nothing for a dead particle. A particle dies
 * when it shrinks below 4 pixels, fades to zero alpha, or finishes its animation with dieOnAnimEnd
 * set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
public class Particle 
{
	private const int MAX_PARTICLE_LIFETIME_IN_MILSEC = 5000;
	private const int MIN_PARTICLE_SIZE_IN_PIXELS = 4;
	
	private bool alive = true;
	private float lifeTimer = 0;

	private Color colour = Color.White;
	private Rectangle texCoords = new Rectangle(0,0,0,0);

	private Vector2 center = Vector2.Zero;
	private Vector2 origin = Vector2.Zero;
	private Vector2 velocity = Vector2.Zero;

	private int fps = 20;
	private int animMaxFrame = 0;
	private int animFrame = 0;
	private float animTimer = 0;
	private bool dieOnAnimEnd = false;

	private float rotation = 0;
	private float rotationSpeed = 0;

	private float scale = 1;
	private float scaleFactor = 1;

	private float weight = 0;
	private float alpha = 255;
	private float fadeSpeed = 0;


	public Particle()
	{}
 
	public bool Alive
	{
		get
		{
			return this.alive;
		}
	}
 
	public void SetParameters(Vector2 center, Vector2 velocity, float weight, Rectangle texCoords, Vector2? origin, Color colour, byte alpha,
		float fadeSpeed, float rotation, float rotationSpeed_inDeg, float scale, float scaleFactor, int fps, int animMaxFrame, bool dieOnAnimEnd )
	{
		this.center = center;
		this.velocity = velocity;
		this.weight = weight;
		this.texCoords = texCoords;
		// Without an origin the particle pivots on the center of its frame, using integer halves,
		// e.g. (8, 8) for a 16x16 frame.
		if ( origin == null )
		{
			this.origin = new Vector2( texCoords.Width / 2, texCoords.Height / 2 );
		}
		else
		{
			this.origin = origin.Value;
		}
		this.colour = colour;
		this.alpha = alpha;
		this.fadeSpeed = fadeSpeed;
		this.rotation = rotation;
		this.rotationSpeed = MathHelper.ToRadians( rotationSpeed_inDeg );
		this.scale = scale;
		this.scaleFactor = scaleFactor;
		// A non-positive fps would make 1000 / fps in Update divide by zero, so it becomes 500,
		// one frame every 2 ms.
		if ( fps <= 0 )
		{
			fps = 500;
		}
		this.fps = fps;
		if ( animMaxFrame < 0 )
		{
			animMaxFrame = 0;
		}
		this.animMaxFrame = animMaxFrame;
		this.dieOnAnimEnd = dieOnAnimEnd;
		this.animFrame = 0;
		this.animTimer = 0;
		this.alive = true;
		lifeTimer = 0;
	}

	public void Reset()
	{
		center.X = -1024;
		center.Y = -1024;
		alive = false;
	}

	public void Update( float elapsedTimeMilliseconds )
	{
		if( !Alive )
		{
			return;
		}

		lifeTimer += elapsedTimeMilliseconds;
		// Past 5 seconds of life the fade is forced to 10 per update, so a fully opaque particle
		// disappears within 26 updates.
		if( lifeTimer >= MAX_PARTICLE_LIFETIME_IN_MILSEC )
		{
			fadeSpeed = 10;
		}

		velocity += Game1.Gravity * weight;
		center += velocity;

		rotation += rotationSpeed;
		// Equivalent to scale *= scaleFactor; e.g. a factor of 0.9 takes scale 1 to 0.9, and a
		// 16-pixel frame dies once scale drops below 0.25.
		scale += scale * scaleFactor - scale;

		if ( Math.Max(texCoords.Width, texCoords.Height)*scale < MIN_PARTICLE_SIZE_IN_PIXELS )
		{
			alive = false;
		}

		alpha -= fadeSpeed;
		if ( alpha <= 0 )
		{
			alive = false;
		}

		animTimer += elapsedTimeMilliseconds;
		// Integer division gives the frame time in whole milliseconds, 50 at 20 fps; past
		// animMaxFrame the animation wraps back to frame 0.
		if ( animTimer >= (1000 / fps) )
		{
			animTimer = 0;
			animFrame++;
			if ( animFrame > animMaxFrame )
			{
				animFrame = 0;
				if ( dieOnAnimEnd )
				{
					alive = false;
				}
			}
		}
	}

	public void Draw( SpriteBatch spriteBatch )
	{
		if ( !Alive )
		{
			return;
		}
		// Frames sit side by side in the sheet, so the source rectangle steps right by one frame
		// width per animFrame.
		spriteBatch.Draw( MIRIZOParticleEngine.ParticleTexture, center,
			new Rectangle ( texCoords.X + texCoords.Width*animFrame, texCoords.Y, texCoords.Width, texCoords.Height ),
							new Color( (int)colour.R, (int)colour.G, (int) colour.B, (int) (byte) alpha ) , rotation, origin, scale, SpriteEffects.None, 0f );
	}
}
}
