/*
 * A spinning fire projectile that checks tiles but not entities, so other entities such as the
 * corpse react to touching it. Update turns it 2 degrees per frame and emits fire particles about
 * nine times a second. Tile contact calls Die, which clears alive, plays a sound and spawns an
 * explosion. Tile numbers 2 and 3 pass through untouched.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
	public class EnemyBullet : Entity
	{
		private const int PARTICLES_PER_SEC = 9;
		
		private float drawRotation_Degrees = 0f;
		/// <summary>
		/// The setter wraps by a single turn: 359 + 2 = 361 becomes 1. Values more than one turn
		/// out of range stay out of range.
		/// </summary>
		public float DrawRotation_Degrees
		{
			get
			{
				return drawRotation_Degrees;
			}
			set
			{
				drawRotation_Degrees = value;
				
				if (drawRotation_Degrees < 0)
				{
					drawRotation_Degrees += 360;
				}
				if (drawRotation_Degrees > 360)
				{
					drawRotation_Degrees -= 360;
				}
			}
		}
		
		/// <summary>
		/// Starting high makes the first Update emit particles at once.
		/// </summary>
		private int particleTimer = 9999;
		
		public EnemyBullet()
		{
			collidesWithEntities = false;
			collidesWithTiles = true;
			
			width = 40;
			height = 40;
			
			weight = 0;
		}
		
		

		public override void Update(int elapsedTimeMilliseconds)
		{
			DrawRotation_Degrees += 2.0f;
			
			particleTimer += elapsedTimeMilliseconds;
			// With integer division 1000 / 9 = 111 ms. Resetting to 0 drops any overshoot, so long
			// frames lower the rate slightly.
			if (particleTimer >= (1000 / PARTICLES_PER_SEC))
			{
				MIRIZOParticleEngine.GetInstance().MakeP_FireBits(center);
				
				particleTimer = 0;
			}
			
			base.Update(elapsedTimeMilliseconds);
		}
		

		public override void Draw(SpriteBatch spriteBatch)
		{
			// The 24-pixel sprite is scaled 2.5 to 60 pixels and rotated about its own centre (12,
			// 12).
			spriteBatch.Draw(MIRIZOParticleEngine.ParticleTexture, center, new Rectangle(86, 0, 24, 24), Color.White,
			                 MathHelper.ToRadians(DrawRotation_Degrees), new Vector2(12, 12), 2.5f, SpriteEffects.None, 0);
		}
		
		public void Die()
		{
			alive = false;
			
			MIRIZOAudioEngine.GetInstance().PlaySound("fire");
			
			MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
		}
		protected override void onTileCollision_Ceiling(Vector2 adjVector, int tileNumber, int tileX, int tileY)
		{
			// Tiles 2 and 3 return before Die and before the base handler, so the bullet neither
			// dies nor gets any collision response from them.
			if (tileNumber == 2 || tileNumber == 3)
			{
				return;
			}
			
			Die();
			
			base.onTileCollision_Ceiling(adjVector, tileNumber, tileX, tileY);
		}
		protected override void onTileCollision_Floor(Vector2 adjVector, int tileNumber, int tileX, int tileY)
		{
			if (tileNumber == 2 || tileNumber == 3)
			{
				return;
			}
			
			Die();
			
			base.onTileCollision_Floor(adjVector, tileNumber, tileX, tileY);
		}
		protected override void onTileCollision_LeftSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
		{
			if (tileNumber == 2 || tileNumber == 3)
			{
				return;
			}
			
			Die();
			
			base.onTileCollision_LeftSide(adjVector, tileNumber, tileX, tileY);
		}
		protected override void onTileCollision_RightSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
		{
			if (tileNumber == 2 || tileNumber == 3)
			{
				return;
			}
			
			Die();
			
			base.onTileCollision_RightSide(adjVector, tileNumber, tileX, tileY);
		}
	}
}
