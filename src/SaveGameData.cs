/*
 * Holds one player's settings, keyboard bindings, best time and suspended-run progress as mutable
 * fields with defaults. Each numeric property clamps on set, but the field initialisers bypass
 * those setters, so defaults are not checked against the ranges. Times are counted in
 * milliseconds: the shared cap 5 * 60 * 60 * 1000 is 18,000,000, which fits in an int.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DorroRix
{
    //save game data
    //not utility since it is an instantiated thing
    public class SaveGameData
    {
        //max and min things
        //time 5 hours max, kind of silly lol
        private int score_bestTime = 5 * 60 * 60 * 1000;
        
        //attributes
        private bool showTutorials          = true;
        private bool firstTimeCalibrated    = false;
        private int sfxVolume               = 10;
        private int musicVolume             = 7;
        /// <summary>
        /// The default of 1 sits at the top of the 0.75 to 1.00 range enforced by
        /// RenderTargetScale.
        /// </summary>
        private float renderTargetScale     = 1f;
        /// <summary>
        /// The leading zeros on these initialisers are just 0.
        /// </summary>
        private int score_livesLeft         = 00;
        private int suspendedInfo_deaths              = 00;
        private int suspendedInfo_levelNumber         = 00;
        private int suspendedInfo_timer               = 00;

        //win keys
        public Keys WinKeys_Jump = Keys.X;
        /// <summary>
        /// Unlike the numeric settings, the key bindings are public fields with no validation, so
        /// any Keys value, including duplicates, is accepted.
        /// </summary>
        public Keys WinKeys_Kick = Keys.C;
        public Keys WinKeys_Restart = Keys.Back;
        public Keys WinKeys_Left = Keys.Left;
        public Keys WinKeys_Right = Keys.Right;

        #region accessors/mutators

        //accessors
        public bool ShowTutorials    
        { 
            get { return showTutorials; } 
            set { showTutorials = value; }
        }
        public bool FirstTimeCalibrated { 
            get { return firstTimeCalibrated; } 
            set { firstTimeCalibrated = value; } 
        }
        public int SFXVolume        
        { 
            get { return sfxVolume; } 
            // An out-of-range value is pinned rather than rejected: setting 12 stores 10, and
            // setting -3 stores 0.
            set { sfxVolume = MathHelper.Clamp(value, 0, 10); } 
        }
        public int MusicVolume
        {
            get { return musicVolume; }
            set { musicVolume = MathHelper.Clamp(value, 0, 10); }
        }
        public float RenderTargetScale
        {
            get { return renderTargetScale; }
            // For example, assigning 0.5f stores 0.75f.
            set { renderTargetScale = MathHelper.Clamp(value, 0.75f, 1.00f); }
        }
        public int Score_BestTime {
            get { return score_bestTime; } 
            set { score_bestTime = MathHelper.Clamp(value, 0, 5 * 60 * 60 * 1000); } 
        }
        public int Score_LivesLeft
        {
            get { return score_livesLeft; }
            set { score_livesLeft = MathHelper.Clamp(value, 0, 50); }
        }
        public int SuspendedInfo_Deaths {
            get { return suspendedInfo_deaths; }
            set{suspendedInfo_deaths = MathHelper.Clamp(value, 0, 99);}
        }
        public int SuspendedInfo_LevelNumber
        {
            get { return suspendedInfo_levelNumber; }
            // Valid suspended level numbers run from 0 to 48 inclusive.
            set { suspendedInfo_levelNumber = MathHelper.Clamp(value, 0, 48); }
        }
        public int SuspendedInfo_Timer
        {
            get { return suspendedInfo_timer; }
            // This uses the same 18,000,000 ms cap as the best time.
            set { suspendedInfo_timer = MathHelper.Clamp(value, 0, 5 * 60 * 60 * 1000); }
        }

        #endregion

    }
}
