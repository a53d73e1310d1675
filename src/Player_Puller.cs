/*
 * An invisible 125 by 32 hitbox that lasts 150 ms from Initialize. It sets the first unkicked
 * pushable entity it touches moving at speed 3 toward the player's side, then dies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
	public class Player_Puller : Entity
	{
		private const int LIFE_TIME = 150;
		
		private int lifeTimer = 0;
		
		public Player_Puller()
		{
			collidesWithTiles = false;
			collidesWithEntities = true;
			
			width = 125;
			height = 32;
			
			weight = 0;
		}
		
		public override void Initialize()
		{
			lifeTimer = LIFE_TIME;
			
			base.Initialize();
		}

		public override void Update(int elapsedTimeMilliseconds)
		{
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
			base.Draw(spriteBatch);
		}
		protected override void onCollision(Entity other, Vector2 adjVector)
		{
			// Prevents acting again after this puller has already been consumed.
			if (alive == false)
			{
				return;
			}
			
			if (other is PushableEntity)
			{
				// Kicked entities return early without consuming the puller, so a pull never
				// overrides a kick.
				if (((PushableEntity)other).HasBeenKicked)
				{
					return;
				}
				
				// The direction comes from the player's centre, not the puller's. For example,
				// player x = 100 and entity x = 160 gives X velocity -3; Y velocity is kept.
				Vector2 waist = Game1.Player.Center;
				
				if (waist.X < other.Center.X)
				{
					other.Velocity = new Vector2(-3, other.Velocity.Y);
				}
				else
				{
					other.Velocity = new Vector2(3, other.Velocity.Y);
				}
				
				// One pull per puller.
				alive = false;
				return;
			}
		}
	}
}
