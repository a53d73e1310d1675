/*
 * A pushable corpse left by the player, drawn as body, eyes, mouth and feet that rotate together
 * about its centre. AssignInfo copies the body variant, facing and rotation and picks a feet tint.
 * Tile handlers record a state, and Update applies that state's physics and then resets it to
 * Normal, so a state lasts only while those handlers keep setting it. Entity collisions handle
 * bullets, weight platforms, fans, buttons and the player. Burning sets a near-black draw color,
 * which also serves as the "already burned" flag.
 */
using System;
 using Microsoft.Xna.Framework;
 using Microsoft.Xna.Framework.Graphics;
 using Microsoft.Xna.Framework.Input;
 
 namespace DorroRix
 {
 	public class Player_Corpse : PushableEntity
 	{
 		/// <summary>
 		/// Set by the tile handlers: tile 7 sets Impaled and tile 8 sets Electrified. The state
 		/// governs weight, velocity damping and Push.
 		/// </summary>
 		public enum CorpseState
 		{
 			Normal = 0,
 			Impaled = 1,
 			Electrified = 2
 		}
 		
 		private Texture2D texture_player;
 		private int bodyX = 0;
 		private bool isFacingRight = true;
 		/// <summary>
 		/// Per-variant feet tint from AssignInfo, used only while the draw color is still white.
 		/// </summary>
 		private Color feetDrawColor = Color.White;
 		
 		private bool previousInWater = false;
 		
 		private CorpseState state = CorpseState.Normal;
 		
 		private Color drawColor = Color.White;
 		
 		private float drawRotation_Degrees = 0f;
 		/// <summary>
 		/// Degrees are accumulated without wrapping and converted only for drawing.
 		/// </summary>
 		private float drawRotation_Radians
 		{
 			get
 			{
 				return MathHelper.ToRadians(drawRotation_Degrees);
 			}
 		}
 		
 
 		private Vector2 drawPosition_Body
 		{
 			get
 			{
 				return Center;
 			}
 		}
 		
 		private Vector2 drawPosition_Eyes
 		{
 			get
 			{
 				// Offsets are in sprite pixels from the centre. X is mirrored when facing left,
 				// then the offset is rotated with the body. For example, facing left at 90
 				// degrees, (19, -11) becomes (-19, -11) and rotates to (11, -19).
 				Vector2 drawOffset = new Vector2(19, -11);
 				
 				if (isFacingRight == false)
 				{
 					drawOffset.X *= -1;
 				}
 				
 				drawOffset = Vector2.Transform(drawOffset, Matrix.CreateRotationZ(drawRotation_Radians));
 				
 				
 				return (drawPosition_Body + drawOffset);
 			}
 		}
 		private Vector2 drawPosition_Mouth
 		{
 			get
 			{
 				Vector2 drawOffset = new Vector2(18, 7);
 				
 				if (isFacingRight == false)
 				{
 					drawOffset.X *= -1;
 				}
 				
 				drawOffset = Vector2.Transform(drawOffset, Matrix.CreateRotationZ(drawRotation_Radians));
 				
 				return (drawPosition_Body + drawOffset);
 			}
 		}
 		private Vector2 drawPosition_Feet
 		{
 			get
 			{
 				Vector2 drawOffset = new Vector2(-3, 19);
 				
 				if (isFacingRight == false)
 				{
 					drawOffset.X *= -1;
 				}
 				
 				drawOffset = Vector2.Transform(drawOffset, Matrix.CreateRotationZ(drawRotation_Radians));
 				
 				// Same anchor as drawPosition_Body.
 				return (Center + drawOffset);
 			}
 		}
 		private SpriteEffects spriteEffects
 		{
 			get
 			{
 				if (isFacingRight)
 				{
 					return SpriteEffects.None;
 				}
 				else
 				{
 					return SpriteEffects.FlipHorizontally;
 				}
 			}
 		}
 		
 		public Player_Corpse()
 		{
 			width = 64;
 			height = 64;
 			
 			
 			texture_player = Game1.Instance.Content.Load<Texture2D>("Sprites/Player/playerSprites");
 		}
 		
 		public void AssignInfo(int bodyX, bool isFacingRight, float drawRotation_Degrees)
 		{
 			this.bodyX = bodyX;
 			this.isFacingRight = isFacingRight;
 			this.drawRotation_Degrees = drawRotation_Degrees;
 			
 			// bodyX also selects the body sprite column (bodyX * 128). Any value outside 0 to 5,
 			// negatives included, gets the final tint.
 			if (bodyX == 0)
 			{
 				this.feetDrawColor = new Color(152, 122, 96);
 			}
 			else if (bodyX == 1)
 			{
 				this.feetDrawColor = new Color(255, 165, 165);
 			}
 			else if (bodyX == 2)
 			{
 				this.feetDrawColor = new Color(243, 160, 92);
 			}
 			else if (bodyX == 3)
 			{
 				this.feetDrawColor = new Color(134, 134, 95);
 			}
 			else if (bodyX == 4)
 			{
 				this.feetDrawColor = new Color(239, 196, 128);
 			}
 			else if (bodyX == 5)
 			{
 				this.feetDrawColor = new Color(190, 138, 92);
 			}
 			else
 			{
 				this.feetDrawColor = new Color(190, 204, 94);
 			}
 		}
 		

 		public override void Initialize()
 		{
 			state = CorpseState.Normal;
 			drawColor = Color.White;
 			base.Initialize();
 		}
 		
 
 		public CorpseState State
 		{
 			get
 			{
 				return state;
 			}
 		}
 		public override void Update(int elapsedTimeMilliseconds)
 		{
 			// While pinned, weight is 0. Impaled quarters the velocity each frame, Electrified
 			// zeroes it, and any kick flag is cleared.
 			if (State != CorpseState.Normal)
 			{
 				weight = 0f;
 				
 				if (State == CorpseState.Impaled)
 				{
 					velocity *= 0.25f;
 				}
 				else if (State == CorpseState.Electrified)
 				{
 					velocity = Vector2.Zero;
 				}
 				
 				hasBeenKicked = false;
 			}
 			else
 			{
 				// In water the weight takes the opposite sign of the 1.25 used elsewhere.
 				weight = 1.25f;
 				
 				if (inWater)
 				{
 					weight = -0.75f;
 				}
 			}
 			// Reset before base.Update so only contacts made during this update set the state
 			// again.
 			state = CorpseState.Normal;
 			
 			// Captured before base.Update so a water crossing during the update can be detected.
 			previousInWater = inWater;
 			
 			
 			base.Update(elapsedTimeMilliseconds);
 			
 			// Leaving the water halves vertical speed.
 			if (previousInWater == true && inWater == false)
 			{
 				velocity.Y *= 0.5f;
 			}
 			// Either crossing splashes, but only if vertical speed exceeds 4.
 			if (previousInWater != inWater)
 			{
 				if (Math.Abs(velocity.Y) > 4)
 				{
 					MIRIZOParticleEngine.GetInstance().MakeP_Splash(center);
 					
 					MIRIZOAudioEngine.GetInstance().PlaySound("splash");
 				}
 			}
 			
 			// This reads the state after base.Update, so it sees an Impaled set during this frame.
 			if (State != CorpseState.Impaled)
 			{
 				// Tumble rate follows horizontal speed: above 6 it turns 5.5 degrees per frame and
 				// above 1 it turns 2, in the direction of motion. For example, vx = -7 gives -5.5.
 				if (Math.Abs(velocity.X) > 1)
 				{
 					if (Math.Abs(velocity.X) > 6)
 					{
 						if (velocity.X > 0)
 						{
 							drawRotation_Degrees += 5.5f;
 						}
 						else
 						{
 							drawRotation_Degrees -= 5.5f;
 						}
 					}
 					else
 					{
 						if (velocity.X > 0)
 						{
 							drawRotation_Degrees += 2f;
 						}
 						else
 						{
 							drawRotation_Degrees -= 2f;
 						}
 					}
 				}
 				else
 				{
 					// A slow, airborne corpse drifts 1 degree per frame against its facing.
 					if (onGround == false)
 					{
 						if (isFacingRight)
 						{
 							drawRotation_Degrees -= 1;
 						}
 						else
 						{
 							drawRotation_Degrees += 1;
 						}
 					}
 				}
 			}
 		}
 		

 		public override void Draw(SpriteBatch spriteBatch)
 		{
 			spriteBatch.Draw(texture_player, drawPosition_Body, new Rectangle(bodyX * 128, 0, 128, 128), drawColor, drawRotation_Radians, new Vector2(64, 64), 1, spriteEffects, 0);
 			spriteBatch.Draw(texture_player, drawPosition_Eyes, new Rectangle(192, 128, 80, 32), drawColor, drawRotation_Radians, new Vector2(40, 16), 1, spriteEffects, 0);
 			spriteBatch.Draw(texture_player, drawPosition_Mouth, new Rectangle(464, 192, 48, 32), drawColor, drawRotation_Radians, new Vector2(24, 16), 1, spriteEffects, 0);
 			
 			// Once burned, the dark color replaces the feet tint.
 			if (drawColor == Color.White)
 			{
 				spriteBatch.Draw(texture_player, drawPosition_Feet, new Rectangle(128, 224, 128, 48), feetDrawColor, drawRotation_Radians, new Vector2(64, 24), 1, spriteEffects, 0);
 			}
 			else
 			{
 				spriteBatch.Draw(texture_player, drawPosition_Feet, new Rectangle(128, 224, 128, 48), drawColor, drawRotation_Radians, new Vector2(64, 24), 1, spriteEffects, 0);
 			}
 		}
 		

 		public override void Push(float pushAmount)
 		{
 			// Any pinned state zeroes the push, so impaled or electrified corpses cannot be
 			// pushed.
 			if (State != CorpseState.Normal)
 			{
 				pushAmount = 0f;
 			}
 			
 			base.Push(pushAmount);
 		}
 		protected override void onCollision(Entity other, Vector2 adjVector)
 		{
 			// Kicker overlaps are ignored here; the kicker itself applies the kick.
 			if (other is Player_Kicker)
 			{
 				return;
 			}
 			
 			if (other is EnemyBullet)
 			{
 				// The near-black color marks an already burned corpse, so the explosion and sound
 				// happen once.
 				if (drawColor != new Color(16, 16, 16))
 				{
 					MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
 					
 					ForceBurned();
 				}
 			}
 			
 			if (other is WeightPlatform)
 			{
 				// Only vertical contact counts. A positive Y adjustment reports pushing up, any
 				// other nonzero value reports pushing down.
 				if (adjVector.Y != 0)
 				{
 					bool pushingDown = true;
 					if (adjVector.Y > 0)
 					{
 						pushingDown = false;
 					}
 					
 					((WeightPlatform)other).IsAffected(pushingDown);
 					
 					// Horizontal speed is damped on the platform unless the corpse was just
 					// kicked.
 					if (hasBeenKicked == false)
 					{
 						velocity.X *= 0.8f;
 					}
 				}
 			}
 			
 			// Fan contact returns before the base handler, whether the fan is active or not.
 			if (other is FanZone)
 			{
 				if (((FanZone)other).IsActive)
 				{
 					FanZone fan = (FanZone)other;
 					
 					// Adds 0.75 of the fan's Y. For an upward fan, downward speed is damped by
 					// 0.85 and upward speed is capped at -8.
 					velocity.Y += (((FanZone)other).FanDirection.Y * 0.75f);
 					
 					if (fan.FanDirection.Y < 0)
 					{
 						if (velocity.Y > 0.0f)
 						{
 							velocity.Y *= 0.85f;
 						}
 						if (velocity.Y < -8f)
 						{
 							velocity.Y = -8f;
 						}
 					}
 					// Below speed 4 the push is clamped to ±3.75; for example, 3.5 + 1 = 4.5
 					// becomes 3.75. Faster bodies get the push unclamped.
 					if (fan.FanDirection.X != 0)
 					{
 						if (Math.Abs(velocity.X) < 4f)
 						{
 							velocity.X += fan.FanDirection.X;
 							
 							if (velocity.X <= -4)
 							{
 								velocity.X = -3.75f;
 							}
 							if (velocity.X >= 4)
 							{
 								velocity.X = 3.75f;
 							}
 						}
 						else
 						{
 							velocity.X += fan.FanDirection.X;
 						}
 					}
 				}
 				return;
 			}
 			
 			// A light button triggers only while active; a heavy button triggers on every contact.
 			// Both return before the base handler.
 			if (other is Button_Light)
 			{
 				Button_Light btn = (Button_Light)other;
 				
 				if (btn.IsActive)
 				{
 					btn.Trigger();
 				}
 				
 				return;
 			}
 			
 			if (other is Button_Heavy)
 			{
 				Button_Heavy btn = (Button_Heavy)other;
 				btn.Trigger();
 				return;
 			}
 			if (other is Player)
 			{
 				// Landing on the player while falling faster than 24 kills them, then base
 				// handling still runs.
 				if (velocity.Y > 24)
 				{
 					((Player)other).Die(0);
 				}
 			}
 			
 			base.onCollision(other, adjVector);
 			
 		}
 		
 		/// <summary>
 		/// Plays the sound and darkens but spawns no explosion; the bullet path spawns its own.
 		/// </summary>
 		public void ForceBurned()
 		{
 			MIRIZOAudioEngine.GetInstance().PlaySound("fire");
 			
 			drawColor = new Color(16, 16, 16);
 		}
 		protected override void onTileCollision_Ceiling(Vector2 adjVector, int tileNumber, int tileX, int tileY)
 		{
 			// Tiles 2 and 3 return before the base handler, so they give no collision response.
 			if (tileNumber == 2 || tileNumber == 3)
 			{
 				return;
 			}
 			
 			switch (tileNumber)
 			{
 				// Tile 6 burns the corpse once, and the base collision still applies.
 				case 6:
 				{
 					state = CorpseState.Normal;
 					
 					if (drawColor == Color.White)
 					{
 						MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
 						
 						MIRIZOAudioEngine.GetInstance().PlaySound("fire");
 						
 						drawColor = new Color(16, 16, 16);
 					}
 					break;
 				}	
 				// Tile 7 impales the corpse. A foreground value of 11 to 14 at the touched cell is
 				// raised by 70 (for example, 12 becomes 82), so one cell changes only once. The
 				// early return skips the base response.
 				case 7:
 				{
 					state = CorpseState.Impaled;
 					
 					
 					if (Game1.CurrentLevel.Grid_FG[tileY, tileX] >= 11 && Game1.CurrentLevel.Grid_FG[tileY, tileX] <= 14)
 					{
 						Game1.CurrentLevel.Grid_FG[tileY, tileX] += 70;
 					}
 					
 					return;
 				}			
 				// Tile 8 electrifies the corpse and still applies the base collision; any other
 				// number gets only the base collision.
 				case 8:
 				{
 					state = CorpseState.Electrified;
 					break;
 				}
 			}
 			
 			
 			base.onTileCollision_Ceiling(adjVector, tileNumber, tileX, tileY);
 		}
 		protected override void onTileCollision_Floor(Vector2 adjVector, int tileNumber, int tileX, int tileY)
 		{
 			if (tileNumber == 2 || tileNumber == 3)
 			{
 				return;
 			}
 			
 			// Same tile rules as the ceiling handler, for floor contact.
 			switch (tileNumber)
 			{
 				case 6:
 				{
 					state = CorpseState.Normal;
 					
 					if (drawColor == Color.White)
 					{
 						MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
 						
 						MIRIZOAudioEngine.GetInstance().PlaySound("fire");
 						
 						drawColor = new Color(16, 16, 16);
 					}
 					break;
 				}	
 				case 7:
 				{
 					state = CorpseState.Impaled;
 					
 					
 					if (Game1.CurrentLevel.Grid_FG[tileY, tileX] >= 11 && Game1.CurrentLevel.Grid_FG[tileY, tileX] <= 14)
 					{
 						Game1.CurrentLevel.Grid_FG[tileY, tileX] += 70;
 					}
 					
 					return;
 				}			
 				case 8:
 				{
 					state = CorpseState.Electrified;
 					break;
 				}
 			}
 			
 			
 			base.onTileCollision_Floor(adjVector, tileNumber, tileX, tileY);
 		}
 		protected override void onTileCollision_LeftSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
 		{
 			if (tileNumber == 2 || tileNumber == 3)
 			{
 				return;
 			}
 			
 			// Same tile rules, for left-side contact.
 			switch (tileNumber)
 			{
 				case 6:
 				{
 					state = CorpseState.Normal;
 					
 					if (drawColor == Color.White)
 					{
 						MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
 						
 						MIRIZOAudioEngine.GetInstance().PlaySound("fire");
 						
 						drawColor = new Color(16, 16, 16);
 					}
 					break;
 				}	
 				case 7:
 				{
 					state = CorpseState.Impaled;
 					
 					
 					if (Game1.CurrentLevel.Grid_FG[tileY, tileX] >= 11 && Game1.CurrentLevel.Grid_FG[tileY, tileX] <= 14)
 					{
 						Game1.CurrentLevel.Grid_FG[tileY, tileX] += 70;
 					}
 					
 					return;
 				}			
 				case 8:
 				{
 					state = CorpseState.Electrified;
 					break;
 				}
 			}
 			
 			
 			base.onTileCollision_LeftSide(adjVector, tileNumber, tileX, tileY);
 		}
 		protected override void onTileCollision_RightSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
 		{
 			if (tileNumber == 2 || tileNumber == 3)
 			{
 				return;
 			}
 			
 			// Same tile rules, for right-side contact.
 			switch (tileNumber)
 			{
 				case 6:
 				{
 					state = CorpseState.Normal;
 					
 					if (drawColor == Color.White)
 					{
 						MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
 						
 						MIRIZOAudioEngine.GetInstance().PlaySound("fire");
 						
 						drawColor = new Color(16, 16, 16);
 					}
 					break;
 				}	
 				case 7:
 				{
 					state = CorpseState.Impaled;
 					
 					
 					if (Game1.CurrentLevel.Grid_FG[tileY, tileX] >= 11 && Game1.CurrentLevel.Grid_FG[tileY, tileX] <= 14)
 					{
 						Game1.CurrentLevel.Grid_FG[tileY, tileX] += 70;
 					}
 					
 					return;
 				}			
 				case 8:
 				{
 					state = CorpseState.Electrified;
 					break;
 				}
 			}
 			
 			
 			base.onTileCollision_RightSide(adjVector, tileNumber, tileX, tileY);
 		}
 	}
 }
