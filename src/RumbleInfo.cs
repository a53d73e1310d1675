using Microsoft.Xna.Framework;

namespace DorroRix
{
    /// <summary>
    /// One controller's rumble: milliseconds left, the factor the strength is multiplied by each
    /// frame, and the strength of the low and high frequency motors.
    /// </summary>
    public class RumbleInfo
    {
        public float RumbleTimer;
        public float RumbleDegrade;
        public Vector2 RumbleAmount;
    }
}
