/*
 * Runs the per-frame physics and collision for game objects on a tile grid, and defines two
 * subclasses: a pushable, kickable body and a scripted end-of-level jump. Entity.Update clamps
 * velocity, adds gravity scaled by weight and clears the contact flags. It then moves along X and
 * resolves tile hits, moves along Y and resolves tile hits, and finally tests box overlap against
 * the player and the active entity list. Each tile side has a check method that measures the
 * push-out distance and a virtual handler that applies it. Subclasses hook in by overriding those
 * handlers, onCollision and Update. The contact flags (onGround, onWallLeft, onWallRight, inWater)
 * are rebuilt inside every base Update, so code that reads them before calling base.Update sees
 * the previous frame's values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    // Base class for all entities in our game - is drawable and let's also assume all subclasses will be animatable.
    public abstract class Entity : IComparable<Entity> 
    {
        // Default stuff for collision.
        protected Color debugColor   = new Color(128, 128, 128);

        // Status vars.
        protected bool alive         = false;
        /// <summary>
        /// Axis-aligned box state: center is the box midpoint, width and height are full extents in
        /// pixels, and weight scales the gravity added each Update (0 means no gravity and no
        /// velocity zeroing on ceiling hits).
        /// </summary>
        protected Vector2 center     = Vector2.Zero;
        protected int width          = Game1.TILE_SIZE;
        protected int height         = Game1.TILE_SIZE;
        protected Vector2 velocity   = Vector2.Zero;
        protected float weight       = 0;
        /// <summary>
        /// Contact flags, cleared at the start of each base Update's collision pass and set again
        /// by the tile and entity collision handlers.
        /// </summary>
        protected bool onGround      = false;
        protected bool onSlope       = false;
        protected bool onWallRight   = false;
        protected bool onWallLeft    = false;
        protected bool inWater       = false;
        /// <summary>
        /// Behaviour switches read by other code through the accessors; ignoreAllCollisions makes
        /// other entities skip this one in isRelevant, and collidesWithEntities enables the overlap
        /// pass at the end of Update.
        /// </summary>
        protected bool alwaysUpdate  = false;
        protected bool ignoreAllCollisions = false;
        protected bool collidesWithTiles   = true; // default is we collide with tiles
        protected bool collidesWithEntities = false;

        // Determine which entity Has a greater y value for it's center.
        //      -1 means other's center is greater so we are "near"
        //      1 means our center is greater so we are "far"
        public int CompareTo(Entity obj)
        {
            // The comparison is reversed (other against this), so sorting with it orders entities
            // by descending center Y: an entity with Y 200 comes before one with Y 100.
            return obj.Center.Y.CompareTo(this.Center.Y);
        }

        // GET/SET methods.
        #region Accessor Methods

        public bool Alive
        {
            // Set to true by Initialize; Update, the tile loops and isRelevant all stop or skip
            // when it is false.
            get { return this.alive; }
        }
        public Vector2 Center
        {
            get { return this.center; }
            set { this.center = value; }
        }
        public int Width
        {
            get { return this.width; }
        }
        public int Height
        {
            get { return this.height; }
        }
        public float MinX
        {
            // width / 2 is integer division before conversion to float, so a width of 62 gives a
            // half-extent of 31, and an odd width of 63 also gives 31, making the box one pixel
            // narrower than width.
            get { return this.Center.X - this.width / 2; }
        }
        public float MaxX
        {
            get { return this.Center.X + this.width / 2; }
        }
        public float MinY
        {
            get { return this.Center.Y - this.height / 2; }
        }
        public float MaxY
        {
            get { return this.Center.Y + this.height / 2; }
        }
        public Vector2 Velocity
        {
            get { return this.velocity; }
            set { this.velocity = value; }
        }
        public float Weight
        {
            get { return this.weight; }
        }
        public bool OnGround
        {
            get { return this.onGround; }
        }
        public bool OnSlope
        {
            get { return this.onSlope; }
        }
        public bool IsSquished
        {
            get {
                // True only when both side flags were set during the last collision pass, i.e. the
                // entity was pushed out of walls on both sides in the same frame.
                if (onWallLeft == true  && onWallRight == true) return true;
                return false;
            }
        }
        public bool OnWall
        {
            get {
                if (onWallLeft == true || onWallRight == true) return true;
                return false;
            }
        }
        public bool InWater
        {
            get { return this.inWater; }
        }
        public bool AlwaysUpdate
        {
            get { return this.alwaysUpdate; }
        }
        public bool IgnoreAllCollisions
        {
            get { return this.ignoreAllCollisions; }
        }
        public bool CollidesWithTiles
        {
            get { return this.collidesWithTiles; }
        }
        public bool CollidesWithEntities
        {
            get { return this.collidesWithEntities; }
        }

        #endregion

        // --------
        // Game methods.
        // --------

        // Main methods.
        #region Game Methods
        public Entity()
        {
            // Both calls are virtual and run from the base constructor, so overrides execute after
            // field initializers but before the derived constructor's body; anything the derived
            // body assigns afterwards replaces what Initialize set.
            this.Initialize();
            this.loadContent();
        }

        /// <summary>
        /// Resets velocity and marks the entity alive; overrides should call this base so alive
        /// becomes true.
        /// </summary>
        public virtual void Initialize()
        {
            this.velocity = Vector2.Zero;
            this.alive = true;
        }
        public void Teleport(Vector2 center)
        {
            this.center = center;
        }
        public void Move(Vector2 adjustment)
        {
            this.center += adjustment;
        }
        // Special version of move that takes into account time-slow effect.
        public void Move(Vector2 adjustment, float overrideTimeSpeed)
        {
            // Scales the displacement by the given factor; the collision handlers pass 1 so a
            // push-out is applied in full.
            this.center += (adjustment * overrideTimeSpeed);
        }

        /// <summary>
        /// Empty hook called once from the constructor.
        /// </summary>
        protected virtual void loadContent()
        {
        }

        /// <summary>
        /// Dead entities do nothing at all, including no movement and no flag reset.
        /// </summary>
        public virtual void Update(int elapsedTimeMilliseconds)
        {
            if (this.Alive == false) return;

            // Limit terminal velocity to a certain amount.
            const int MAX_VELOCITY = 30;
            // The clamp runs before gravity is added, so the velocity used for this frame's move
            // can exceed 30 by up to Gravity * weight.
            if (this.velocity.X > MAX_VELOCITY) this.velocity.X = MAX_VELOCITY;
            else if (this.velocity.X < -MAX_VELOCITY) this.velocity.X = -MAX_VELOCITY;
            if (this.velocity.Y > MAX_VELOCITY) this.velocity.Y = MAX_VELOCITY;
            else if (this.velocity.Y < -MAX_VELOCITY) this.velocity.Y = -MAX_VELOCITY;

            // Gravity accumulates every frame in proportion to weight; a weight of 1.25 adds 1.25
            // times Game1.Gravity per Update.
            this.velocity += Game1.Gravity * this.weight;

            // Clearing the flags here means they describe only contacts found in this Update's
            // tile and entity passes.
            this.onGround = false;
            this.onSlope = false;
            this.onWallLeft = false;
            this.onWallRight = false;
            this.inWater = false;

            // Tile resolution runs before entity overlap, so entity pushes act on a position that
            // has already been kept out of solid tiles.
            this.moveAndRespondToTiles(elapsedTimeMilliseconds);

            // Entity collisions are opt-in; entities left at the default false are only ever
            // collided against by others.
            if (this.collidesWithEntities == true) 
                this.collideWithEntities();
        }

        // Helper method for determining what is currently relevant to an entity.
        protected int minI
        {
            get { 
                // Converts the box's top edge to a grid row, truncating toward zero and clamping
                // into the grid, so a box above the grid (negative MinY) reads row 0. maxI, minJ
                // and maxJ work the same way for the bottom edge and the column edges, with rows
                // as the first grid dimension and columns as the second.
                return (int)MathHelper.Clamp(((this.MinY) / Game1.TILE_SIZE), 0, Game1.CurrentLevel.Grid_Collision.GetLength(0) - 1);
            }
        }
        protected int maxI
        {
            get { 
                return (int)MathHelper.Clamp(((this.MaxY) / Game1.TILE_SIZE), 0, Game1.CurrentLevel.Grid_Collision.GetLength(0) - 1);
            }
        }
        protected int minJ
        {
            get { 
                return (int)MathHelper.Clamp(((this.MinX) / Game1.TILE_SIZE), 0, Game1.CurrentLevel.Grid_Collision.GetLength(1) - 1);
            }
        }
        protected int maxJ
        {
            get { 
                return (int)MathHelper.Clamp(((this.MaxX) / Game1.TILE_SIZE), 0, Game1.CurrentLevel.Grid_Collision.GetLength(1) - 1);
            }
        }

        // Physics/Tiles.
        Vector2 mvec = Vector2.Zero;
        /// <summary>
        /// Scratch vectors held as fields and reused on each call; Vector2 is a struct, so
        /// returning them hands back a copy.
        /// </summary>
        Vector2 tileCheckResult = Vector2.Zero;
        /// <summary>
        /// Moves one axis at a time so each push-out corrects only that axis: X first with
        /// horizontal checks against the leading column, then Y with checks against the leading
        /// row. Because minI, maxI, minJ and maxJ are recomputed on every access, a push-out
        /// applied partway through a loop changes the cells read by later iterations.
        /// </summary>
        protected virtual void moveAndRespondToTiles(int elapsedTimeMilliseconds)
        {
            // Our arrays will always at least contain the area our entity takes up, but once we have velocity we can check farther.
            mvec = Vector2.Zero;
            mvec.X = this.Velocity.X;
            mvec.Y = 0;
            // Only the X component is applied here; the Y component is applied after horizontal
            // resolution.
            this.Move(mvec);
            if (this.collidesWithTiles == true) {
                Vector2 tileAdjustResult = Vector2.Zero;
                // Horizontal collision first.
                if (this.velocity.X < 0)
                {
                    // Left side axis-aligned side...
                    for (int i = this.minI; i <= this.maxI; i++)
                    {
                        // Only cells holding values 1 through 10 are treated as tiles; 0 and
                        // anything above 10 are passed over without a check.
                        if ((Game1.CurrentLevel.Grid_Collision[i, this.minJ] >= 1 && Game1.CurrentLevel.Grid_Collision[i, this.minJ] <= 10))
                        {
                            tileAdjustResult = this.checkTile_LeftSide(i);
                            if (tileAdjustResult != Vector2.Zero)
                            {
                                this.onTileCollision_LeftSide(tileAdjustResult, Game1.CurrentLevel.Grid_Collision[i, this.minJ], this.minJ, i);
                            }
                        }
                        
                        // A handler override may kill the entity; returning here skips the
                        // remaining rows and the whole vertical pass.
                        if (this.Alive == false) // Possibly die.
                            return;
                    }
                }
                if (this.velocity.X > 0)
                {
                    // Right side axis-aligned check...
                    for (int i = this.minI; i <= this.maxI; i++)
                    {
                        // Moving right tests the column containing the right edge (maxJ) for every
                        // row the box spans.
                        if ((Game1.CurrentLevel.Grid_Collision[i, this.maxJ] >= 1 && Game1.CurrentLevel.Grid_Collision[i, this.maxJ] <= 10))
                        {
                            tileAdjustResult = this.checkTile_RightSide(i);
                            if (tileAdjustResult != Vector2.Zero)
                            {
                                this.onTileCollision_RightSide(tileAdjustResult, Game1.CurrentLevel.Grid_Collision[i, this.maxJ], this.maxJ, i);
                            }
                        }

                        if (this.Alive == false) // Possibly die.
                            return;
                    }
                }
            }

            // Vertical collisions.
            mvec = Vector2.Zero;
            mvec.X = 0;
            mvec.Y = this.Velocity.Y;
            // The vertical move happens even when the horizontal pass found nothing, and is
            // skipped only if a handler killed the entity above.
            this.Move(mvec);
            if (this.collidesWithTiles == true)
            {

                Vector2 tileAdjustResult = Vector2.Zero;
                if (this.velocity.Y > 0)
                {
                    // Floor axis-aligned check...
                    for (int j = this.minJ; j <= this.maxJ; j++)
                    {
                        // Falling tests the row containing the bottom edge (maxI) for each column
                        // the box spans.
                        if ((Game1.CurrentLevel.Grid_Collision[this.maxI, j] >= 1 && Game1.CurrentLevel.Grid_Collision[this.maxI, j] <= 10))
                        {
                            tileAdjustResult = this.checkTile_Floor(j);
                            if (tileAdjustResult != Vector2.Zero)
                            {
                                this.onTileCollision_Floor(tileAdjustResult, Game1.CurrentLevel.Grid_Collision[this.maxI, j], j, this.maxI);
                            }
                        }

                        if (this.Alive == false) // Possibly die.
                            return;
                    }
                }
                if (this.velocity.Y < 0)
                {
                    // Ceiling axis-aligned check...
                    for (int j = this.minJ; j <= this.maxJ; j++)
                    {
                        // Rising tests the row containing the top edge (minI).
                        if ((Game1.CurrentLevel.Grid_Collision[this.minI, j] >= 1 && Game1.CurrentLevel.Grid_Collision[this.minI, j] <= 10))
                        {
                            tileAdjustResult = this.checkTile_Ceiling(j);
                            if (tileAdjustResult != Vector2.Zero)
                            {
                                this.onTileCollision_Ceiling(tileAdjustResult, Game1.CurrentLevel.Grid_Collision[this.minI, j], j, this.minI);
                            }
                        }

                        if (this.Alive == false) // Possibly die.
                            return;
                    }
                }
            }
        }

        private Vector2 checkTile_Ceiling(int currentJ)
        {
            int tileNumber = Game1.CurrentLevel.Grid_Collision[this.minI, currentJ];
            tileCheckResult = Vector2.Zero;
            tileCheckResult.X = 0;
            // Distance from the top edge down to the tile's lower boundary plus one pixel: if MinY
            // sits 5 px into the tile, the push is TILE_SIZE - 5 + 1, leaving the top edge 1 px
            // below that tile.
            tileCheckResult.Y = Game1.TILE_SIZE - (this.MinY % Game1.TILE_SIZE) + 1;
            return tileCheckResult;
            
        }
        /// <summary>
        /// Tile 5 only sets inWater and tiles 2, 3 and 9 are passed through with no push; any other
        /// tile in range 1 to 10 pushes the entity down.
        /// </summary>
        protected virtual void onTileCollision_Ceiling(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            // Custom responses to certain tiles.
            if (tileNumber == 5) {
                this.inWater = true;
                return;
            }
            else if (tileNumber == 2 || tileNumber == 3 || tileNumber == 9)
                return;

            this.Move(adjVector, 1);
            if (this.Weight != 0)
            {
                // Weightless entities keep their upward velocity after the push-out; weighted ones
                // stop rising.
                this.velocity.Y = 0;
            }
        }

        private Vector2 checkTile_Floor(int currentJ)
        {
            int tileNumber = Game1.CurrentLevel.Grid_Collision[this.maxI, currentJ];
            tileCheckResult = Vector2.Zero;
            tileCheckResult.X = 0;
            // Pushes up by the bottom edge's depth into the tile plus a quarter pixel: a MaxY 10
            // px into the tile gives -10.25, leaving the bottom edge 0.25 px above the tile.
            tileCheckResult.Y = -(this.MaxY % Game1.TILE_SIZE + .25f);
            return tileCheckResult;
        }
        protected virtual void onTileCollision_Floor(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            // Custom responses to certain tiles.
            if (tileNumber == 5) {
                this.inWater = true;
                return;
            }
            else if (tileNumber == 2 || tileNumber == 3 || tileNumber == 9)
                return;

            this.Move(adjVector, 1);
            // Landing is recorded only for tiles that actually push; the water and pass-through
            // tiles above return before this.
            this.onGround = true;
            // Downward speed is capped at 1 rather than zeroed, so a weighted entity keeps
            // pressing into the floor each frame and keeps getting onGround set.
            if (this.Weight != 0 && this.velocity.Y > 1)
            {
                this.velocity.Y = 1;
            }
        }

        private Vector2 checkTile_LeftSide(int currentI)
        {
            int tileNumber = Game1.CurrentLevel.Grid_Collision[currentI, this.minJ];
            tileCheckResult = Vector2.Zero;
            // If MinX is 12 px into the tile, the push right is TILE_SIZE - 12 + 1, leaving the
            // left edge 1 px clear of the tile.
            tileCheckResult.X = Game1.TILE_SIZE - (this.MinX % Game1.TILE_SIZE) + 1;
            tileCheckResult.Y = 0;
            return tileCheckResult;
        }
        protected virtual void onTileCollision_LeftSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            if (tileNumber == 5) {
                this.inWater = true;
                return;
            }
            else if (tileNumber == 2 || tileNumber == 3 || tileNumber == 9)
                return;

            this.Move(adjVector, 1);
            // Only a real push-out marks the wall; tiles 2, 3, 9 and 5 never set the side flags.
            this.onWallLeft = true;
        }

        private Vector2 checkTile_RightSide(int currentI)
        {
            int tileNumber = Game1.CurrentLevel.Grid_Collision[currentI, this.maxJ];
            tileCheckResult = Vector2.Zero;
            // Moves left by the right edge's depth into the tile plus one pixel, e.g. -(20 + 1) =
            // -21 for a 20 px overlap.
            tileCheckResult.X = -(this.MaxX % Game1.TILE_SIZE + 1);
            tileCheckResult.Y = 0;
            return tileCheckResult;
        }
        protected virtual void onTileCollision_RightSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            // Custom responses to certain tiles.
            if (tileNumber == 5) {
                this.inWater = true;
                return;
            }
            else if (tileNumber == 2 || tileNumber == 3 || tileNumber == 9)
                return;

            this.Move(adjVector, 1);
            // Combined with onWallLeft this feeds OnWall and IsSquished for the rest of the frame.
            this.onWallRight = true;
        }


        // Logic for determining if we should run collisions on an entity.
        //      Idea Is To Avoid Testing Everything all the time and spend too much cpu power.
        protected virtual bool isRelevant(Entity entity)
        {
            // Filter out entities we ignore/shouldn't care about.
            if (entity.Alive == false || entity.IgnoreAllCollisions == true || entity == this)
                return false;

            // Dead entities, entities with IgnoreAllCollisions and the entity itself are excluded;
            // everything else in the active list is tested.
            return true;
        }

        // Run collisions on all entities.
        protected virtual void collideWithEntities()
        {
            // Player
            if (this != Game1.Player)
            {
                // The player is tested first and is not passed through isRelevant, so its alive
                // and IgnoreAllCollisions flags do not filter this check.
                Vector2 temp = this.checkForCollisions(Game1.Player);
                if (temp != Vector2.Zero)
                {
                    this.onCollision(Game1.Player, temp);
                }
            }

            // Dynamic Entities.
            foreach (Entity other in MIRIZOEntityEngine.ActiveEntities)
            {
                // Each active entity that passes the filter is tested and, on overlap, resolved
                // immediately, so later tests in the loop use the already-adjusted position.
                if (this.isRelevant(other) == false)
                    continue;

                Vector2 temp = this.checkForCollisions(other);
                if (temp != Vector2.Zero)
                {
                    this.onCollision(other, temp);
                }
            }
        }

        // Returns "0" if there is no collision, otherwise returns the number of pixels we need to move out of collision with the other entity.
        private Vector2 helperVector = Vector2.Zero;
        /// <summary>
        /// Returns the displacement that moves this entity out of the other along one axis, with
        /// the sign pointing away from the other's center, or a zero vector when the boxes do not
        /// overlap.
        /// </summary>
        protected Vector2 checkForCollisions(Entity other)
        {
            helperVector = Vector2.Zero;

            // Strict inequalities mean boxes that only touch at an edge do not count as
            // overlapping.
            if(this.MinX < other.MaxX && this.MaxX > other.MinX 
                && this.MinY < other.MaxY && this.MaxY > other.MinY)
            {
                // Collision
                float minAdjustAmount = 0;

                // See which axis is the easiest to get out of first.
                float navigateLeftRightAmount = 0;
                // Left/Right collision check.
                if (this.Center.X < other.Center.X)
                    navigateLeftRightAmount = other.MinX - this.MaxX;
                else
                    navigateLeftRightAmount = other.MaxX - this.MinX;

                // Take amount with smaller amount of adjustment needed.
                minAdjustAmount = navigateLeftRightAmount;

                helperVector.X = 1;
                helperVector.Y = 0;

                // Top/Down collision check.
                if (this.Center.Y < other.Center.Y)
                    navigateLeftRightAmount = other.MinY - this.MaxY;
                else
                    navigateLeftRightAmount = other.MaxY - this.MinY;

                // Vertical resolution is chosen unless it needs at least 4 px more than
                // horizontal: with an X overlap of 6 and a Y overlap of 9, 9 < 10 so the result is
                // vertical.
                if(Math.Abs(navigateLeftRightAmount) < Math.Abs(minAdjustAmount) + 4)
                {
                    minAdjustAmount = navigateLeftRightAmount;

                    helperVector.X = 0;
                    helperVector.Y = 1;
                }
                // The unit axis vector is scaled by the signed distance, e.g. (0, 1) * -9 gives
                // (0, -9), a push upward.
                helperVector *= minAdjustAmount;
                return helperVector;
            }
            return helperVector;
        }
        /// <summary>
        /// A negative adjVector.Y means this entity is pushed up, i.e. it is resting on top of the
        /// other; a positive one means it hit the other from below.
        /// </summary>
        protected virtual void onCollision(Entity other, Vector2 adjVector)
        {
            // Default collision resolution..

            // When falling and collide with something from above.
            if (this.Velocity.Y > 0 && adjVector.Y < 0)
            {
                // Deal with portion of velocity of other colliding entity.
                if (this.Weight > 0)
                {
                    // Weighted entities stop falling on whatever they land on; weightless ones
                    // keep their velocity but still get onGround.
                    this.velocity.Y = 0;

                    // if we are an object and they are not a player, then we allow them to drag us, with special case for a player corpse, thus ignoring the other entities velocity.
                    if ((other is Player == false && other is Player_Corpse == false) || (this is Player && other is Player_Corpse))
                    {
                        // Moving by the other's X velocity lets a non-player platform carry this
                        // entity sideways; a Player_Corpse carries only a Player, and a plain
                        // Player never carries anything.
                        if (other.Velocity.X != 0)
                            this.Move(new Vector2(other.Velocity.X, 0));
                    }
                }
                    

                // Set whenever this entity is moving down and pushed up, regardless of weight.
                this.onGround = true;
            }

            // When shifting up & collide with something below.
            if (this.Velocity.Y < 0 && adjVector.Y > 0)
                this.velocity.Y = 0;

            // Left/right movement.
            if (this.Velocity.X < 0 && adjVector.X > 0 || this.Velocity.X > 0 && adjVector.X < 0)
                this.velocity.X = 0;

            // The side flags follow the push direction: a push to the right means the obstacle is
            // on the left.
            if (adjVector.X > 0)
                this.onWallLeft = true;
            if (adjVector.X < 0)
                this.onWallRight = true;

            // Move ourselves out of the collision.
            this.Move(adjVector, 1);
        }
        #endregion

        // Graphics.
        #region Draw/Animation
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Outside debug mode the base entity draws nothing; subclasses that override Draw
            // decide for themselves.
            if (Game1.DebugMode == false) return;

            // Default draw is just shows a rectangle.

            spriteBatch.Draw(Game1.TextureEmpty, new Rectangle((int)this.MinX, (int)this.MinY, this.width, this.height), new Color((int)this.debugColor.R, (int)this.debugColor.G, (int)this.debugColor.B, 128));
        }
        #endregion
    }

    /*** End of Entity class. ***/
    /*** Start of PushableEntity class. ***/

    // Entity that can be pushed and kicked around.
    public class PushableEntity : Entity
    {
        /// <summary>
        /// Horizontal speed multipliers applied each un-pushed, un-kicked frame: 0.9 on the ground
        /// and 0.975 in the air, so a speed of 4 drops to 3.6 after one frame on the ground.
        /// </summary>
        private const float DEACCEL_FACTOR_GROUND = .9f;
        private const float DEACCEL_FACTOR_AIR = .975f;
        protected const float MAX_PUSH_SPEED = 4f;
        private const int KICK_SPEED = 8;

        /// <summary>
        /// Holds OnWall as seen at the start of this frame's Update, i.e. the previous frame's
        /// contact, used to play the wall sound only on first contact.
        /// </summary>
        bool previousOnWall = false;
        /// <summary>
        /// Milliseconds of airtime left before a landing on another entity may play a sound; reset
        /// to 150 while on the ground.
        /// </summary>
        int groundNoiseTimer = 150;


        /// <summary>
        /// Set by Push and cleared in the next Update, so a push that arrives between Updates
        /// suppresses one frame of deceleration.
        /// </summary>
        bool pushedThisFrame = false;
        protected bool hasBeenKicked = false;
        /// <summary>
        /// These sizes and weight are set after the base constructor's Initialize call, so
        /// Initialize runs with the base defaults.
        /// </summary>
        public PushableEntity()
        {
            // Constructor.

            // Defaults for our states..
            width = 62;
            height = 62;
            weight = 1.25f;
            collidesWithEntities = true;

            debugColor = new Color(255, 128, 128);


        }
        /// <summary>
        /// Clears the kicked state before the base reset of velocity and alive.
        /// </summary>
        public override void Initialize()
        {
            hasBeenKicked = false;

            base.Initialize();
        }

        /// <summary>
        /// Runs the kick, deceleration and speed caps before base.Update, so the onGround and
        /// OnWall read here are from the previous frame's collision pass.
        /// </summary>
        public override void Update(int elapsedTimeMilliseconds)
        {
            // Deal with 'kick' logic.
            if (this.hasBeenKicked)
            {
                // Ensure velocity is at least kick speed.
                if (this.velocity.X < 0 && this.velocity.X > -KICK_SPEED)
                    this.velocity.X = -KICK_SPEED;
                // After these two clamps a kicked entity's X speed is either 0 or at least 8 in
                // magnitude, so the stop test below fires when X velocity is exactly 0 or the
                // entity touched a wall last frame.
                if (this.velocity.X > 0 && this.velocity.X < KICK_SPEED)
                    this.velocity.X = KICK_SPEED;

                // If velocity is too low and we hit a wall, we no longer count as 'kicked'.
                if (Math.Abs(this.velocity.X) < MAX_PUSH_SPEED || this.OnWall)
                {
                    // Ending the kick also zeroes X velocity, so a kicked entity that hits a wall
                    // stops dead instead of decelerating.
                    this.velocity.X = 0;
                    this.hasBeenKicked = false;
                }
            }
            else
            {
                // Natural deceleration.
                if (pushedThisFrame == false)
                {
                    // Deaccel.
                    if (this.onGround) this.velocity.X *= DEACCEL_FACTOR_GROUND;
                    else this.velocity.X *= DEACCEL_FACTOR_AIR;
                }

                // Consume push information.
                this.pushedThisFrame = false;
            }

            // Cap speed.
            if (this.velocity.X > KICK_SPEED + 2)
                this.velocity.X = KICK_SPEED + 2;
            // Caps X speed at 10 either way, applied in both kicked and unkicked states.
            if (this.velocity.X < -KICK_SPEED - 2)
                this.velocity.X = -KICK_SPEED - 2;

            // groundNoiseTimer counts down only while airborne, so after 150 ms in the air it
            // reaches 0 or below and the next landing on an entity may play a sound.
            if (onGround == true)
                groundNoiseTimer = 150;
            else
                groundNoiseTimer -= elapsedTimeMilliseconds;

            // Recorded before base.Update clears and rebuilds the wall flags; the Y cap of 24
            // below also comes before base.Update adds gravity.
            previousOnWall = this.OnWall;

            // Cap velocity.
            if (this.velocity.Y > 24)
                this.velocity.Y = 24;

            // Default behaviour.
            base.Update(elapsedTimeMilliseconds);
        }

        /// <summary>
        /// A push only takes effect if it is at least as strong as the current X speed and at least
        /// 1 in magnitude; the result is clamped to 4 either way, e.g. a push of 6 with velocity 2
        /// sets velocity to 4.
        /// </summary>
        public virtual void Push(float pushAmount)
        {
            // A push of 3 against a current speed of 3.5 is ignored, so a weaker pusher cannot
            // slow a faster body.
            if (Math.Abs(pushAmount) < Math.Abs(this.Velocity.X))
                return;
            if (Math.Abs(pushAmount) < 1)
                return;

            this.velocity.X = pushAmount;
            if (this.velocity.X < -MAX_PUSH_SPEED)
                this.velocity.X = -MAX_PUSH_SPEED;
            if (this.velocity.X > MAX_PUSH_SPEED)
                this.velocity.X = MAX_PUSH_SPEED;

            // Marks this frame as pushed so the next Update skips deceleration.
            this.pushedThisFrame = true;
        }

        public bool HasBeenKicked
        {
            get { return hasBeenKicked; }
        }

        /// <summary>
        /// Repeated kicks while already kicked are ignored, including the sound and particles.
        /// </summary>
        public void Kick(bool kickRight) 
        {
            if (this.hasBeenKicked) return;

            // Feedback plays from the audio and particle engine singletons at the current center.
            MIRIZOAudioEngine.GetInstance().PlaySound("impact");
            MIRIZOParticleEngine.GetInstance().MakeP_BloodBits(this.center);

            this.hasBeenKicked = true;
            if (kickRight)
            {
                // Sets X speed to exactly 8 in the chosen direction, replacing any previous X
                // velocity.
                this.velocity.X = KICK_SPEED;
            }
            else
            {
                // Upward lift: a falling body gets -2, a body with zero Y velocity gets -1, and
                // one already rising keeps its velocity.
                this.velocity.X = -KICK_SPEED;
            }

            // Lift off a bit so we are more likely to pass through entities after kicking them.
            if (this.velocity.Y > 0)
                this.velocity.Y = -2;
            else if (this.velocity.Y == 0)
                this.velocity.Y = -1;
        }

        /// <summary>
        /// Special cases run first and some return early; anything that falls through ends in the
        /// base resolution, which also pushes this entity out of the other.
        /// </summary>
        protected override void onCollision(Entity other, Vector2 adjVector)
        {
            // Player kicker is blank...
            if (other is Player_Kicker || other is Player_Puller) {
                // Contact with these two types is ignored entirely: no push, no kick, no push-out.
                return;
            }

            // Dynamic pushing logic.
            if (other is PushableEntity)
            {
                // Determine if we potentially kick.
                if (adjVector.X != 0f && this.hasBeenKicked)
                {
                    // Direction of the propagated kick follows this entity's X velocity; zero
                    // velocity counts as right.
                    bool kickRight = true;
                    if (this.Velocity.X < 0)
                        kickRight = false;

                    // Propegate kick.
                    ((PushableEntity)other).Kick(kickRight);

                    // Stop Many Velocity!
                    this.velocity.X = 0;
                    // The kick is handed off to the other body, so this one stops and leaves the
                    // kicked state; its zero X velocity also skips the push just below.
                    this.hasBeenKicked = false;
                }

                // Horizontal contact while moving transfers this entity's X speed to the other
                // through Push, which applies its own threshold and clamp.
                if (adjVector.X != 0 && this.Velocity.X != 0)
                    ((PushableEntity)other).Push(this.Velocity.X);
                // When resting on top of a moving pushable that is not against a wall, this entity
                // is pushed along at the other's X speed.
                if (adjVector.Y < 0 && other.Velocity.X != 0 && other.OnWall == false)
                    this.Push(other.Velocity.X);
            }

            // Landing on top of a CrumblyBlock activates it before the usual resolution.
            if (other is CrumblyBlock && adjVector.Y < 0)
            {
                ((CrumblyBlock)other).Activate();
            }

            // Cannonball would otherwise move through the enemy bullets.
            if (other is EnemyBullet){
                ((EnemyBullet)other).Die();
                // Returning skips the base resolution, so this entity is not pushed out of the
                // bullet it just destroyed.
                return;
            }
                
            // Noise handling (if we are a landing object that can make a sound).
            if (adjVector.Y < 0 && this.velocity.Y > 1 && groundNoiseTimer <= 0){
                // Landing sound only after at least 150 ms of airtime and a downward speed above
                // 1. Below this, a landing faster than 8 reverses and quarters Y velocity, e.g. 12
                // becomes -3; with Y velocity now negative, the base handler's stop-and-ground
                // branch is skipped and the bounce survives.
                MIRIZOAudioEngine.GetInstance().PlaySound("land");
            }
            // Bounce back up a bit if we land hard on something.
            if (adjVector.Y < 0 && this.velocity.Y > 8)
                this.velocity.Y *= -.25f;

            // Default handling.
            base.onCollision(other, adjVector);
        }

        /// <summary>
        /// Wall sound needs tile 1, X speed above 4 and no wall contact on the previous frame, so
        /// sliding along a wall does not repeat it.
        /// </summary>
        protected override void onTileCollision_LeftSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            if (tileNumber == 1 && Math.Abs(this.velocity.X) > 4 && this.previousOnWall == false)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("land");
            }
            base.onTileCollision_LeftSide(adjVector, tileNumber, tileX, tileY);
        }
        /// <summary>
        /// Mirror of the left-side hook for walls on the right.
        /// </summary>
        protected override void onTileCollision_RightSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            if (tileNumber == 1 && Math.Abs(this.velocity.X) > 4 && this.previousOnWall == false)
            {
                MIRIZOAudioEngine.GetInstance().PlaySound("land");
            }
            base.onTileCollision_RightSide(adjVector, tileNumber, tileX, tileY);
        }
        /// <summary>
        /// Plays a sound on tile 1 when falling faster than 2, then may turn the fall into a bounce
        /// before the base floor handling.
        /// </summary>
        protected override void onTileCollision_Floor(Vector2 adjVector, int tileNumber, int tileX, int tileY)
        {
            // Land noise.
            if (tileNumber == 1 && this.velocity.Y > 2){
                // Tile 1 bounces at -0.25 of the fall speed and tile 4 at -0.7, both only above a
                // speed of 8; e.g. 10 becomes -2.5 or -7.
                MIRIZOAudioEngine.GetInstance().PlaySound("land");
            }

            // Docile bounce for cannonball
            if (tileNumber == 1  && adjVector.Y < 0 && this.velocity.Y > 8)
                this.velocity.Y *= -.25f;
            // Meat on floor bounce
            if (tileNumber == 4 && adjVector.Y < 0 && this.velocity.Y > 8)
                this.velocity.Y *= -.7f;

            // After a bounce Y velocity is negative, so the base cap of downward speed to 1 does
            // not apply and the rebound is kept.
            base.onTileCollision_Floor(adjVector, tileNumber, tileX, tileY);
        }
    }

    // Simple entity for the cutscene of the player reaching the flag..
    public class LevelEnd_Cutscene : Entity
    {
        /// <summary>
        /// Timings in milliseconds and velocities in pixels per update for the scripted sequence:
        /// wait, small hop, big flipping jump, then a hold before reporting completion.
        /// </summary>
        const float WEIGHT = .75f;
        const int PHASE_0_WAIT_TIME = 50;
        const float PHASE_1_SMALL_JUMP_VEL = -7.5f;
        const int PHASE_2_LARGE_JUMP_VEL = -13;
        const float PHASE_2_FLIP_SPEED = 5f;
        const int PHASE_3_WAIT_TIME = 1000;

        /// <summary>
        /// Sprite sheet loaded in the constructor and shared by all body parts drawn in Draw.
        /// </summary>
        Texture2D texture_player;

        /// <summary>
        /// bodyX picks the 128-px-wide column for the body sprite, and feetX picks the 128-px-wide
        /// column of the feet row.
        /// </summary>
        int bodyX = 0;
        int feetX = 0;
        Color feetDrawColor = Color.White;
        bool isFacingRight = true;

        /// <summary>
        /// Phase runs 0 through 3 in order and stops at 4; cutsceneTimer is reused as the countdown
        /// for phases 0 and 3.
        /// </summary>
        int cutscenePhase = 0;
        int cutsceneTimer = 0;
        float drawRotation_Degrees = 0;

        /// <summary>
        /// Flagged to be ignored by other entities and with its own entity pass off, so it only
        /// falls and lands on tiles.
        /// </summary>
        public LevelEnd_Cutscene()
        {
            // Constructor.
            // Defaults for our states..

            collidesWithTiles = true;
            collidesWithEntities = false;
            ignoreAllCollisions = true;
            width = 64;
            height = 64;
            weight = WEIGHT;

            // Runs after the base constructor's Initialize, so at construction this replaces the
            // EndVector position Initialize set; a later Initialize call restores EndVector.
            center = new Vector2(8 * Game1.TILE_SIZE);
            debugColor = new Color(64, 64, 255);

            // Loaded through the game's content manager each time one of these is constructed.
            texture_player = Game1.Instance.Content.Load<Texture2D>("Sprites/Player/playerSprites");
        }

        /// <summary>
        /// Sets the body sprite column and facing, and resets the flip rotation, so it should be
        /// called before the sequence plays.
        /// </summary>
        public void AssignInfo(int bodyX, bool isFacingRight)
        {
            this.bodyX = bodyX;
            this.isFacingRight = isFacingRight;
            this.drawRotation_Degrees = 0;

            // bodyX values 0 to 5 each choose a feet tint; any other value, including negatives,
            // takes the last tint.
            if (bodyX == 0)
            {
                feetDrawColor = new Color(152, 122, 96);
            }
            else if (bodyX == 1)
            {
                feetDrawColor = new Color(255, 165, 165);
            }
            else if (bodyX == 2)
            {
                feetDrawColor = new Color(243, 160, 92);
            }
            else if (bodyX == 3)
            {
                feetDrawColor = new Color(134, 134, 95);
            }
            else if (bodyX == 4)
            {
                feetDrawColor = new Color(239, 196, 128);
            }
            else if (bodyX == 5)
            {
                feetDrawColor = new Color(190, 138, 92);
            }
            else
            {
                feetDrawColor = new Color(190, 204, 94);
            }
        }

        /// <summary>
        /// Restarts the sequence at phase 0 with the 50 ms wait; if no level is loaded the position
        /// is left unchanged.
        /// </summary>
        public override void Initialize()
        {
            if (Game1.CurrentLevel != null)
            {
                center = Game1.CurrentLevel.EndVector;
            }

            this.cutscenePhase = 0;
            this.cutsceneTimer = PHASE_0_WAIT_TIME;
            
            // Default behaviour.
            base.Initialize();
        }

        /// <summary>
        /// Each branch advances at most one phase per call, and physics still runs afterwards
        /// through base.Update, so onGround checks here see the previous update's result.
        /// </summary>
        public override void Update(int elapsedTimeMilliseconds)
        {
            // In phase 0 the countdown runs down by elapsed time.
            if (cutscenePhase == 0) // Wait a bit before jumping.
            {
                cutsceneTimer -= elapsedTimeMilliseconds;
                if (cutsceneTimer <= 0)
                {
                    Game1.Player.PlaySound_Jump();
                    cutsceneTimer = 0;
                    // Launching upward here makes the next base.Update skip floor checks, so
                    // onGround goes false and phase 1 waits for a real landing.
                    velocity.Y = PHASE_1_SMALL_JUMP_VEL;
                    cutscenePhase++;
                }
            }
            else if (cutscenePhase == 1) // Wait until we are on ground after small jump.
            {
                // Fires on the first update after touching the ground, then launches the higher
                // jump.
                if (onGround)
                {
                    Game1.Player.PlaySound_Jump();
                    velocity.Y = PHASE_2_LARGE_JUMP_VEL;
                    cutscenePhase++;
                }
            }
            else if (cutscenePhase == 2)
            {
                // Handle flip animation.
                if (isFacingRight == true)
                {
                    // Rotation direction depends on facing: 5 degrees per update, one way or the
                    // other.
                    drawRotation_Degrees -= PHASE_2_FLIP_SPEED;
                }
                else
                {
                    drawRotation_Degrees += PHASE_2_FLIP_SPEED;
                }
                // Clamping at ±360 stops the spin after one full turn, which takes 72 updates at 5
                // degrees each.
                if (drawRotation_Degrees < -360)
                    drawRotation_Degrees = -360;
                if (drawRotation_Degrees > 360)
                    drawRotation_Degrees = 360;

                // Landing ends the flip phase: five poof particles, a cheer, and a 1000 ms hold.
                if (onGround)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_CartoonPoof(this.center);
                    }
                    Game1.Player.PlaySound_Cheer();

                    // Any rotation short of a full turn is left as it is when landing.
                    cutsceneTimer = PHASE_3_WAIT_TIME;
                    cutscenePhase++;
                }
            }
            else if (cutscenePhase == 3)
            {
                cutsceneTimer -= elapsedTimeMilliseconds;
                if (cutsceneTimer <= 0)
                {
                    cutsceneTimer = 0;

                    // After the hold, the level is told the cutscene is done; with no level loaded
                    // the phase still advances.
                    if (Game1.CurrentLevel != null)
                    {
                        // Phase becomes 4 right after this, so the notification is sent once per
                        // run.
                        Game1.CurrentLevel.CutsceneHasFinished();
                    }
                    cutscenePhase++;
                }
            }

            // Default behaviour.
            base.Update(elapsedTimeMilliseconds);

            // feet anim
            if (onGround == true)
            {
                // Frame 0 on the ground; in the air, frame 1 while Y velocity is below 2 (rising
                // or slow), frame 3 when above 2, and frame 0 at exactly 2.
                this.feetX = 0;
            }
            else
            {
                if (velocity.Y < 2)
                    this.feetX = 1;
                else if (velocity.Y > 2)
                    this.feetX = 3;
                else
                    this.feetX = 0;
            }
        }

        /// <summary>
        /// Facing left mirrors every part horizontally.
        /// </summary>
        SpriteEffects spriteEffects
        {
            get { 
                if (isFacingRight) return SpriteEffects.None;
                return SpriteEffects.FlipHorizontally;
            }
        }
        /// <summary>
        /// SpriteBatch takes radians, so the degree counter is converted on each read.
        /// </summary>
        float drawRotation_Radians
        {
            get { 
                return MathHelper.ToRadians(drawRotation_Degrees);
            }
        }

        /// <summary>
        /// The body is drawn centered on the entity; the other parts are placed relative to it.
        /// </summary>
        Vector2 drawPosition_Body
        {
            get { return Center; }
        }
        /// <summary>
        /// Each part offset is mirrored on X when facing left, then rotated by the body's rotation
        /// so the part stays in place on the spinning body; e.g. (19, -11) becomes (-19, -11)
        /// facing left before rotation.
        /// </summary>
        Vector2 drawPosition_Eyes
        {
            get { 
                Vector2 offset = new Vector2(19, -11);
                if (isFacingRight == false) {
                    offset.X *= -1f;
                }
                offset = Vector2.Transform(offset, Matrix.CreateRotationZ(drawRotation_Radians));
                return drawPosition_Body + offset; 
            }
        }
        Vector2 drawPosition_Mouth
        {
            get { 
                Vector2 offset = new Vector2(18, 7);
                if (isFacingRight == false) {
                    offset.X *= -1f;
                }
                offset = Vector2.Transform(offset, Matrix.CreateRotationZ(drawRotation_Radians));
                return drawPosition_Body + offset; 
            }
        }
        /// <summary>
        /// Same mirror-and-rotate placement as the eyes and mouth, measured from Center, which is
        /// the same point as drawPosition_Body.
        /// </summary>
        Vector2 drawPosition_Feet
        {
            get { 
                Vector2 offset = new Vector2(-3, 19);
                if (isFacingRight == false) {
                    offset.X *= -1f;
                }
                offset = Vector2.Transform(offset, Matrix.CreateRotationZ(drawRotation_Radians));
                return Center + offset; 
            }
        }

        /// <summary>
        /// Draws body, eyes, mouth and feet in that order, each with its origin at the middle of
        /// its source rectangle and the same rotation, so later parts appear on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Nothing is drawn from the hold phase onward, so the figure disappears on landing
            // while the 1000 ms wait runs.
            if (cutscenePhase >= 3)
                return;

            // Body 0-5, 0-9
            spriteBatch.Draw(this.texture_player, drawPosition_Body, new Rectangle(this.bodyX * 128, 0, 128, 128), Color.White, this.drawRotation_Radians, new Vector2(64, 64), 1f, spriteEffects, 0);

            // Eyes
            spriteBatch.Draw(this.texture_player, drawPosition_Eyes, new Rectangle(432, 128, 80, 32), Color.White, this.drawRotation_Radians, new Vector2(40, 16), 1f, spriteEffects, 0);

            // Mouth
            spriteBatch.Draw(this.texture_player, drawPosition_Mouth, new Rectangle(224, 192, 48, 32), Color.White, this.drawRotation_Radians, new Vector2(24, 16), 1f, spriteEffects, 0);

            // Feet
            spriteBatch.Draw(this.texture_player, drawPosition_Feet, new Rectangle(this.feetX * 128, 224, 128, 48), this.feetDrawColor, this.drawRotation_Radians, new Vector2(64, 24), 1f, spriteEffects, 0);
        }
    }
}
