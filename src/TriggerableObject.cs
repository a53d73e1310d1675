/*
 * Base for objects that others switch on and off. It holds the IsActive flag and on/off sound
 * hooks that subclasses may override.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    public class TriggerableObject : Entity
    {
        private bool isActive = false;
        /// <summary>
        /// Milliseconds of Update before state changes make sound; earlier changes are silent. The
        /// timer counts down only in Update, so a subclass that skips base.Update stays silent.
        /// </summary>
        private int soundDelayTimer = 200;

        public TriggerableObject() : base() { }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                // Sounds fire only on a real change, so setting the same value each frame is
                // silent.
                if (soundDelayTimer <= 0 && isActive != value)
                {
                    if (!value)
                    {
                        playSoundOff();
                    }
                    else
                    {
                        playSoundOn();
                    }
                }

                isActive = value;
            }
        }

        protected virtual void playSoundOn()
        {
            // Do nothing
        }
        protected virtual void playSoundOff()
        {
            // Do nothing
        }

        public override void Update(int elapsedTimeMilliseconds)
        {
            if (soundDelayTimer > 0)
            {
                soundDelayTimer -= elapsedTimeMilliseconds;
            }
            // The debug colour mirrors the state: green when active, red when inactive.
            if (IsActive)
            {
                debugColor = new Color(64, 255, 64);
            }
            else
            {
                debugColor = new Color(255, 64, 64);
            }
            base.Update(elapsedTimeMilliseconds);
        }
    }
}
