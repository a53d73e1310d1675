/*
 * Base class for the game's screens: each frame, BeginUpdate runs backgroundUpdate and then either
 * hands the frame to an active MiniGameState or reads four gamepads and calls Update. processInput
 * turns each newly crossed stick, trigger or button into one call to a virtual hook such as moveUp
 * or pressedA, which subclasses override. Draw follows the same split: the state's own mainDraw
 * first, then the mini state on top. The two gamepad lists carry input from frame to frame, and
 * SetMiniState swaps them for the outgoing mini state's lists so input tracking continues across
 * the switch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System;
using System.Collections.Generic;

namespace DorroRix
{
    public abstract class GameState
    {
        /// <summary>
        /// A stick axis or trigger counts as pressed only when it crosses this value between two
        /// frames. For example, a stick Y of 0.3 followed by 0.6 fires once, and a following 0.8
        /// does not fire again.
        /// </summary>
        public const float THUMBSTICK_MENU_THRESHHOLD = 0.5f;

        protected Texture2D menuBG;

        /// <summary>
        /// Null means no mini state is running; only SetMiniState changes it.
        /// </summary>
        private MiniGameState currentMiniState;

        // used by Mini-game states
        protected bool miniGameStatesAllowed = false;
        /// <summary>
        /// Null unless a subclass sets it; Reset passes it to PlayMusic.
        /// </summary>
        protected String menuMusic = null;
        /// <summary>
        /// Index i holds the state for PlayerIndex i, so both lists must keep exactly four entries
        /// for processInput's 0 to 3 loop.
        /// </summary>
        private List<GamePadState> gamePadStateList = new List<GamePadState>(4);
        private List<GamePadState> previousGamePadStateList = new List<GamePadState>(4);

        public GameState()
        {
            // Four default entries are added to each list so that processInput can assign by index
            // from the first frame; with empty lists the indexer would throw.
            gamePadStateList.Add(new GamePadState());
            previousGamePadStateList.Add(new GamePadState());
            gamePadStateList.Add(new GamePadState());
            previousGamePadStateList.Add(new GamePadState());
            gamePadStateList.Add(new GamePadState());
            previousGamePadStateList.Add(new GamePadState());
            gamePadStateList.Add(new GamePadState());
            previousGamePadStateList.Add(new GamePadState());
            // This virtual call runs a subclass's loadContent override before that subclass's own
            // constructor body, so overrides must not depend on fields set in the derived
            // constructor.
            loadContent();
        }

        protected virtual void loadContent()
        {
            this.menuBG = Game1.Instance.Content.Load<Texture2D>("Sprites/Menus/treasureMap");
        }

        public MiniGameState CurrentMiniState { get { return this.currentMiniState; } }

        /// <summary>
        /// When mini states are not allowed, any request just clears the current one. Setting the
        /// same instance again is ignored, so it is not Reset twice. A new non-null state is Reset
        /// with this owner before it becomes current.
        /// </summary>
        public void SetMiniState(MiniGameState newMiniState)
        {
            if (!this.miniGameStatesAllowed)
            { // not allowed
                this.currentMiniState = null;
                return;
            }
            if (newMiniState == this.currentMiniState)
            { // trying to set the current GameState to what it already is
              // do nothing
                return;
            }

            if (newMiniState != null)
            { // going to a new MiniGameState then we need to Reset it
                newMiniState.Reset(this);
            }
            if (this.currentMiniState != null)
            { // we are switching to another MiniGameState so copy input controller instances
                // Leaving a mini state adopts its current and previous input lists, so the next
                // processInput compares against what that mini state last saw.
                this.gamePadStateList = this.currentMiniState.GamePadStateList;
                this.previousGamePadStateList = this.currentMiniState.PreviousGamePadStateList;
            }

            this.currentMiniState = newMiniState;
        }

        public virtual void MinimalUpdate(GameTime gameTime) { }

        /// <summary>
        /// backgroundUpdate runs every frame, even while a mini state is active. processInput and
        /// Update run only when no mini state takes the frame.
        /// </summary>
        public void BeginUpdate(GameTime gameTime)
        {
            this.backgroundUpdate(gameTime);
            if (this.miniGameStatesAllowed && this.CurrentMiniState != null)
            { // an active MiniGameState takes over updating
                this.CurrentMiniState.BeginUpdate(gameTime);
                return;
            }
            this.processInput();
            this.Update(gameTime);
        }

        protected virtual void backgroundUpdate(GameTime gameTime) { }

        protected virtual void Update(GameTime gameTime) { }

        public void Draw(SpriteBatch spriteBatch)
        {
            this.mainDraw(spriteBatch);
            // The flag is checked as well as null, so a mini state set earlier is not drawn while
            // the flag is false.
            if (this.miniGameStatesAllowed && this.CurrentMiniState != null)
            {
                this.CurrentMiniState.Draw(spriteBatch);
            }
        }

        protected virtual void mainDraw(SpriteBatch spriteBatch) { }

        /// <summary>
        /// Clears the mini state, then starts this state's menuMusic and stops all rumble. Clearing
        /// a live mini state also adopts its input lists through SetMiniState.
        /// </summary>
        public virtual void Reset()
        {
            this.SetMiniState(null);
            MIRIZOAudioEngine.GetInstance().PlayMusic(this.menuMusic);
            MIRIZORumbleEngine.GetInstance().StopAllRumbles();
        }

        public List<GamePadState> GamePadStateList { get { return this.gamePadStateList; } }
        public List<GamePadState> PreviousGamePadStateList { get { return this.previousGamePadStateList;} }

        /// <summary>
        /// For each player, the last reading moves into the previous list before the new one is
        /// read, so every hook fires only on the frame the input changes. Hooks run in a fixed
        /// order: up, down, left, right, Start, A, Back, B, X, Y, left shoulder, right shoulder.
        /// Player 0's hooks all run before player 1 is read.
        /// </summary>
        private void processInput()
        {
            for (int i = 0; i <= 3; i++)
            {
                this.previousGamePadStateList[i] = this.gamePadStateList[i];
                this.gamePadStateList[i] = GamePad.GetState((PlayerIndex)i);
                // The stick and the D-pad are joined by OR, so doing both in the same frame still
                // gives one call.
                if (this.gamePadStateList[i].ThumbSticks.Left.Y >= GameState.THUMBSTICK_MENU_THRESHHOLD && this.previousGamePadStateList[i].ThumbSticks.Left.Y < GameState.THUMBSTICK_MENU_THRESHHOLD
                    || this.gamePadStateList[i].DPad.Up == ButtonState.Pressed && this.previousGamePadStateList[i].DPad.Up != ButtonState.Pressed)
                {
                    this.moveUp((PlayerIndex)i);
                }
                // Down and left use the negative threshold, so a stick going from -0.4 to -0.6
                // fires one down or left call.
                if (this.gamePadStateList[i].ThumbSticks.Left.Y <= -GameState.THUMBSTICK_MENU_THRESHHOLD && this.previousGamePadStateList[i].ThumbSticks.Left.Y > -GameState.THUMBSTICK_MENU_THRESHHOLD
                    || this.gamePadStateList[i].DPad.Down == ButtonState.Pressed && this.previousGamePadStateList[i].DPad.Down != ButtonState.Pressed)
                {
                    this.moveDown((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].ThumbSticks.Left.X <= -GameState.THUMBSTICK_MENU_THRESHHOLD && this.previousGamePadStateList[i].ThumbSticks.Left.X > -GameState.THUMBSTICK_MENU_THRESHHOLD
                    || this.gamePadStateList[i].DPad.Left == ButtonState.Pressed && this.previousGamePadStateList[i].DPad.Left != ButtonState.Pressed)
                {
                    this.moveLeft((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].ThumbSticks.Left.X >= GameState.THUMBSTICK_MENU_THRESHHOLD && this.previousGamePadStateList[i].ThumbSticks.Left.X < GameState.THUMBSTICK_MENU_THRESHHOLD
                    || this.gamePadStateList[i].DPad.Right == ButtonState.Pressed && this.previousGamePadStateList[i].DPad.Right != ButtonState.Pressed)
                {
                    this.moveRight((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.Start == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.Start != ButtonState.Pressed)
                {
                    this.pressedStart((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.A == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.A != ButtonState.Pressed)
                {
                    this.pressedA((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.Back == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.Back != ButtonState.Pressed)
                {
                    this.pressedBack((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.B == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.B != ButtonState.Pressed)
                {
                    this.pressedB((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.X == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.X != ButtonState.Pressed)
                {
                    this.pressedX((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.Y == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.Y != ButtonState.Pressed)
                {
                    this.pressedY((PlayerIndex)i);
                }
                // A trigger crossing the threshold counts the same as a shoulder button press.
                if (this.gamePadStateList[i].Buttons.LeftShoulder == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.LeftShoulder != ButtonState.Pressed ||
                    this.gamePadStateList[i].Triggers.Left >= GameState.THUMBSTICK_MENU_THRESHHOLD && this.previousGamePadStateList[i].Triggers.Left < GameState.THUMBSTICK_MENU_THRESHHOLD)
                {
                    this.pressedLeftShoulder((PlayerIndex)i);
                }
                if (this.gamePadStateList[i].Buttons.RightShoulder == ButtonState.Pressed && this.previousGamePadStateList[i].Buttons.RightShoulder != ButtonState.Pressed ||
                    this.gamePadStateList[i].Triggers.Right >= GameState.THUMBSTICK_MENU_THRESHHOLD && this.previousGamePadStateList[i].Triggers.Right < GameState.THUMBSTICK_MENU_THRESHHOLD)
                {
                    this.pressedRightShoulder((PlayerIndex)i);
                }
            }
        }

        /// <summary>
        /// These hooks do nothing by default; a subclass overrides only the inputs it reacts to.
        /// </summary>
        protected virtual void moveUp(PlayerIndex playerIndex) { }
        protected virtual void moveDown(PlayerIndex playerIndex) { }
        protected virtual void moveLeft(PlayerIndex playerIndex) { }
        protected virtual void moveRight(PlayerIndex playerIndex) { }
        protected virtual void pressedStart(PlayerIndex playerIndex) { }
        protected virtual void pressedBack(PlayerIndex playerIndex) { }
        protected virtual void pressedA(PlayerIndex playerIndex) { }
        protected virtual void pressedB(PlayerIndex playerIndex) { }
        protected virtual void pressedX(PlayerIndex playerIndex) { }
        protected virtual void pressedY(PlayerIndex playerIndex) { }
        protected virtual void pressedLeftShoulder(PlayerIndex playerIndex) { }
        protected virtual void pressedRightShoulder(PlayerIndex playerIndex) { }
    }
}
