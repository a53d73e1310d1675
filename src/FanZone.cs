/*
 * A rectangular air current that spawns drifting particles inside its bounds and draws a fan
 * housing on the edge the air blows from. The direction comes only from the signs of
 * fanDirection's components, and Y is checked before X, so a diagonal vector behaves as purely
 * vertical. While active, the particles are faster, more frequent and more opaque. Changes to
 * IsActive play the fan on/off sounds through TriggerableObject's hooks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class FanZone : TriggerableObject
    {
        private const int PARTICLES_PER_SEC = 6;
        private const int PARTICLE_SPEED_INACTIVE = 4;
        private const int PARTICLE_SPEED_ACTIVE = 16;
        private Vector2 fanDirection = new Vector2(1, 0);

        private int particleTimer = 0;

        public FanZone()
        {
            collidesWithTiles = false;
            collidesWithEntities = false;

            width = Game1.TILE_SIZE * 8;
            height = Game1.TILE_SIZE * 8;

            weight = 0;
        }

        /// <summary>
        /// Called by TriggerableObject's IsActive setter when the state changes after its start-up
        /// delay.
        /// </summary>
        protected override void playSoundOff()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("fan_off");
            base.playSoundOff();
        }

        protected override void playSoundOn()
        {
            MIRIZOAudioEngine.GetInstance().PlaySound("fan_on");
            base.playSoundOn();
        }

        /// <summary>
        /// Unit-length form of the stored direction; the raw vector is kept as SetParameters gave
        /// it.
        /// </summary>
        public Vector2 FanDirection
        {
            get
            {
                return MIRIZOUtility.SafeNormalize(fanDirection);
            }
        }

        /// <summary>
        /// Replaces the 8-tile default size; the direction need not be normalized.
        /// </summary>
        public void SetParameters(int width, int height, Vector2 fanDirection)
        {
            this.width = width;
            this.height = height;
            this.fanDirection = fanDirection;
        }

        private int PARTICLE_SPEED
        {
            get
            {
                if (IsActive)
                {
                    return PARTICLE_SPEED_ACTIVE;
                }
                else
                {
                    return PARTICLE_SPEED_INACTIVE;
                }
            }
        }

        /// <summary>
        /// Update applies this value squared, so active fans spawn particles 1.75² ≈ 3.06 times as
        /// often.
        /// </summary>
        private float PARTICLE_SCALE
        {
            get
            {
                if (IsActive)
                {
                    return 1.75f;
                }
                return 1.0f;
            }
        }

        public override void Update(int elapsedTimeMilliseconds)
        {
            // Example at 16 ms frames: inactive adds 16 per frame and passes the 166.67 ms
            // threshold on the 11th frame (176). Active adds (int)(16 × 3.0625) = 49 per frame and
            // passes on the 4th frame (196).
            particleTimer += (int)(elapsedTimeMilliseconds * PARTICLE_SCALE * PARTICLE_SCALE);

            if (particleTimer > 1000.0f /PARTICLES_PER_SEC )
            {
                // Resetting to zero drops any overshoot, so the real rate is a little below six
                // per second.
                particleTimer = 0;
                Vector2 position = Vector2.Zero;
                Vector2 velocity = Vector2.Zero;

                // Particles start 32 px inside the edge the air enters from, at a random point
                // along that edge (the upper bound of Next is exclusive), and move with the flow
                // at PARTICLE_SPEED.
                if (fanDirection.Y < 0)
                {
                    position.X = Game1.RandomNumber.Next((int)MinX, (int)MaxX);
                    position.Y = MaxY - 32;

                    // Sideways jitter: Next(-4, 5) gives -4..4, so the drift runs from -1 to 1 in
                    // steps of 0.25.
                    velocity.X = Game1.RandomNumber.Next(-4, 5) * 0.25f;
                    velocity.Y = -PARTICLE_SPEED;
                }
                else if (fanDirection.Y > 0)
                {
                    position.X = Game1.RandomNumber.Next((int)MinX, (int)MaxX);
                    position.Y = MinY + 32;

                    velocity.X = Game1.RandomNumber.Next(-4, 5) * 0.25f;
                    velocity.Y = PARTICLE_SPEED;
                }
                else if (fanDirection.X < 0)
                {
                    position.Y = Game1.RandomNumber.Next((int)MinY, (int)MaxY);
                    position.X = MaxX - 32;

                    velocity.Y = Game1.RandomNumber.Next(-4, 5) * 0.25f;
                    velocity.X = -PARTICLE_SPEED;
                }
                else if (fanDirection.X > 0)
                {
                    position.Y = Game1.RandomNumber.Next((int)MinY, (int)MaxY);
                    position.X = MinX + 32;

                    velocity.Y = Game1.RandomNumber.Next(-4, 5) * 0.25f;
                    velocity.X = PARTICLE_SPEED;
                }

                // Inactive particles start at alpha 224 instead of 255 and get a fade factor of 6
                // instead of 3.
                byte alpha = 255;
                byte fadeFactor = 3;
                if (!IsActive)
                {
                    alpha = 224;
                    fadeFactor = 6;
                }

                MIRIZOParticleEngine.GetInstance().MakeParticle(position,
                                                                velocity,
                                                                0, new Rectangle(94, 52, 2, 2),
                                                                Vector2.One, Color.White, alpha, fadeFactor,
                                                                0, 0, Game1.RandomNumber.Next(4, 8),
                                                                1f, 0, 0, false);
            }

            base.Update(elapsedTimeMilliseconds);
        }
        /// <summary>
        /// The housing is a 16 px strip whose thickness reuses PARTICLE_SPEED_ACTIVE, with an 8 px
        /// dark bar inset 4 px. Changing that constant resizes the drawing too.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (fanDirection.Y < 0)
            {
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, ((int)MaxY) - PARTICLE_SPEED_ACTIVE, Width, PARTICLE_SPEED_ACTIVE), new Color(190, 187, 199));
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MinX) + 4, ((int)MaxY) - 12, Width - 8, 8), new Color(124, 119, 142));
            }
            else if (fanDirection.Y > 0)
            {
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, (int)MinY, Width, PARTICLE_SPEED_ACTIVE), new Color(190, 187, 199));
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MinX) + 4, ((int)MinY) + 4, Width - 8, 8), new Color(124, 119, 142));
            }
            else if (fanDirection.X < 0)
            {
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MaxX - PARTICLE_SPEED_ACTIVE, (int)MinY, PARTICLE_SPEED_ACTIVE, Height), new Color(190, 187, 199));
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MaxX) - 12, ((int)MinY) + 4, 8, Height - 8), new Color(124, 119, 142));
            }
            else if (fanDirection.X > 0)
            {
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, (int)MinY, PARTICLE_SPEED_ACTIVE, Height), new Color(190, 187, 199));
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MinX) + 4, ((int)MinY) + 4, 8, Height - 8), new Color(124, 119, 142));
            }
        }
    }
}
