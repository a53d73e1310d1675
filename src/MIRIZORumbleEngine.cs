using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/*
 * Class: MIRIZORumbleEngine
 * 
 * Description: 
 * This class maintains rumbles for all controllers and performs a rumble function
 */

namespace DorroRix
{
    /// <summary>
    /// One RumbleInfo per controller, indexed by (int)PlayerIndex, so only indices 0..3 are used.
    /// </summary>
    public class MIRIZORumbleEngine
    {
        //static stuff
        private static MIRIZORumbleEngine instance = null;

        //statc
        MIRIZORumbleEngine()
        {
            customLoadContent();
        }

        //public
        public static MIRIZORumbleEngine GetInstance()
        {
            if (instance == null)
            {
                instance = new MIRIZORumbleEngine();
            }

            return instance;
        }

        //private
        private RumbleInfo[] controllerRumble = new RumbleInfo[4];

        private void customLoadContent()
        {
            for (int i = 0; i < 4; i++)
            {
                controllerRumble[i] = new RumbleInfo();
                controllerRumble[i].RumbleTimer = 0f;
                controllerRumble[i].RumbleDegrade = 1f;
                controllerRumble[i].RumbleAmount = Vector2.Zero;
            }
        }

        /// <summary>
        /// Updates the rumbles
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //just in case the rumbles actually stop all together and they arent caught in an if
            int numberOfActiveRumbles = 0;

            for (int i = 0; i < 4; i++)
            {
                //check to see if it's an active rumble
                if (controllerRumble[i].RumbleTimer > 0)
                {
                    //increment active timer count
                    numberOfActiveRumbles++;

                    //decrement the rumbles
                    controllerRumble[i].RumbleTimer -= gameTime.ElapsedGameTime.Milliseconds;

                    //if the timer is at zero or smaller after the degrade, then stop all rumbles
                    if (controllerRumble[i].RumbleTimer <= 0)
                    {
                        // Also resets degrade and amount, so the next request is compared against
                        // zero strength.
                        stopRumble((PlayerIndex)i);
                    }
                    else //otherwise, if there is degrade for that timer
                    {
                        //degrade rumble amount
                        if (controllerRumble[i].RumbleDegrade != 1)
                        {
                            // Degrade multiplies the amount on every Update, so with 0.9 the
                            // strength goes 1.0, 0.9, 0.81. Above 1 it grows until the clamp caps
                            // each motor at 1. At exactly 1 the amount is held and SetVibration is
                            // not sent again.
                            controllerRumble[i].RumbleAmount *= controllerRumble[i].RumbleDegrade;

                            //also clamp rumble amounts
                            controllerRumble[i].RumbleAmount.X = MathHelper.Clamp(controllerRumble[i].RumbleAmount.X, 0f, 1f);
                            controllerRumble[i].RumbleAmount.Y = MathHelper.Clamp(controllerRumble[i].RumbleAmount.Y, 0f, 1f);
                            //set vibration
                            GamePad.SetVibration((PlayerIndex)i, controllerRumble[i].RumbleAmount.X, controllerRumble[i].RumbleAmount.Y);
                        }
                    }
                }
            }

            //if there are no active rumbles, stop the rumbles - just to be safe
            if (numberOfActiveRumbles <= 0)
            {
                // While no timer is running this branch runs on every Update, sending zero
                // vibration to all four pads each frame.
                StopAllRumbles();
            }
        }

        private void stopRumble(PlayerIndex pIndex)
        {
            GamePad.SetVibration(pIndex, 0f, 0f);
            controllerRumble[(int)pIndex].RumbleTimer = 0f;
            controllerRumble[(int)pIndex].RumbleDegrade = 1f;
            controllerRumble[(int)pIndex].RumbleAmount = Vector2.Zero;
        }

        public void StopAllRumbles()
        {
            for (int i = 0; i < 4; i++)
            {
                stopRumble((PlayerIndex)i);
            }
        }

        public void RumbleController(PlayerIndex pIndex, float rumbleTime, Vector2 rumbleAmount)
        {
            // A degrade of 1 keeps the strength constant for the whole time.
            RumbleController(pIndex, rumbleTime, 1f, rumbleAmount);
        }

        public void RumbleController(PlayerIndex pIndex, float rumbleTime, float rumbleDegrade, Vector2 rumbleAmount)
        {
            //clamp
            rumbleTime = MathHelper.Clamp(rumbleTime, 0f, 2500f);
            // Time is clamped to 0..2500 ms and degrade to 0.01..2, so a degrade of 0 cannot zero
            // the strength in one step.
            rumbleDegrade = MathHelper.Clamp(rumbleDegrade, (float)(0.01f), 2f);
            rumbleAmount.X = MathHelper.Clamp(rumbleAmount.X, 0f, 1f);
            rumbleAmount.Y = MathHelper.Clamp(rumbleAmount.Y, 0f, 1f);

            //if the rumble amount is greater than or equal to
            if (controllerRumble[(int)pIndex].RumbleAmount.Length() < rumbleAmount.Length())
            {
                // Reached only when the new request is strictly stronger by vector length. For
                // example, a current (0.5, 0.5), length about 0.71, blocks (0.6, 0). A weaker or
                // equal request is ignored even if it would last longer.
                controllerRumble[(int)pIndex].RumbleTimer = rumbleTime;
                controllerRumble[(int)pIndex].RumbleDegrade = rumbleDegrade;
                controllerRumble[(int)pIndex].RumbleAmount = rumbleAmount;
                GamePad.SetVibration(pIndex, rumbleAmount.X, rumbleAmount.Y);
            }
        }
    }
}
