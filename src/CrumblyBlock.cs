/*
 * A tile-sized, weightless block that crumbles a fixed time after it is triggered. Activate starts
 * a 530 ms countdown, plays a rumble and throws dust. Update then jitters the drawn position every
 * frame, and when the countdown reaches zero it calls die, which throws more debris and clears
 * alive. Initialize restores the negative sentinel so a reused block can be triggered again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
	public class CrumblyBlock : Entity
	{
		private Vector2 drawOffset = Vector2.Zero;
		
		private float offsetAmount = 0f;
		
		private const int CRUMBLE_DELAY = 530;
		/// <summary>
		/// -9999 means "not armed". Activate arms only while this is negative and Update counts
		/// only while it is positive, so the 0 left after crumbling blocks both.
		/// </summary>
		private int crumbleDelayTimer = -9999;
		
		public CrumblyBlock()
		{
			width = Game1.TILE_SIZE;
			height = Game1.TILE_SIZE;
			
			weight = 0;
		}
		
		public override void Initialize()
		{
			drawOffset = Vector2.Zero;
			
			offsetAmount = 0;
			
			crumbleDelayTimer = -9999;
			
			base.Initialize();
		}
		

		public override void Update(int elapsedTimeMilliseconds)
		{
			if (crumbleDelayTimer > 0)
			{
				// The product below is always negative, so this resets it to 0.75 every frame and
				// offsetAmount ends each frame at -0.9375; the random vector supplies the varying
				// jitter.
				if (offsetAmount <= 0)
				{
					offsetAmount = 0.75f;
				}
				
				offsetAmount *= -1.25f;
				
				drawOffset = MIRIZOUtility.GetRandomVector2() * offsetAmount;
				
				crumbleDelayTimer -= elapsedTimeMilliseconds;
				
				// Clamping to 0 stops the countdown branch, so die runs once.
				if (crumbleDelayTimer <= 0)
				{
					crumbleDelayTimer = 0;
					
					die();
				}
			}
			
			base.Update(elapsedTimeMilliseconds);
		}
		

		public override void Draw(SpriteBatch spriteBatch)
		{
			// Source rectangle is the ninth 64-pixel cell in the tileset's top row; drawOffset
			// adds the shake.
			spriteBatch.Draw(Game1.TextureTileset, new Vector2(MinX, MinY) + drawOffset, new Rectangle(8 * 64, 0 * 64, 64, 64), Color.White);
		}
		
		public void Activate()
		{
			if (crumbleDelayTimer < 0)
			{
				MIRIZOAudioEngine.GetInstance().PlaySound("rumble");
				
				crumbleDelayTimer = CRUMBLE_DELAY;
				
				Vector2 randomVec = Vector2.Zero;
				for (int i = 0; i < 3; i++)
				{
					randomVec = MIRIZOUtility.GetRandomVector2();
					
					float lifeTime = Game1.RandomNumber.Next(8, 20);
					
					// Each pass emits two overlapping particles along the same direction: a dark
					// one living 1.25 times as long and a lighter one.
					MIRIZOParticleEngine.GetInstance().MakeParticle(Center + (randomVec * 16), randomVec * Game1.RandomNumber.Next(4, 7), 0, new Rectangle(94, 52, 2, 2), new Vector2(1, 1), new Color(106, 83, 41), 255, 16, 0, 0, lifeTime * 1.25f, 0.95f, 0, 0, false);
					MIRIZOParticleEngine.GetInstance().MakeParticle(Center + (randomVec * 16), randomVec * Game1.RandomNumber.Next(4, 7), 0, new Rectangle(94, 52, 2, 2), new Vector2(1, 1), new Color(213, 166, 82), 255, 16, 0, 0, lifeTime * 1f, 0.95f, 0, 0, false);
				}
			}
		}
		private void die()
		{
			MIRIZOAudioEngine.GetInstance().PlaySound("crumble");
			
			Vector2 randomVec = Vector2.Zero;
			// Same paired-particle pattern as Activate, with five passes and a different speed
			// range.
			for (int i = 0; i < 5; i++)
			{
				randomVec = MIRIZOUtility.GetRandomVector2(-60, 60);
				
				float lifeTime = Game1.RandomNumber.Next(8, 20);
				
				MIRIZOParticleEngine.GetInstance().MakeParticle(Center + (randomVec * 16), randomVec * Game1.RandomNumber.Next(2, 8), 1f, new Rectangle(94, 52, 2, 2), new Vector2(1, 1), new Color(106, 83, 41), 255, 12, 0, 0, lifeTime * 1.25f, 0.95f, 0, 0, false);
				MIRIZOParticleEngine.GetInstance().MakeParticle(Center + (randomVec * 16), randomVec * Game1.RandomNumber.Next(2, 8), 1f, new Rectangle(94, 52, 2, 2), new Vector2(1, 1), new Color(213, 166, 82), 255, 12, 0, 0, lifeTime * 1f, 0.95f, 0, 0, false);
			}
			
			// Clearing alive is the only removal step done here.
			alive = false;
		}
	}
}
