using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    /// <summary>
    /// Every screen draws in a virtual 1280x720 space; this maps it onto the back buffer.
    /// </summary>
    public static class ResolutionHelper
    {
        public const int VIRTUAL_WIDTH = 1280;
        public const int VIRTUAL_HEIGHT = 720;

        /// <summary>
        /// Fits the virtual screen into the back buffer, shrinks it by the player's
        /// RenderTargetScale and keeps it centred.
        /// </summary>
        public static Matrix getTransformationMatrix()
        {
            Viewport viewport = Game1.Instance.GraphicsDevice.Viewport;
            float scale = MathHelper.Min((float)viewport.Width / VIRTUAL_WIDTH, (float)viewport.Height / VIRTUAL_HEIGHT) * Game1.CurrentData.RenderTargetScale;

            return Matrix.CreateScale(scale, scale, 1f)
                * Matrix.CreateTranslation((viewport.Width - VIRTUAL_WIDTH * scale) / 2f, (viewport.Height - VIRTUAL_HEIGHT * scale) / 2f, 0f);
        }
    }
}
