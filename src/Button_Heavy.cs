/*
 * A pressure button: a press toggles every object in OwnedObjects, and the release toggles them
 * back. Trigger must be called on each frame that something presses it, because each call refills
 * a 150 ms countdown. On the first press only, Trigger also fires actuallyTrigger. Update keeps
 * the button active while the countdown runs. When the countdown expires, Update calls
 * actuallyTrigger a second time and turns the button inactive, so each owned object ends where it
 * began.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class Button_Heavy : TriggerableObject
    {
        /// <summary>
        /// Milliseconds the button stays down after the last Trigger call. At 16 ms frames, 150 -
        /// 10 × 16 = -10, so the release happens on the 10th frame.
        /// </summary>
        private const int ACTIVE_GRACE_TIME = 150;
        private int activeTimer = 0;

        public List<TriggerableObject> OwnedObjects = new List<TriggerableObject>();

        public Button_Heavy()
        {
            collidesWithEntities = false;
            collidesWithTiles = false;

            width = 64;
            height = 64;

            weight = 0;
        }

        public override void Initialize()
        {
            activeTimer = 0;
            base.Initialize();
        }

        public void Trigger()
        {
            activeTimer = ACTIVE_GRACE_TIME;

            // Only the change from inactive plays sounds and toggles, so repeated calls while held
            // just refresh the countdown.
            if (!IsActive)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("button_ok");
                MIRIZOAudioEngine.GetInstance().PlaySound("button_ok");

                actuallyTrigger();
            }
            IsActive = true;
        }

        private void actuallyTrigger()
        {
            int numParticles = 5;
            Vector2 particleVelocity = new Vector2(0, -1);

            // There are five spokes, 72 degrees apart (360 / 5 in integer math), and each angle
            // gets the same random offset, so the whole burst has a random orientation. Each
            // velocity is a rotated unit vector scaled by 1.5.
            int randComponent = Game1.RandomNumber.Next(0, 360);
            for (int i = 0; i < numParticles; ++i)
            {
                particleVelocity = Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ( MathHelper.ToRadians( (360 / numParticles) ) * i + randComponent));

                MIRIZOParticleEngine.GetInstance().MakeP_ButtonFeedback(center, particleVelocity * 1.5f);
            }

            foreach(TriggerableObject obj in OwnedObjects)
            {
                obj.IsActive = !obj.IsActive;
            }
        }

        public override void Update(int elapsedTimeMilliseconds)
        {
            if (activeTimer > 0)
            {
                IsActive = true;

                activeTimer -= elapsedTimeMilliseconds;

                if (activeTimer <= 0)
                {
                    // This second toggle undoes the one made on the press.
                    actuallyTrigger();

                    IsActive = false;

                    MIRIZOAudioEngine.GetInstance().PlaySound("button_no");
                    MIRIZOAudioEngine.GetInstance().PlaySound("button_no");
                }
            }
            else
            {
                IsActive = false;
            }

            base.Update(elapsedTimeMilliseconds);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Both states draw a grey 64 px square with a 4 px inset fill: red when up, green when
            // held.
            if (!IsActive)
            {
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, (int)MinY, Width, Height), new Color(192, 192, 192));
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MinX) + 4, ((int)MinY) + 4, Width - 8, Height - 8), new Color(194, 23, 15));
            }
            else
            {
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)MinX, (int)MinY, Width, Height), new Color(192, 192, 192));
                spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(((int)MinX) + 4, ((int)MinY) + 4, Width - 8, Height - 8), new Color(15, 194, 23));
            }
        }
    }
}
