using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorroRix
{
    /// <summary>
    /// Singleton pool of MAX_NUMBER_OF_PARTICLES reusable particles. The pool, the active list and
    /// the texture are static, so Update, Draw and ResetParticles can run before GetInstance. They
    /// do nothing then, because the pool is still empty, and spawning needs the instance.
    /// </summary>
    public class MIRIZOParticleEngine
    {
        //CONSTAAAANT
        private const string PARTICLE_TEXTURE_LOCATION = "Sprites/Particles/particles";
        /// <summary>
        /// Hard cap on live particles. Once all 256 are alive, spawn calls are dropped without
        /// error, so a burst that asks for more simply loses the extra particles.
        /// </summary>
        private const int MAX_NUMBER_OF_PARTICLES = 256;

        //static stuff
        private static MIRIZOParticleEngine instance = null;
        /// <summary>
        /// Stays null until the first GetInstance call loads it, so ParticleTexture returns null
        /// before that.
        /// </summary>
        private static Texture2D particleTexture = null;

        //private
        MIRIZOParticleEngine()
        {
            // Runs once, on the first GetInstance. It loads through Game1.Instance.Content, so
            // Game1.Instance and its content manager must exist before that first call.
            customLoadContent();
        }
        /// <summary>
        /// Every particle ever used lives here. Entries are never removed, only reset and handed
        /// out again.
        /// </summary>
        private static List<Particle> particleList = new List<Particle>();
        /// <summary>
        /// Rebuilt at the start of each Update from the alive particles in particleList, and Draw
        /// reads this same list.
        /// </summary>
        private static List<Particle> activeParticles = new List<Particle>();

        //public
        public static MIRIZOParticleEngine GetInstance()
        {
            if (instance == null)
            {
                instance = new MIRIZOParticleEngine();
            }

            return instance;
        }

        //accessors
        public static List<Particle> AllParticles { get { return particleList; } }
        /// <summary>
        /// These hand out the live static lists, not copies, so adding or removing items changes
        /// the pool itself.
        /// </summary>
        public static List<Particle> ActiveParticles { get { return activeParticles; } }
        public static Texture2D ParticleTexture { get { return particleTexture; } }

        /// <summary>
        /// Loads the sprite texture from the content manager.
        /// </summary>
        private void customLoadContent()
        {
            //get the texture
            particleTexture = Game1.Instance.Content.Load<Texture2D>(PARTICLE_TEXTURE_LOCATION);

            //spawn in the lists of inactive paricles
            for (int i = 0; i < MAX_NUMBER_OF_PARTICLES; i++)
            {
                // All particles are allocated here up front, so spawning during play reuses
                // objects instead of allocating new ones.
                particleList.Add(new Particle());
            }

            //make sure all particles are invisible
            ResetParticles();
        }

        //if all particles are to be reset
        public static void ResetParticles()
        {
            // Static, so this can also run with an empty list before the instance exists, and then
            // it does nothing.
            foreach (Particle p in particleList)
            {
                p.Reset();
            }
        }

        //get an inactive particle
        private Particle getInactiveParticle()
        {
            // Linear scan from the front, so the lowest-index dead particle is reused. When the
            // pool is nearly full a spawn costs up to 256 checks.
            foreach (Particle p in particleList)
            {
                if(p.Alive == false)
                {
                    // Clears whatever the particle kept from its last life before SetParameters
                    // overwrites it.
                    p.Reset();
                    return p;
                }
            }

            // Reached only when every particle is alive, and callers treat null as a full pool.
            return null;
        }

        //makes a particle
        public void MakeParticle(Vector2 center, Vector2 velocity, float weight, Rectangle texCoords, Vector2? origin, Color colour, byte alpha, float fadeSpeed, float rotation, float rotationSpeed_inDeg, float scale, float scaleFactor, int fps, int animMaxFrame, bool dieOnAnimEnd)
        {
            Particle p = getInactiveParticle();

            // With the pool full the request is dropped, and no live particle is replaced.
            if (p == null)
            {
                return;
            }

            p.SetParameters(center, velocity, weight, texCoords, origin, colour, alpha, fadeSpeed, rotation, rotationSpeed_inDeg, scale, scaleFactor, fps, animMaxFrame, dieOnAnimEnd);
        }

        //makes a particle that spins and scales up slightly and loses the linear gesture
        public void MakeParticle(Vector2 center, Vector2 velocity, Rectangle texCoords, int fps, int animMaxFrame)
        {
            Particle p = getInactiveParticle();

            if (p == null)
            {
                return;
            }

            // Fixed defaults: no weight, white at alpha 255, no fade, rotation and spin 0, scale 4
            // with factor 1, and the particle dies when its animation ends.
            p.SetParameters(center, velocity, 0f, texCoords, null, Color.White, (byte)255, 0f, 0f, 0f, 4f, 1f, fps, animMaxFrame, true);
        }

        //spawns out a splat of blood from the position given
        public void MakeP_BloodSplat(Vector2 center)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, Vector2.Zero, 0f, new Rectangle(12, 0, 60, 60), null, Color.White, (byte)224, 12f, MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), 0f, 2.5f, 1.025f, 0, 0, false);

            // Declared once and reassigned on every loop pass below.
            float randomScale = 0f;
            Vector2 randomVelocity_Normal = Vector2.Zero;

            //bake four blood drops that spawn 32 units next to the center in that random direction
            for (int i = 0; i < 4; i++)
            {
                // Next excludes its upper bound, so this yields 40..50, giving a scale of 4.0 to
                // 5.0 in 0.1 steps.
                randomScale = (float)Game1.RandomNumber.Next(40, 51) / 10.0f;
                randomVelocity_Normal = MIRIZOUtility.GetRandomVector2();
                // The spawn point is 32 times the random vector from the center, and the velocity
                // is that same vector times 3..6, since Next(3, 7) excludes 7. Each drop therefore
                // flies outward along the line it appears on.
                MakeParticle(center + (randomVelocity_Normal * 32f), //spawn just a little away from the center
                             randomVelocity_Normal * Game1.RandomNumber.Next(3, 7), //go a little fast in the random normal direction
                             1f, //gravity
                             new Rectangle(0, 0, 12, 12), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)224, //full colour, 3/4 alpha
                             5f, //disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             randomScale, //initial scale
                             0.975f, //die down by 2.5% every frame it gets
                             1, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //spawns out a blood chunk burst of particles at the center with random position offsets
        public void MakeP_BloodBits(Vector2 center)
        {
            //bake four blood drops that spawn 32 units next to the center in that random direction
            float randomScale = 0f;
            // Same pattern as the splat drops, but five of them, with a speed multiplier of 3..5
            // from Next(3, 6).
            Vector2 randomVelocity_Normal = Vector2.Zero;

            //bake four blood drops that spawn 32 units next to the center in that random direction
            for (int i = 0; i < 5; i++)
            {
                // 40..50 divided by 10 gives a scale of 4.0 to 5.0.
                randomScale = (float)Game1.RandomNumber.Next(40, 51) / 10.0f;
                randomVelocity_Normal = MIRIZOUtility.GetRandomVector2();
                MakeParticle(center + (randomVelocity_Normal * 32f), //spawn just a little away from the center
                             randomVelocity_Normal * Game1.RandomNumber.Next(3, 6), //go a little fast in the random normal direction
                             1f, //gravity
                             new Rectangle(0, 0, 12, 12), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)224, //full colour, 3/4 alpha
                             5f, //disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             randomScale, //initial scale
                             0.975f, //die down by 2.5% every frame it gets
                             1, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //spawns out a blood chunk burst of particles at the center with random position offsets
        public void MakeP_BloodDrip(Vector2 center)
        {
            //bake four blood drops that spawn 32 units next to the center in that random direction
            float randomScale = 0f;
            // A single drip per call, because the loop body runs once.
            Vector2 randomVelocity_Normal = Vector2.Zero;

            //bake four blood drops that spawn 32 units next to the center in that random direction
            for (int i = 0; i < 1; i++)
            {
                // Next(6, 18) gives 6..17, so the scale is 0.6 to 1.7.
                randomScale = (float)Game1.RandomNumber.Next(6, 18) / 10.0f;
                // Uses the two-argument overload with 160 and 200. The result is used as the
                // velocity unscaled, and the drip spawns at center with no offset, a weight of 0.5
                // and a scale factor of 0.99.
                randomVelocity_Normal = MIRIZOUtility.GetRandomVector2(160, 200);
                MakeParticle(center, //spawn just a little away from the center
                             randomVelocity_Normal, //go a little fast in the random normal direction
                             0.5f, //gravity
                             new Rectangle(0, 0, 12, 12), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)224, //full colour, 3/4 alpha
                             5f, //disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             randomScale, //initial scale
                             0.99f, //die down by 2.5% every frame it gets
                             1, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //explosion
        public void MakeP_Explosion(Vector2 center)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, Vector2.Zero, 0f, new Rectangle(0, 60, 32, 32), null, Color.White, (byte)255, 0f, 0f, 0f, 5f, 1f, 16, 5, true);

            // The core spawned above is animated at 16 fps with animMaxFrame 5, no fade and
            // dieOnAnimEnd true, so the animation sets its lifetime.
            float randomScale = 0f;
            Vector2 randomVelocity_Normal = Vector2.Zero;

            //spawn 5 bits
            for (int i = 0; i < 5; i++)
            {
                // Scale 4.0 to 5.0, as in the blood effects.
                randomScale = (float)Game1.RandomNumber.Next(40, 51) / 10.0f;
                randomVelocity_Normal = MIRIZOUtility.GetRandomVector2();
                // Five bits with a speed multiplier of 1..4 from Next(1, 5) and a light weight of
                // 0.25.
                MakeParticle(center + (randomVelocity_Normal * 32f), //spawn just a little away from the center
                             randomVelocity_Normal * Game1.RandomNumber.Next(1, 5), //go a little fast in the random normal direction
                             0.25f, //gravity
                             new Rectangle(72, 0, 14, 14), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)224, //full colour, 3/4 alpha
                             6f, //disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             randomScale, //initial scale
                             0.975f, //die down by 2.5% every frame it gets
                             0, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //spawns out a fire... bit
        public void MakeP_FireBits(Vector2 center)
        {
            float randomScale = 0f;
            Vector2 randomVelocity_Normal = Vector2.Zero;

            // Runs exactly once, so each call emits one fire bit.
            for (int i = 0; i < 1; i++)
            {
                // Next(10, 25) gives 10..24, so the scale is 1.0 to 2.4.
                randomScale = (float)Game1.RandomNumber.Next(10, 25) / 10.0f;
                randomVelocity_Normal = MIRIZOUtility.GetRandomVector2();
                // An offset of 12 rather than 32 keeps fire bits close to the source, and the
                // speed multiplier is 1..3.
                MakeParticle(center + (randomVelocity_Normal * 12f), //spawn just a little away from the center
                             randomVelocity_Normal * Game1.RandomNumber.Next(1, 4), //go a little fast in the random normal direction
                             0.25f, //gravity
                             new Rectangle(72, 0, 14, 14), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)224, //full colour, 3/4 alpha
                             12f, //don't disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             randomScale, //initial scale
                             0.975f, //shrink a bit
                             0, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //spawns out a feedback button red particle
        public void MakeP_ButtonFeedback(Vector2 center, Vector2 velocity)
        {
            // The spawn point is 40 times SafeNormalize(velocity) from center, while the raw
            // velocity drives the motion. Weight and fade are both 0, so only the 0.925 scale
            // factor acts on it.
            MakeParticle(center + (MIRIZOUtility.SafeNormalize(velocity) * 40f), //spawn just a little away from the center
                         velocity, //go the same direction as the colliding velocity
                         0f, //no gravity
                         new Rectangle(72, 0, 14, 14), //tex coords (use variable?)
                         null, //origin of resize on them is the center
                         Color.White, 255, //full colour, full alpha
                         0f, //don't fade, just disolve
                         0f, //don't worry about rotation - because they're spheres
                         0f, //rotationSpeed is 0, we're not spinning these boys
                         2.5f, //initial scale
                         0.925f, //shrink a bit
                         0, //no fps or max frames needed - no animation
                         0, //kay
                         false); //we don't care about death - we're using fade here
        }

        //spawn embers
        public void MakeP_Embers(Vector2 center)
        {
            float randomScale = 0f;
            Vector2 randomVelocity_Normal = Vector2.Zero;

            // Runs once, giving one ember per call.
            for (int i = 0; i < 1; i++)
            {
                // Next(4, 16) gives 4..15, so the scale is 0.4 to 1.5.
                randomScale = (float)Game1.RandomNumber.Next(4, 16) / 10.0f;
                randomVelocity_Normal = MIRIZOUtility.GetRandomVector2(-45, 45);
                // The weight of -0.25 is opposite in sign to the falling effects, and the random
                // vector comes from the (-45, 45) overload. The fade speed is a random int of
                // 4..11 converted to float.
                MakeParticle(center + (randomVelocity_Normal * 12f), //spawn just a little away from the center
                             randomVelocity_Normal * Game1.RandomNumber.Next(1, 4), //go a little fast in the random normal direction
                             -0.25f, //gravity
                             new Rectangle(72, 0, 14, 14), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)224, //full colour, 3/4 alpha
                             Game1.RandomNumber.Next(4, 12), //don't disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             randomScale, //initial scale
                             0.995f, //shrink a bit
                             0, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //spawn a bubble - bobble
        public void MakeP_Bubble(Vector2 center)
        {
            // Drift is horizontal only, with Next(-2, 3) giving -2..2, and a weight of -0.5. Alpha
            // 128 converts to byte because it is an in-range constant, and the scale is 1.0 to
            // 1.9.
            MakeParticle(center, //spawn just a little away from the center
                         new Vector2(Game1.RandomNumber.Next(-2, 3), 0f), //go a little fast in the random normal direction
                         -0.5f, //gravity
                         new Rectangle(0, 92, 32, 32), //tex coords (use variable?)
                         null, //origin of resize on them is the center
                         Color.White, //full colour, 3/4 alpha
                         128,
                         3f, //disappear fast
                         0f, //don't worry about rotation - because they're spheres
                         0f, //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(10, 20) * 0.1f, //initial scale
                         0.99f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //kay
                         false); //we don't care about death - we're using fade here
        }

        //bubble splash
        public void MakeP_Splash(Vector2 center)
        {
            // Reassigned for each of the six droplets.
            Vector2 randomUpPosition = Vector2.Zero;

            //bake four blood drops that spawn 32 units next to the center in that random direction
            for (int i = 0; i < 6; i++)
            {
                // Two-argument overload with -30 and 31, scaled by 4..11 for the velocity below.
                randomUpPosition = MIRIZOUtility.GetRandomVector2(-30, 31);
                // The horizontal spawn offset is -25..24, since Next(-25, 25) excludes 25. The
                // scale is 0.5 to 0.9 and the weight is 1.
                MakeParticle(center + (new Vector2(Game1.RandomNumber.Next(-25, 25), 0f)), //spawn just a little away from the center
                             randomUpPosition * (Game1.RandomNumber.Next(4, 12)), //go a little fast in the random normal direction
                             1f, //gravity
                             new Rectangle(0, 92, 32, 32), //tex coords (use variable?)
                             null, //origin of resize on them is the center
                             Color.White, (byte)192, //full colour, 3/4 alpha
                             8f, //disappear fast
                             0f, //don't worry about rotation - because they're spheres
                             0f, //rotationSpeed is 0, we're not spinning these boys
                             Game1.RandomNumber.Next(5, 10) * 0.1f, //initial scale
                             0.99f, //die down by 2.5% every frame it gets
                             0, //no fps or max frames needed - no animation
                             0, //kay
                             false); //we don't care about death - we're using fade here
            }
        }

        //spawn kick star
        public void MakeP_Kick(Vector2 center, Vector2 velocity)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, //spawn randomly around circle
                         velocity, //zero
                         0f,
                         new Rectangle(140, 0, 60, 60), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full on colour
                         32f, //fade speed
                         MIRIZOUtility.Vector2ToRadians(velocity), //rotation in degress
                         0f, //don't spin
                         4f, //initial scale
                         1.05f, //grow slightly
                         0, //no fps or max frames needed - no animation
                         0,
                         false); //we don't care about death - we're using fade here
        }

        //spawn shiny lights
        public void MakeP_Shiny(Vector2 center)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center + new Vector2(Game1.RandomNumber.Next(-80, 80), Game1.RandomNumber.Next(-80, 80)), //spawn randomly around circle - range
                         Vector2.Zero, //zero
                         0f,
                         new Rectangle(132, 108, 20, 20), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)192, //3/4 colour
                         0f, //no fade, just die
                         MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), //rotation in degress
                         -0.75f, //spin a little
                         Game1.RandomNumber.Next(32, 64) * 0.1f, //initial scale
                         0.925f, //grow slightly
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //puffy puff walking puff
        public void MakeP_CartoonPoof(Vector2 center)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, //spawn just a little away from the center
                         -MIRIZOUtility.GetRandomVector2() * Game1.RandomNumber.Next(0, 5), //go a little fast in the random normal direction
                         0f, //gravity
                         new Rectangle(252, 56, 40, 40), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full colour, 3/4 alpha
                         0f, //disappear fast
                         MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), //don't worry about rotation - because they're spheres
                         Game1.RandomNumber.Next(-15, 15) * 0.1f, //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(40, 75) * 0.1f, //initial scale
                         0.85f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //puffy puff walking puff
        public void MakeP_LittlePuff(Vector2 center)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, //spawn just a little away from the center
                         MIRIZOUtility.GetRandomVector2() * Game1.RandomNumber.Next(0, 5), //go a little fast in the random normal direction
                         0f, //gravity
                         new Rectangle(252, 56, 40, 40), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full colour, 3/4 alpha
                         0f, //disappear fast
                         MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), //don't worry about rotation - because they're spheres
                         Game1.RandomNumber.Next(-15, 15) * 0.1f, //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(10, 20) * 0.1f, //initial scale
                         0.95f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //poofy sprintsy
        public void MakeP_WalkPuff(Vector2 center, Vector2 velocity)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, //spawn just a little away from the center
                         velocity, //go in the direction of the player
                         0f, //gravity
                         new Rectangle(252, 56, 40, 40), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full colour, 3/4 alpha
                         0f, //disappear fast
                         MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), //don't worry about rotation - because they're spheres
                         Game1.RandomNumber.Next(-15, 15) * 0.1f, //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(12, 16) * 0.1f, //initial scale
                         0.95f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //Kicky kick
        public void MakeP_KickPuff(Vector2 center, Vector2 velocity)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, //spawn just a little away from the center
                         velocity, //go in the direction of the kick
                         0f, //gravity
                         new Rectangle(252, 56, 40, 40), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full colour, 3/4 alpha
                         0f, //disappear fast
                         MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), //don't worry about rotation - because they're spheres
                         Game1.RandomNumber.Next(-15, 15) * 0.1f, //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(16, 20) * 0.1f, //initial scale
                         0.85f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //spawn a bunch of clouds for when the character has cleared the level
        public void MakeP_LevelClearCloud(Vector2 center, Vector2 velocity)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center + (velocity * Game1.RandomNumber.Next(64, 128)), //spawn just a little away from the center
                         velocity * Game1.RandomNumber.Next(4, 24), //go in the direction of the kick
                         0f, //gravity
                         new Rectangle(252, 56, 40, 40), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full colour, 3/4 alpha
                         0f, //disappear fast
                         MIRIZOUtility.Vector2ToRadians(MIRIZOUtility.GetRandomVector2()), //don't worry about rotation - because they're spheres
                         Game1.RandomNumber.Next(-15, 15) * 0.1f, //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(32, 64) * 0.1f, //initial scale
                         0.95f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //falling leaves
        public void MakeP_FallingLeaf(Vector2 center, Vector2 velocity)
        {
            //spawn the big splat that scales down and whirls around slowly
            MakeParticle(center, //spawn just a little away from the center
                         velocity, //go in the direction of the kick
                         0f, //gravity
                         new Rectangle(252, 96, 24, 24), //login tex coords
                         null, //origin of resize on them is the center
                         Color.White, (byte)255, //full colour, 3/4 alpha
                         1f, //disappear fast
                         Game1.RandomNumber.Next(0, 360), //don't worry about rotation - because they're spheres
                         Game1.RandomNumber.Next(-5, 6), //rotationSpeed is 0, we're not spinning these boys
                         Game1.RandomNumber.Next(8, 16) * 0.1f, //initial scale
                         1f, //die down by 2.5% every frame it gets
                         0, //no fps or max frames needed - no animation
                         0, //auto
                         false); //we don't care about death - we're using fade here
        }

        //update ALL the particles
        public static void Update(float elapsedTimeMilliseconds)
        {
            //clear active particles
            activeParticles.Clear();

            //add all active particles to a seperate group
            foreach (Particle p in particleList)
            {
                // Only particles alive at the start of this call are collected, so a particle
                // spawned later in the frame waits for the next Update before it moves or draws.
                if (p.Alive == true)
                {
                    activeParticles.Add(p);
                }
            }

            // Iterates the snapshot, so a particle that dies inside its own Update stays in
            // ActiveParticles until the next call, and Draw still visits it.
            foreach (Particle p in ActiveParticles)
            {
                p.Update(elapsedTimeMilliseconds);
            }
        }

        //draw all the particles
        public static void Draw(SpriteBatch spriteBatch)
        {
            // Draws the snapshot from the last Update, so Update must run first. Before any Update
            // the list is empty and nothing is drawn.
            foreach (Particle p in ActiveParticles)
            {
                p.Draw(spriteBatch);
            }
        }
    }
}
