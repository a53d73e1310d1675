/*
 * A solid platform that slides between Position_Off and Position_On depending on IsActive. It
 * moves at MOVE_SPEED along the straight line to its target and snaps onto the target when close.
 * Its collision override decides which touching entities it pushes or carries and which it passes
 * through.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class MovingPlatform : TriggerableObject
    {
        public Vector2 Position_Off = Vector2.Zero;
        public Vector2 Position_On = Vector2.Zero;

        private float MOVE_SPEED = 4;

        public MovingPlatform()
        {
            collidesWithEntities = true;
            collidesWithTiles = false;

            width = 200;
            height = 64;

            weight = 0;
        }

        /// <summary>
        /// Resets the speed to 4, so SetMoveSpeed only sticks if it is called after Initialize.
        /// </summary>
        public override void Initialize()
        {
            this.center = Position_Off;
            MOVE_SPEED = 4.0f;

            base.Initialize();
        }

        public void SetDimensions(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
        public void SetMoveSpeed(float moveSpeed)
        {
            MOVE_SPEED = moveSpeed;
        }

        public override void Update(int elapsedTimeMilliseconds)
        {
            Vector2 destination = Vector2.Zero;
            if (IsActive)
            {
                destination = Position_On;
            }
            else
            {
                destination = Position_Off;
            }

            // Velocity is recomputed every frame toward the current target, so flipping IsActive
            // mid-trip reverses the platform from wherever it is.
            Vector2 travelVector = MIRIZOUtility.NormalizedVectorFacingTarget(this.center, destination) * MOVE_SPEED;
            this.velocity = travelVector;
            base.Update(elapsedTimeMilliseconds);

            if (this.center != destination)
            {
                // Within one step (MOVE_SPEED) of the target, the platform snaps exactly onto it.
                // The arrival sound then plays once, because center now equals destination and
                // this block is skipped afterwards.
                if ((center - destination).Length() <= MOVE_SPEED)
                {
                    this.center = destination;
                    MIRIZOAudioEngine.GetInstance().PlaySound("door_close");
                }
            }
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, (int)MinY, Width, Height), new Color(190, 187, 199));
            spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MinX) + 4, ((int)MinY) + 4, Width - 8, Height - 8), new Color(124, 119, 142));
        }

        protected override void onCollision(Entity other, Vector2 adjVector)
        {
            // These entity types never collide with the platform.
            if (other is Player_Kicker) { return; }
            if (other is Button_Light) { return; }
            if (other is Button_Heavy) { return; }
            if (other is FanZone) { return; }

            if (other is Player || other is PushableEntity)
            {
                //Handle riding
                if (other is Player)
                {
                    // A player is only resolved when on ground with no X adjustment and a
                    // non-positive Y adjustment; other contacts are ignored.
                    if (!other.OnGround || adjVector.X != 0 || adjVector.Y > 0) { return; }
                }
                else
                {
                    // A pushable on ground with a negative Y adjustment is resolved. Otherwise the
                    // platform pushes it by its own horizontal velocity and resolves only if the
                    // pushable is against a wall.
                    if (other.OnGround && adjVector.Y < 0) {/* ok */ }
                    else if (other is PushableEntity)
                    {
                        ((PushableEntity)other).Push(this.velocity.X);
                        if (!other.OnWall ) { return; }
                    }
                    else if (other.OnWall && adjVector.X != 0) { /* ok */ }
                    else { return; }
                }
            }

            base.onCollision(other, adjVector);
        }



    }
}
