/*
 * An invisible 125-pixel square hitbox that kicks the first pushable entity it overlaps and then
 * dies. Initialize arms a 150 ms lifetime, and Update counts it down and clears alive at zero.
 * Draw renders nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
	public class Player_Kicker : Entity
	{
		private const int LIFE_TIME = 150;
		
		private int lifeTimer = 0;
		
		private bool noisePlayed = false;
		
		public Player_Kicker()
		{
			collidesWithTiles = false;
			collidesWithEntities = true;
			
			width = 125;
			height = 125;
			
			weight = 0;
		}
		
		public override void Initialize()
		{
			noisePlayed = false;
			lifeTimer = LIFE_TIME;
			
			base.Initialize();
		}

		public override void Update(int elapsedTimeMilliseconds)
		{
			// The timer is checked before subtracting, so once it is at or below zero, alive is
			// not cleared again here.
			if (lifeTimer > 0)
			{
				lifeTimer -= elapsedTimeMilliseconds;
				
				if (lifeTimer <= 0)
				{
					alive = false;
				}
			}
			
			base.Update(elapsedTimeMilliseconds);
		}
		

		public override void Draw(SpriteBatch spriteBatch)
		{
			
		}
		protected override void onCollision(Entity other, Vector2 adjVector)
		{
			// Stops a second overlap in the same frame from acting after the kicker has died.
			if (alive == false)
			{
				return;
			}
			
			if (other is PushableEntity)
			{
				if (other.OnGround)
				{
					// Grounded entities whose centre is below the kicker's bottom edge are skipped
					// and do not consume the kicker.
					if (other.Center.Y > MaxY)
					{
						return;
					}
				}
				
				bool kickLeft = true;
				
				// kickLeft is true unless X velocity is negative, so zero velocity also yields
				// true.
				if (velocity.X < 0)
				{
					kickLeft = false;
				}
				
				// A kick needs horizontal overlap and horizontal motion, but the kicker dies on
				// any pushable contact, so it acts at most once.
				if (adjVector.X != 0)
				{
					if (Velocity.X != 0)
					{
						((PushableEntity)other).Kick(kickLeft);
					}
				}
				if (noisePlayed == false)
				{
					noisePlayed = true;
				}
				alive = false;
				return;
			}
		}
	}
}
