using Microsoft.Xna.Framework;

namespace DorroRix
{
    /// <summary>
    /// Follows a target through the current level; the 1280x720 view never leaves the level.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// ViewArea reaches this far past the visible screen on every side, so entities and tiles
        /// just off screen still update and draw.
        /// </summary>
        public readonly int ViewArea_PaddingV = Game1.TILE_SIZE * 2;

        private Vector2 position = Vector2.Zero;
        private Rectangle viewArea = Rectangle.Empty;

        /// <summary>
        /// The visible part of the world, in world pixels, widened by ViewArea_PaddingV.
        /// </summary>
        public Rectangle ViewArea
        {
            get { return viewArea; }
        }

        public void Update(Vector2 target)
        {
            int levelWidth = Game1.CurrentLevel.Grid_Collision.GetLength(1) * Game1.TILE_SIZE;
            int levelHeight = Game1.CurrentLevel.Grid_Collision.GetLength(0) * Game1.TILE_SIZE;

            // The right and bottom limits are applied first, so a level smaller than the screen
            // sits at its top left corner.
            position.X = MathHelper.Max(0, MathHelper.Min(target.X - ResolutionHelper.VIRTUAL_WIDTH / 2, levelWidth - ResolutionHelper.VIRTUAL_WIDTH));
            position.Y = MathHelper.Max(0, MathHelper.Min(target.Y - ResolutionHelper.VIRTUAL_HEIGHT / 2, levelHeight - ResolutionHelper.VIRTUAL_HEIGHT));

            viewArea = new Rectangle((int)position.X - ViewArea_PaddingV, (int)position.Y - ViewArea_PaddingV,
                ResolutionHelper.VIRTUAL_WIDTH + ViewArea_PaddingV * 2, ResolutionHelper.VIRTUAL_HEIGHT + ViewArea_PaddingV * 2);
        }

        /// <summary>
        /// Moves the visible part of the world to the screen's origin.
        /// </summary>
        public Matrix GetTransformation()
        {
            return Matrix.CreateTranslation((int)-position.X, (int)-position.Y, 0);
        }
    }
}
