/*
 * A stationary gun that, while active, fires an EnemyBullet every TIME_BETWEEN_SHOTS milliseconds
 * along the direction of its Velocity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class Turret : TriggerableObject
    {
        private int TIME_BETWEEN_SHOTS = 1000;
        private int shotTimer = 0;

        private int SHOT_SPEED = 8;

        public Turret()
        {
            collidesWithEntities = false;
            collidesWithTiles = false;
            ignoreAllCollisions = true;
            width = 64;
            height = 64;

            weight = 0;
        }

        /// <summary>
        /// Does not call base.Initialize. Starts with a full interval, so the first shot is
        /// delayed.
        /// </summary>
        public override void Initialize()
        {
            shotTimer = TIME_BETWEEN_SHOTS;
            alive = true;
        }

        public void SetParameters(int shotSpeed, int timeBetweenShots)
        {
            this.TIME_BETWEEN_SHOTS = timeBetweenShots;
            this.SHOT_SPEED = shotSpeed;
        }

        /// <summary>
        /// Skips base.Update, so the TriggerableObject sound delay and debug colour are never
        /// updated here.
        /// </summary>
        public override void Update(int elapsedTimeMilliseconds)
        {
            if (IsActive)
            {
                shotTimer -= elapsedTimeMilliseconds;
                if (shotTimer <= 0)
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound("explode");
                    // The bullet spawns 32 px out along the normalized Velocity and travels at
                    // SHOT_SPEED.
                    MIRIZOEntityEngine.MakeGenericEntity<EnemyBullet>(Center + (MIRIZOUtility.SafeNormalize(Velocity) * 32), MIRIZOUtility.SafeNormalize(Velocity) * SHOT_SPEED);
                    shotTimer = TIME_BETWEEN_SHOTS;
                }
            }
            else
            {
                // The timer is held full while inactive, so after activation the first shot waits
                // a whole interval. At 1000 ms and 16 ms frames, that is 63 frames.
                shotTimer = TIME_BETWEEN_SHOTS;
            }
        }
        /// <summary>
        /// Draws an 88 px sprite centred at scale 1.25 (110 px), 20 px right of Center, with no
        /// rotation.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(
                MIRIZOParticleEngine.ParticleTexture,
                Center + new Vector2(20, 0),
                new Rectangle(312, 0, 88, 88),
                new Color(255, 255, 255),
                0,
                new Vector2(44, 44),
                1.25f,
                SpriteEffects.None,
                0);
        }
    }
}
