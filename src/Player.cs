/*
 * Controls the player character: it reads keyboard and gamepad input each frame, turns it into
 * velocity, spawns kick entities and particles, plays sounds, and draws a four-layer sprite built
 * from a randomized look. Update applies the input-driven movement first, stores previousVelocity,
 * then calls base.Update, and afterwards runs the animation, water, fall and squish checks on the
 * result. Deaths go through Die, which spawns a corpse and sets justDied. The respawn at the level
 * start, with a fresh random look, happens at the top of the next Update. The collision overrides
 * send hazards to Die and handle bounces, fans, buttons and pushing before handing over to the
 * base handlers.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace DorroRix
{
    public class Player : Entity
    {
        /// <summary>
        /// A single sprite sheet holds every body, eye, mouth and feet frame, and Draw cuts each
        /// part out of it by source rectangle.
        /// </summary>
        private Texture2D texture_player;

        #region animation vars
            /// <summary>
            /// Sprite-sheet column of the body, 0 to 6 as rolled by RandomizeAttributes. It also
            /// picks the feet tint and the sound-name prefix.
            /// </summary>
            private int bodyX = 0;
            /// <summary>
            /// Eye column 0 to 4 and eye row 0 to 1. RandomizeAttributes never leaves both at 0.
            /// </summary>
            private int eyeX = 0;
            private int eyeY = 0;
            /// <summary>
            /// Mouth column, 0 to 7.
            /// </summary>
            private int mouthX = 0;

            /// <summary>
            /// Feet frame 0 to 3, chosen each Update from ground state and speed. drawPosition_Body
            /// also reads it for the body's vertical bob.
            /// </summary>
            private int feetX = 0;
            private Color feetDrawColor = Color.White;

            /// <summary>
            /// Milliseconds left in which a fresh jump press still counts, so a press made just
            /// before landing still jumps.
            /// </summary>
            private int jumpInputTimer = 0;
            /// <summary>
            /// Countdown to the next walk puff. It is only used while on the ground and moving
            /// fast.
            /// </summary>
            private int walkPuffTimer = 0;
            /// <summary>
            /// Counts down each frame. The eyes draw closed while it is at or below 0, and it is
            /// re-rolled once it drops below -100, so a blink lasts about 100 ms.
            /// </summary>
            private int blinkTimer = 1000;
            /// <summary>
            /// Gate for the fall yell. It counts down only while on the ground, so after one yell
            /// another can play only once the player has stood for 250 ms. The starting value of
            /// 250 applies the same wait before the first yell.
            /// </summary>
            private int fallYellTimer = 250;

            private bool isFacingRight = true;

            private int feetAnimTimer = 0;
            /// <summary>
            /// While positive, it forces feetX to the kick frame.
            /// </summary>
            private int kickAnimTimer = 0;
            private int bubbleTimer = 0;
            /// <summary>
            /// Re-rolled to 2 to 5 after each bubble, so the gap between bubbles varies from 200 ms
            /// (1000/5) to 500 ms (1000/2).
            /// </summary>
            private int BUBBLES_PER_SEC = 10;

            /// <summary>
            /// inWater from the last frame. A change in either direction triggers a splash.
            /// </summary>
            private bool previousInWater = false;

            /// <summary>
            /// Tilt applied to every sprite layer while falling fast. It is reset to 0 otherwise.
            /// </summary>
            private float drawRotation_Degrees = 0;
            /// <summary>
            /// Velocity captured just before base.Update. Die reads it to skip the death sound when
            /// the player was already falling past terminal speed.
            /// </summary>
            private Vector2 previousVelocity = Vector2.Zero;

            /// <summary>
            /// Set by Die. The respawn is deferred to the start of the next Update, so several
            /// deaths in one frame add only one to DeathsThisLevel.
            /// </summary>
            private bool justDied = false;
        #endregion
        #region constant vars
            // MOVEMENT
            private const float THUMBSTICK_THRESHHOLD = .4f;
            /// <summary>
            /// Soft cap on horizontal speed. Update scales speed above it by 0.85 each frame
            /// instead of clamping it.
            /// </summary>
            private const int MOVE_SPEED = 7;
            private const float ACCEL_SPEED_GROUND = 1.25f;
            private const float ACCEL_SPEED_AIR = 1.0f;
            /// <summary>
            /// Per-frame multipliers on horizontal speed when there is no input. At 0.8, a ground
            /// speed of 7 falls to 5.6, then 4.48, while 0.975 keeps most momentum in the air.
            /// </summary>
            private const float DEACCEL_FACTOR_GROUND = 0.8f;
            private const float DEACCEL_FACTOR_AIR = 0.975f;
            /// <summary>
            /// Downward speed above which the fall yell and yellow debug color trigger, and above
            /// which landing on floor tile 1 or on top of an entity kills.
            /// </summary>
            private const float TERMINAL_VELOCITY = 23.5f;

            // JUMP
            private const int JUMP_POWER = 15;
            /// <summary>
            /// Jump buffer length in milliseconds, matched against elapsedTimeMilliseconds.
            /// </summary>
            private const int JUMP_INPUT_WINDOW = 80;

            // WALK PUFF
            private const int WALK_PUFF_TIME_MIN = 25;
            /// <summary>
            /// Range for the random delay between walk puffs. Random.Next excludes the upper bound,
            /// so the delay is 25 to 399 ms.
            /// </summary>
            private const int WALK_PUFF_TIME_MAX = 400;

            // BLINK
            private const int BLINK_TIME_MAX = 3200;
            /// <summary>
            /// The next blink is rolled between these values, giving 800 to 3199 ms of open eyes.
            /// </summary>
            private const int BLINK_TIME_MIN = 800;
            private const int BLINK_DURATION = 100;

            // FEET SPRITE
            private const int FEET_FPS = 20;
            /// <summary>
            /// Time in ms the kick feet frame is held. Update also reuses it as the fall-yell
            /// cooldown.
            /// </summary>
            private const int FEET_KICK_TIME = 250;
        #endregion

        #region basics
        /// <summary>
        /// Sets up a 64×64 entity that collides with tiles and entities, placed 8 tiles along both
        /// axes. It then rolls a random look and loads the sprite sheet through the game's content
        /// manager.
        /// </summary>
        public Player()
        {
            collidesWithTiles = true;
            collidesWithEntities = true;

            width = 64;
            height = 64;

            weight = ACCEL_SPEED_GROUND;

            center = new Vector2(8 * Game1.TILE_SIZE);

            RandomizeAttributes();
            debugColor = new Color(64, 64, 255);

            texture_player = Game1.Instance.Content.Load<Texture2D>("Sprites/Player/playerSprites");
        }

        public int BodyX
        {
            get { return bodyX; }
        }

        /// <summary>
        /// Rolls a new look. Random.Next excludes its upper bound, so bodyX is 0 to 6 and mouthX is
        /// 0 to 7. The eye loop retries until eyeX and eyeY are not both 0, and a separate 1-in-25
        /// roll then forces eyeX to 4 whatever eyeY is. The feet tint follows bodyX, with 6 taking
        /// the final else.
        /// </summary>
        private void RandomizeAttributes()
        {
            bodyX = Game1.RandomNumber.Next(0, 6 + 1);
            eyeX = 0;
            eyeY = 0;
            while (eyeX + eyeY == 0)
            {
                eyeX = Game1.RandomNumber.Next(0, 3 + 1);
                eyeY = Game1.RandomNumber.Next(0, 1 + 1);
            }

            if (Game1.RandomNumber.Next(0, 24 + 1) == 0)
            {
                eyeX = 4;
            }

            mouthX = Game1.RandomNumber.Next(0, 7 + 1);
            feetX = 0;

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

        #region sound calls
            /// <summary>
            /// Turns bodyX into the prefix of per-body sound names. Each play method appends a
            /// suffix, so bodyX 3 plays "panda_jump". Values outside 0 to 6 keep the giraffe
            /// default.
            /// </summary>
            private string getAnimalNameFromBodyType()
            {
                string retStr = "giraffe";
                switch (BodyX)
                {
                    case 0:
                        retStr = "giraffe";
                        break;
                    case 1:
                        retStr = "pig";
                        break;
                    case 2:
                        retStr = "cat";
                        break;
                    case 3:
                        retStr = "panda";
                        break;
                    case 4:
                        retStr = "dog";
                        break;
                    case 5:
                        retStr = "beaver";
                        break;
                    case 6:
                        retStr = "dragon";
                        break;
                }

                return retStr;
            }

            public void PlaySound_Jump()
            {
                MIRIZOAudioEngine.GetInstance().PlaySound(getAnimalNameFromBodyType() + "_jump");
            }

            private void playSound_Fall()
            {
                MIRIZOAudioEngine.GetInstance().PlaySound(getAnimalNameFromBodyType() + "_fall");
            }

            public void PlaySound_Cheer()
            {
                MIRIZOAudioEngine.GetInstance().PlaySound(getAnimalNameFromBodyType() + "_cheer");
            }

            private void playSound_Die()
            {
                MIRIZOAudioEngine.GetInstance().PlaySound(getAnimalNameFromBodyType() + "_die");
            }

            private void playSound_Kick()
            {
                MIRIZOAudioEngine.GetInstance().PlaySound(getAnimalNameFromBodyType() + "_kick");
            }
        #endregion sound calls
        #endregion

        public bool IsFacingRight
        {
            get { return isFacingRight; }
        }

        #region Update and Draw
            /// <summary>
            /// Runs once per frame with the elapsed milliseconds. Timers here count milliseconds,
            /// but velocity changes are applied per frame regardless of frame length. Once
            /// TotalDeaths reaches 100 nothing runs, and Draw has the same check.
            /// </summary>
            public override void Update(int elapsedTimeMilliseconds)
            {
                if (GameState_Playing.GetInstance().TotalDeaths >= 100)
                {
                    return;
                }

                // See blinkTimer: after reaching 0, the eyes stay closed until the value passes
                // -100, then a new open period of 800 to 3199 ms is rolled.
                blinkTimer -= elapsedTimeMilliseconds;
                if (blinkTimer < -100)
                {
                    blinkTimer = Game1.RandomNumber.Next(BLINK_TIME_MIN, BLINK_TIME_MAX);
                }

                // Respawn after a death in an earlier frame: a new random look, a move to the
                // level's start point and five poof particles there.
                if (justDied)
                {
                    RandomizeAttributes();

                    center = Game1.CurrentLevel.StartVector;
                    justDied = false;
                    for (int i = 0; i < 5; i++)
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_CartoonPoof(center);
                    }
                }

                // Reset every frame so that leaving water restores full weight. Inside water it is
                // halved to 0.625.
                weight = ACCEL_SPEED_GROUND;
                if (inWater == true)
                {
                    weight *= 0.5f;
                }

                #region horizontal speed
                // Left is checked first, so holding both directions moves left. Facing only turns
                // here on the ground. In the air the player keeps the facing they had on leaving
                // the ground, except in fan zones (see onCollision).
                if (onGround == true)
                {
                    if (
                        Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Left) ||
                        Game1.Gps.DPad.Left == ButtonState.Pressed ||
                        Game1.Gps.ThumbSticks.Left.X < -THUMBSTICK_THRESHHOLD
                        )
                    {
                        velocity.X -= ACCEL_SPEED_GROUND;
                        isFacingRight = false;
                    }
                    else if (
                        Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Right) ||
                        Game1.Gps.DPad.Right == ButtonState.Pressed ||
                        Game1.Gps.ThumbSticks.Left.X > THUMBSTICK_THRESHHOLD
                        )
                    {
                        velocity.X += ACCEL_SPEED_GROUND;
                        isFacingRight = true;
                    }
                    else
                    {
                        velocity.X *= DEACCEL_FACTOR_GROUND;
                    }
                }
                else
                {
                    if (
                        Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Left) ||
                        Game1.Gps.DPad.Left == ButtonState.Pressed ||
                        Game1.Gps.ThumbSticks.Left.X < -THUMBSTICK_THRESHHOLD
                        )
                    {
                        velocity.X -= ACCEL_SPEED_AIR;
                    }
                    else if (
                        Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Right) ||
                        Game1.Gps.DPad.Right == ButtonState.Pressed ||
                        Game1.Gps.ThumbSticks.Left.X > THUMBSTICK_THRESHHOLD
                        )
                    {
                        velocity.X += ACCEL_SPEED_AIR;
                    }
                    else
                    {
                        velocity.X *= DEACCEL_FACTOR_AIR;
                    }
                }

                // Soft cap example on the ground: at speed 7, accelerating gives 8.25, and scaling
                // by 0.85 gives 7.01. The next frame gives 8.26 then 7.02, so held input settles
                // just above 7.
                if (Math.Abs(velocity.X) > MOVE_SPEED)
                {
                    velocity.X *= .85f;
                }
                #endregion

                
                // Fires only on the frame the jump key or A button goes down, by comparing with
                // the previous frame's state, so holding jump doesn't re-arm the buffer.
                if (
                    (
                        (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Jump) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Jump)) ||
                        (Game1.Gps.Buttons.A == ButtonState.Pressed && Game1.Pgps.Buttons.A != ButtonState.Pressed)
                    )
                   )
                {
                    jumpInputTimer = JUMP_INPUT_WINDOW;
                }

                // Variable jump height: releasing jump while still rising faster than 2 scales
                // upward speed by 0.8 each frame. A jump at -15 becomes -12, then -9.6, cutting
                // the arc short.
                if (
                    (
                        Game1.Kbs.IsKeyUp(Game1.CurrentData.WinKeys_Jump) &&
                        Game1.Gps.Buttons.A != ButtonState.Pressed &&
                        onGround == false &&
                        velocity.Y < -2
                    )
                    )
                {
                    velocity.Y *= DEACCEL_FACTOR_GROUND;
                }

                // Because the timer persists across frames, a press up to 80 ms before touching
                // ground still jumps. After a jump it is zeroed, so one press gives one jump.
                if (jumpInputTimer > 0)
                {
                    if (onGround == true)
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(Center.X - 20, MaxY), new Vector2(-3, -1.5f));
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(Center.X + 20, MaxY), new Vector2(2, -2));
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(Center.X, MaxY), new Vector2(1, -3.5f));

                        MIRIZOAudioEngine.GetInstance().PlaySound("jump");
                        PlaySound_Jump();

                        velocity.Y = -JUMP_POWER;
                        jumpInputTimer = 0;
                    }

                    // Counts down whether or not a jump happened, and is clamped so it never stays
                    // negative.
                    jumpInputTimer -= elapsedTimeMilliseconds;
                    if (jumpInputTimer <= 0)
                    {
                        jumpInputTimer = 0;
                    }
                }

                // Escape or Start, on the press frame only, opens the paused mini-state on the
                // current game state.
                if (
                    (Game1.Kbs.IsKeyDown(Keys.Escape) && Game1.Pkbs.IsKeyUp(Keys.Escape)) ||
                    (Game1.Gps.Buttons.Start == ButtonState.Pressed && Game1.Pgps.Buttons.Start != ButtonState.Pressed)
                   )
                {
                    Game1.Instance.CurrentState.SetMiniState(MiniGameState_Paused.GetInstance());
                }

                // Restart key or Back, on the press frame only, resets the level through
                // resetLevel.
                if (
                    (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Restart) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Restart)) ||
                    (Game1.Gps.Buttons.Back == ButtonState.Pressed && Game1.Pgps.Buttons.Back != ButtonState.Pressed)
                   )
                {
                    resetLevel();
                }


                // Kick on the press frame: a Player_Kicker spawns half a body width (32) ahead of
                // the centre with velocity (±3, 0), using the facing direction's sign.
                if (
                    (Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Kick) && Game1.Pkbs.IsKeyUp(Game1.CurrentData.WinKeys_Kick)) ||
                    (Game1.Gps.Buttons.X == ButtonState.Pressed && Game1.Pgps.Buttons.X != ButtonState.Pressed)
                   )
                {
                    int sign = 3;
                    if (isFacingRight == false)
                    {
                        sign = -3;
                    }

                    int xBuff = width / 2;
                    if (!isFacingRight)
                    {
                        xBuff *= -1;
                    }

                    MIRIZOEntityEngine.MakeGenericEntity<Player_Kicker>(Game1.Player.Center + new Vector2(xBuff, 0), new Vector2(sign, 0));

                    // The red kick particle direction is SafeNormalize((±32, 0)) * 2 = (±2, 0),
                    // placed one frame of motion ahead of the centre.
                    Vector2 redPartV = MIRIZOUtility.SafeNormalize(new Vector2(xBuff, 0)) * 2;
                    MIRIZOParticleEngine.GetInstance().MakeP_Kick(center + velocity + new Vector2(xBuff, 0), redPartV);

                    // Holds the kick feet frame for 250 ms. The override is applied after the
                    // normal feet logic further down.
                    kickAnimTimer = FEET_KICK_TIME;

                    if (IsFacingRight == true)
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(MaxX + 8, Center.Y + 16), new Vector2(3, -1) * 1.5f);
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(MaxX + 8, Center.Y + 16), new Vector2(4, -1.25f) * 1.5f);
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(MaxX + 8, Center.Y + 16), new Vector2(2.5f, -1.5f) * 1.5f);
                    }
                    else
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(MinX - 8, Center.Y + 16), new Vector2(-3, -1) * 1.5f);
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(MinX - 8, Center.Y + 16), new Vector2(-4, -1.25f) * 1.5f);
                        MIRIZOParticleEngine.GetInstance().MakeP_KickPuff(new Vector2(MinX - 8, Center.Y + 16), new Vector2(-2.5f, -1.5f) * 1.5f);
                    }

                    MIRIZOAudioEngine.GetInstance().PlaySound("kick");
                    playSound_Kick();
                }

                // Stored before base.Update so that Die, which can be called during or after it,
                // sees the speed from before any collision response.
                previousVelocity = velocity;

                // Everything above sets velocity and timers. Everything below reacts to the state
                // left after the base update.
                base.Update(elapsedTimeMilliseconds);

                // Walk puffs on the ground above speed 5, at the trailing edge of the body: MinX
                // when facing right and MaxX when facing left.
                if (onGround == true)
                {
                    if (Math.Abs(velocity.X) > 5)
                    {
                        walkPuffTimer -= elapsedTimeMilliseconds;
                        if (walkPuffTimer <= 0)
                        {
                            MIRIZOAudioEngine.GetInstance().PlaySound("bubble");

                            walkPuffTimer = Game1.RandomNumber.Next(WALK_PUFF_TIME_MIN, WALK_PUFF_TIME_MAX);
                            if (IsFacingRight == true)
                            {
                                MIRIZOParticleEngine.GetInstance().MakeP_WalkPuff(new Vector2(MinX, MaxY), new Vector2(-.5f, -.25f));
                            }
                            else
                            {
                                MIRIZOParticleEngine.GetInstance().MakeP_WalkPuff(new Vector2(MaxX, MaxY), new Vector2(.5f, -.25f));
                            }
                        }
                    }
                    else
                    {
                        // Zeroed when slow, so the first puff fires on the first fast frame
                        // instead of after a leftover delay.
                        walkPuffTimer = 0;
                    }
                }

                // Above terminal speed, a fall yell plays when fallYellTimer has run out, then
                // waits for 250 ms of standing before it can play again.
                if (velocity.Y > TERMINAL_VELOCITY)
                {
                    debugColor = new Color(255, 255, 64);
                    if (fallYellTimer <= 0)
                    {
                        playSound_Fall();
                        fallYellTimer = FEET_KICK_TIME;
                    }
                }
                else
                {
                    debugColor = new Color(64, 64, 255);
                }

                // Being squished counts as a type 0 death, with blood and no burning.
                if (IsSquished == true)
                {
                    Die(0);
                }

                // Fast falls tip the sprite 2.5 degrees per frame toward the facing side. Beyond
                // 18.5 downward it snaps to ±80. On the ground or at slower falls it returns
                // upright at once.
                if (onGround == false && velocity.Y > 8)
                {
                    if (isFacingRight == true)
                    {
                        drawRotation_Degrees += 2.5f;
                    }
                    else
                    {
                        drawRotation_Degrees -= 2.5f;
                    }

                    if (velocity.Y > TERMINAL_VELOCITY - 5)
                    {
                        if (isFacingRight == true)
                        {
                            drawRotation_Degrees = 80;
                        }
                        else
                        {
                            drawRotation_Degrees = -80;
                        }
                    }
                }
                else
                {
                    drawRotation_Degrees = 0;
                }

                // On the ground above speed 2, the feet cycle frames 0 to 3 every 50 ms (1000/20).
                // Slower movement shows frame 0.
                if (onGround == true)
                {
                    if (Math.Abs(velocity.X) > 2)
                    {
                        feetAnimTimer += elapsedTimeMilliseconds;
                        if (feetAnimTimer >= 1000 / FEET_FPS)
                        {
                            feetX++;
                            if (feetX > 3)
                            {
                                feetX = 0;
                            }

                            feetAnimTimer = 0;
                        }
                    }
                    else
                    {
                        feetX = 0;
                    }
                }
                else
                {
                    // In the air, rising or slow (below 2) shows frame 1 and falling faster than 2
                    // shows frame 3. A speed of exactly 2 shows frame 0.
                    if (velocity.Y < 2)
                    {
                        feetX = 1;
                    }
                    else if (velocity.Y > 2)
                    {
                        feetX = 3;
                    }
                    else
                    {
                        feetX = 0;
                    }
                }
                

                // Comes after the feet logic so the kick frame wins for the whole 250 ms.
                if (kickAnimTimer > 0)
                {
                    kickAnimTimer -= elapsedTimeMilliseconds;
                    if (kickAnimTimer <= 0)
                    {
                        kickAnimTimer = 0;
                    }

                    feetX = 3;
                }

                // A bubble is released once the accumulated time exceeds 1000 / BUBBLES_PER_SEC
                // ms. Integer division applies, so a rate of 3 gives 333.
                if (inWater == true)
                {
                    bubbleTimer += elapsedTimeMilliseconds;
                    if (bubbleTimer > 1000 / BUBBLES_PER_SEC)
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_Bubble(center);
                        bubbleTimer = 0;
                        BUBBLES_PER_SEC = Game1.RandomNumber.Next(2, 5 + 1);
                    }
                }

                // inWater differs from last frame on both entering and leaving, so each crossing
                // splashes.
                if (previousInWater != inWater)
                {
                    MIRIZOParticleEngine.GetInstance().MakeP_Splash(center);

                    MIRIZOAudioEngine.GetInstance().PlaySound("splash");
                }

                previousInWater = inWater;

                // The fall-yell cooldown only runs while standing (see fallYellTimer).
                if (onGround == true)
                {
                    fallYellTimer -= elapsedTimeMilliseconds;
                    if (fallYellTimer <= 0)
                    {
                        fallYellTimer = 0;
                    }
                }
            }
        
            #region drawing functions
            /// <summary>
            /// Mirrors every layer when facing left. The part offsets below are mirrored separately
            /// to match.
            /// </summary>
            private SpriteEffects spriteEffects
            {
                get
                {
                    if (isFacingRight)
                    {
                        return SpriteEffects.None;
                    }
                    else
                    {
                        return SpriteEffects.FlipHorizontally;
                    }
                }
            }


            private float drawRotation_Radians
            {
                get
                {
                    return MathHelper.ToRadians(drawRotation_Degrees);
                }
            }

            /// <summary>
            /// Lowers the body by feetX: frames 0, 1, 2, 3 give 0, 4, 8, 6 pixels, so the body bobs
            /// with the walk cycle.
            /// </summary>
            private Vector2 drawPosition_Body
            {
                get
                {
                    Vector2 retVec = Center;
                    if (feetX == 0)
                    {
                        retVec.Y += 0;
                    }
                    else if (feetX == 1)
                    {
                        retVec.Y += 4;
                    }
                    else if (feetX == 2)
                    {
                        retVec.Y += 8;
                    }
                    else
                    {
                        retVec.Y += 6;
                    }

                    return retVec;
                }
            }

            /// <summary>
            /// The eye offset (19, -11) is mirrored to (-19, -11) when facing left, then rotated by
            /// the tilt so the eyes follow the tipped body, and finally added to the bobbed body
            /// position.
            /// </summary>
            private Vector2 drawPosition_Eyes
            {
                get
                {
                    Vector2 offset = new Vector2(19, -11);

                    if (isFacingRight == false)
                    {
                        offset.X *= -1;
                    }

                    offset = Vector2.Transform(offset, Matrix.CreateRotationZ(drawRotation_Radians));

                    return drawPosition_Body + offset;
                }
            }

            /// <summary>
            /// Same as the eyes, with offset (18, 7), so the mouth stays fixed relative to the
            /// bobbing, tilting body.
            /// </summary>
            private Vector2 drawPosition_Mouth
            {
                get
                {
                    Vector2 offset = new Vector2(18, 7);

                    if (isFacingRight == false)
                    {
                        offset.X *= -1;
                    }

                    offset = Vector2.Transform(offset, Matrix.CreateRotationZ(drawRotation_Radians));

                    return drawPosition_Body + offset;
                }
            }

            /// <summary>
            /// Added to Center, not to drawPosition_Body, so the feet do not bob with the body.
            /// They still mirror and rotate with it.
            /// </summary>
            private Vector2 drawPosition_Feet
            {
                get
                {
                    Vector2 offset = new Vector2(-3, 19);
                    if (isFacingRight == false)
                    {
                        offset.X *= -1;
                    }

                    offset = Vector2.Transform(offset, Matrix.CreateRotationZ(drawRotation_Radians));

                    return Center + offset;
                }
            }
            #endregion

            /// <summary>
            /// Draws body, eyes, mouth and feet in that order, each rotated about the centre of its
            /// own source rectangle with the same tilt and flip.
            /// </summary>
            public override void Draw(SpriteBatch spriteBatch)
            {
                if (GameState_Playing.GetInstance().TotalDeaths >= 100)
                {
                    return;
                }

                // Body frames are 128×128 in row 0, one column per bodyX.
                spriteBatch.Draw(texture_player, drawPosition_Body, new Rectangle(128 * bodyX, 0, 128, 128), Color.White, drawRotation_Radians, new Vector2(64, 64), 1.0f, spriteEffects, 0f);
                // Eyes are 80×32 from x = 192 + 80·eyeX, y = 128 + 32·eyeY. The closed-eye frame
                // at x = 592 is the column after eyeX 4 (192 + 80·5).
                if (blinkTimer > 0)
                {
                    spriteBatch.Draw(texture_player, drawPosition_Eyes, new Rectangle(192 + 80 * eyeX, 128 + 32 * eyeY, 80, 32), Color.White, drawRotation_Radians, new Vector2(40, 16), 1.0f, spriteEffects, 0f);
                }
                else
                {
                    spriteBatch.Draw(texture_player, drawPosition_Eyes, new Rectangle(592, 128, 80, 32), Color.White, drawRotation_Radians, new Vector2(40, 16), 1.0f, spriteEffects, 0f);
                }
                // Mouths are 48×32 in the strip at y = 192, starting at x = 128.
                spriteBatch.Draw(texture_player, drawPosition_Mouth, new Rectangle(128 + 48 * mouthX, 192, 48, 32), Color.White, drawRotation_Radians, new Vector2(24, 16), 1.0f, spriteEffects, 0f);
                // Feet are 128×48 at y = 224 and are the only layer tinted, using the colour
                // chosen for the body.
                spriteBatch.Draw(texture_player, drawPosition_Feet, new Rectangle(128 * feetX, 224, 128, 48), feetDrawColor, drawRotation_Radians, new Vector2(64, 24), 1.0f, spriteEffects, 0f);
            }
            #endregion
        #region dying and level resetting
        /// <summary>
        /// Clears the per-level death count and rebuilds the level's contents.
        /// </summary>
        private void resetLevel()
        {
            GameState_Playing.GetInstance().DeathsThisLevel = 0;
            Game1.CurrentLevel.PopulateLevel();
        }

        /// <summary>
        /// 0: bad death, 1: okay death
        /// </summary>
        public void Die(int deathType)
        {
            // Counts the death only on the first call before respawn, but every call still spawns
            // a corpse. The corpse starts one frame of motion back from the centre and carries on
            // with the current velocity, look, facing and tilt. Velocity is then zeroed, and
            // justDied defers the respawn to the next Update.
            if (justDied == false)
            {
                GameState_Playing.GetInstance().DeathsThisLevel += 1;
            }

            Player_Corpse temp = MIRIZOEntityEngine.MakeGenericEntity<Player_Corpse>(Center - Velocity, Velocity);
            temp.AssignInfo(bodyX, isFacingRight, drawRotation_Degrees);

            velocity = Vector2.Zero;

            justDied = true;

            // deathType 0 leaves a blood splat. Any other value explodes and forces the corpse
            // into its burned state.
            if (deathType == 0)
            {
                MIRIZOParticleEngine.GetInstance().MakeP_BloodSplat(center);
            }
            else
            {
                MIRIZOParticleEngine.GetInstance().MakeP_Explosion(center);
                temp.ForceBurned();
            }

            // No death sound after a fall already past terminal speed, measured before the last
            // base update.
            if (previousVelocity.Y < TERMINAL_VELOCITY)
            {
                playSound_Die();
            }
        }
        #endregion dying and level resetting

        #region collision handling
            /// <summary>
            /// Shared hazard check for every side of a tile: tiles 6, 7 and 8 kill and other
            /// numbers do nothing. Called before each base handler, so a death happens before the
            /// base collision response.
            /// </summary>
            private void genericTileCollision(int tileNumber)
            {
                switch (tileNumber)
                {
                    case 6:
                        {
                            //fireball block
                            Die(1);
                            break;
                        }
                    case 7:
                        {
                            //spike block
                            MIRIZOAudioEngine.GetInstance().PlaySound("slice");
                            MIRIZOAudioEngine.GetInstance().PlaySound("impact");
                            Die(0);
                            break;
                        }
                    case 8:
                        {
                            //hazard block
                            Die(0);
                            break;
                        }
                }
            }

            /// <summary>
            /// Ceiling contact only checks for hazards.
            /// </summary>
            protected override void onTileCollision_Ceiling(Vector2 adjVector, int tileNumber, int tileX, int tileY)
            {
                genericTileCollision(tileNumber);

                base.onTileCollision_Ceiling(adjVector, tileNumber, tileX, tileY);
            }

            protected override void onTileCollision_Floor(Vector2 adjVector, int tileNumber, int tileX, int tileY)
            {
                genericTileCollision(tileNumber);

                // Landing on tile 1 kills above terminal speed and plays a landing sound above a
                // downward speed of 4.
                if (tileNumber == 1)
                {
                    if (velocity.Y > TERMINAL_VELOCITY)
                    {
                        MIRIZOAudioEngine.GetInstance().PlaySound("impact");
                        Die(0);
                    }
                    else if (velocity.Y > 4)
                    {
                        MIRIZOAudioEngine.GetInstance().PlaySound("land");
                    }
                }

                // Bounces only when pushed up out of tile 4 while falling faster than 8, keeping
                // 70% of the speed upward: a fall at 20 becomes -14. This happens before the base
                // floor handler.
                if (tileNumber == 4 && adjVector.Y < 0 && velocity.Y > 8)
                {
                    //autojumper
                    velocity.Y *= -.7f;

                    MIRIZOAudioEngine.GetInstance().PlaySound("boing");
                    for (int i = 0; i < 4; i++)
                    {
                        MIRIZOParticleEngine.GetInstance().MakeP_LittlePuff(center);
                    }
                }

                base.onTileCollision_Floor(adjVector, tileNumber, tileX, tileY);
            }

            /// <summary>
            /// Side contacts only check for hazards.
            /// </summary>
            protected override void onTileCollision_LeftSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
            {
                genericTileCollision(tileNumber);

                base.onTileCollision_LeftSide(adjVector, tileNumber, tileX, tileY);
            }

            protected override void onTileCollision_RightSide(Vector2 adjVector, int tileNumber, int tileX, int tileY)
            {
                genericTileCollision(tileNumber);

                base.onTileCollision_RightSide(adjVector, tileNumber, tileX, tileY);
            }

            /// <summary>
            /// Handles entity contacts by type. Fans, bullets and buttons return early and skip the
            /// base collision response. Pushables, crumbly blocks and everything else reach the
            /// landing checks and the base handler.
            /// </summary>
            protected override void onCollision(Entity other, Vector2 adjVector)
            {
                // Kick and pull helper entities are ignored entirely, so they never push or block
                // the player.
                if (other is Player_Kicker || other is Player_Puller)
                {
                    return;
                }

                var temp = other as PushableEntity;
                if (temp != null)
                {
                    // An electrified corpse kills on any contact.
                    if (temp is Player_Corpse && ((Player_Corpse)temp).State == Player_Corpse.CorpseState.Electrified)
                    {
                        Die(0);
                    }
                    else if (adjVector.X != 0 && this.Velocity.X != 0)
                    {
                        // A horizontal push while moving sideways passes the player's horizontal
                        // speed to the pushable. Execution continues to the landing checks and the
                        // base response.
                        temp.Push(Velocity.X);
                    }
                    
                    
                }

                // A crumbly block activates only when landed on from above while falling.
                var temp1 = other as CrumblyBlock;
                if (temp1 != null && adjVector.Y < 0 && velocity.Y > 0)
                {
                    temp1.Activate();
                }

                // While an active fan is touched, its direction is added to velocity each frame:
                // vertically at 75% when jump is held, 25% otherwise. Inactive fans are still
                // passed through without base collision.
                var fanTemp = other as FanZone;
                if (fanTemp != null)
                {
                    if (fanTemp.IsActive == true)
                    {
                        if (
                            Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Jump) ||
                            Game1.Gps.Buttons.A == ButtonState.Pressed
                           )
                        {
                            velocity += fanTemp.FanDirection * new Vector2(1, .75f);

                            // For upward fans with jump held, vertical speed is clamped to between
                            // -8 and -1, so the player rises steadily and never shoots past 8.
                            if (fanTemp.FanDirection.Y < 0)
                            {
                                if (velocity.Y > -1)
                                {
                                    velocity.Y = -1;
                                }

                                if (velocity.Y < -8)
                                {
                                    velocity.Y = -8;
                                }
                            }
                        }
                        else
                        {
                            velocity += fanTemp.FanDirection * new Vector2(1, .25f);
                        }

                        // Facing can turn inside a fan even while airborne, unlike the airborne
                        // branch in Update.
                        if (
                        Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Left) ||
                        Game1.Gps.DPad.Left == ButtonState.Pressed ||
                        Game1.Gps.ThumbSticks.Left.X < -THUMBSTICK_THRESHHOLD
                        )
                        {
                            isFacingRight = false;
                        }
                        if (
                        Game1.Kbs.IsKeyDown(Game1.CurrentData.WinKeys_Right) ||
                        Game1.Gps.DPad.Right == ButtonState.Pressed ||
                        Game1.Gps.ThumbSticks.Left.X > THUMBSTICK_THRESHHOLD
                        )
                        {
                            isFacingRight = true;
                        }
                    }
                    return;
                }

                // Being hit by an enemy bullet is a type 1 death, and the bullet is removed too.
                var bulletTemp = other as EnemyBullet;
                if (bulletTemp != null)
                {
                    Die(1);
                    bulletTemp.Die();
                    return;
                }

                // Light buttons trigger only while active. Heavy buttons trigger on every contact.
                var buttonTemp = other as Button_Light;
                if (buttonTemp != null)
                {
                    if (buttonTemp.IsActive == true)
                    {
                        buttonTemp.Trigger();
                    }
                    return;
                }
                var buttonTemp2 = other as Button_Heavy;
                if (buttonTemp2 != null)
                {
                    buttonTemp2.Trigger();
                    return;
                }

                // Landing on top of another entity uses the same thresholds as tile floors: a
                // fatal impact above terminal speed and a landing sound above 5.
                if (adjVector.Y < 0 && velocity.Y > TERMINAL_VELOCITY)
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound("impact");
                    Die(0);
                }
                else if (adjVector.Y < 0 && velocity.Y > 5)
                {
                    MIRIZOAudioEngine.GetInstance().PlaySound("land");
                }

                base.onCollision(other, adjVector);

                // Runs after the base response: while standing on a weight platform, vertical
                // speed is set to 4 downward instead of whatever the base handler left.
                if (other is WeightPlatform && adjVector.Y < 0 && velocity.Y >= 0)
                {
                    velocity.Y = 4f;
                }
            }
        #endregion collision handling
    }
}
