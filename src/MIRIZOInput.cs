using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
    /// <summary>
    /// Edge checks on the pad-one and keyboard states that Game1 reads at the start of each frame.
    /// </summary>
    public static class MIRIZOInput
    {
        /// <summary>
        /// A stick or trigger counts as a digital press once it crosses this level.
        /// </summary>
        public const float DIGITAL_THRESHOLD = GameState.THUMBSTICK_MENU_THRESHHOLD;

        /// <summary>
        /// True only on the frame the key goes down.
        /// </summary>
        public static bool KeyPressed(Keys key)
        {
            return Game1.Kbs.IsKeyDown(key) && Game1.Pkbs.IsKeyUp(key);
        }

        /// <summary>
        /// True only on the frame the button goes down.
        /// </summary>
        public static bool ButtonPressed(Buttons button)
        {
            return Game1.Gps.IsButtonDown(button) && Game1.Pgps.IsButtonUp(button);
        }

        /// <summary>
        /// A, Start, the jump and kick keys, Space or Enter, as the main menu confirms.
        /// </summary>
        public static bool ConfirmPressed()
        {
            return ButtonPressed(Buttons.A) || ButtonPressed(Buttons.Start)
                || KeyPressed(Game1.CurrentData.WinKeys_Kick) || KeyPressed(Game1.CurrentData.WinKeys_Jump)
                || KeyPressed(Keys.Space) || KeyPressed(Keys.Enter);
        }

        /// <summary>
        /// B, Back or Escape.
        /// </summary>
        public static bool BackPressed()
        {
            return ButtonPressed(Buttons.B) || ButtonPressed(Buttons.Back) || KeyPressed(Keys.Escape);
        }
    }
}
