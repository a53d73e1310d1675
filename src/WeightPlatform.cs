/*
 * A vertical platform driven by the bodies touching it. Colliding entities call IsAffected during
 * the frame, voting down or up. Update moves the platform at speed 2 once the net tally reaches 3
 * either way, holds for 100 ms afterwards, then eases back to defaultYPosition. It clamps the
 * centre between the min and max, and zeroes the tally, so votes must arrive before each Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
	public class WeightPlatform : Entity
	{
		private const int MOVE_SPEED = 2;
		
		private Texture2D dunce;
		
		private float minYPosition = 0f;
		private float maxYPosition = 0f;
		private float defaultYPosition = 0f;
		
		private int affectedCount = 0;
		private const int AFFECTED_RESPOND_COUNT = 3;
		
		private int affectedTimer = 0;
		
		public WeightPlatform()
		{
			collidesWithEntities = false;
			collidesWithTiles = false;
			
			weight = 0;
			
			dunce = Game1.Instance.Content.Load<Texture2D>("Sprites/Levels/deadDunce");
		}
		
		/// <summary>
		/// Must be called before use, since every bound starts at 0. If min exceeds max, the min
		/// clamp runs last and wins.
		/// </summary>
		public void SetParameters(int width, int height, float defaultYPosition, float minYPosition, float maxYPosition)
		{
			this.width = width;
			this.height = height;
			this.defaultYPosition = defaultYPosition;
			this.minYPosition = minYPosition;
			this.maxYPosition = maxYPosition;
		}
		
		/// <summary>
		/// Each call is one vote: +1 for down, -1 for up.
		/// </summary>
		public void IsAffected(bool pushingDown)
		{
			if (pushingDown)
			{
				affectedCount++;
			}
			else
			{
				affectedCount--;
			}
		}

		public override void Update(int elapsedTimeMilliseconds)
		{
			// Net tally decides. Three downward votes give velocity +2, while two down and one up
			// give 1, so the platform does not move.
			if (Math.Abs(affectedCount) >= AFFECTED_RESPOND_COUNT)
			{
				if (affectedCount > 0)
				{
					velocity.Y = MOVE_SPEED;
				}
				else
				{
					velocity.Y = -MOVE_SPEED;
				}
				// The timer is refilled every frame the threshold holds, so the return starts 100
				// ms after it stops holding.
				affectedTimer = 100;
			}
			else if (affectedTimer > 0)
			{
				affectedTimer -= elapsedTimeMilliseconds;
			}
			else if (center.Y > defaultYPosition)
			{
				// Returning accelerates by 0.2 per frame, capped at speed 4 either way.
				velocity.Y -= 0.2f;
				if (velocity.Y < -4)
				{
					velocity.Y = -4;
				}
			}
			else
			{
				if (center.Y < defaultYPosition)
				{
					velocity.Y += 0.2f;
					if (velocity.Y > 4)
					{
						velocity.Y = 4;
					}
				}
				
				// Within 5 pixels it snaps to the default position and stops.
				if (Math.Abs(center.Y - defaultYPosition) < 5)
				{
					center.Y = defaultYPosition;
					velocity = Vector2.Zero;
				}
			}
			
			// Only the position is clamped; velocity is kept.
			if (center.Y > maxYPosition)
			{
				center.Y = maxYPosition;
			}
			
			if (center.Y < minYPosition)
			{
				center.Y = minYPosition;
			}
			
			affectedCount = 0;
			
			base.Update(elapsedTimeMilliseconds);
		}
		

		public override void Draw(SpriteBatch spriteBatch)
		{
			// A filled rectangle with a 4-pixel lighter border, then three 0.64-scale images 70
			// pixels apart at alpha 192.
			spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, (int)MinY, Width, Height), new Color(190, 187, 199));
			spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX + 4, (int)MinY + 4, Width - 8, Height - 8), new Color(124, 119, 142));
			spriteBatch.Draw(dunce, Center + new Vector2(-70, 0), null, new Color(255, 255, 255, 192), 0f, new Vector2(45, 45), 0.64f, SpriteEffects.None, 0);
			spriteBatch.Draw(dunce, Center + new Vector2(0, 0), null, new Color(255, 255, 255, 192), 0f, new Vector2(45, 45), 0.64f, SpriteEffects.None, 0);
			spriteBatch.Draw(dunce, Center + new Vector2(+70, 0), null, new Color(255, 255, 255, 192), 0f, new Vector2(45, 45), 0.64f, SpriteEffects.None, 0);
		}
	}
}
