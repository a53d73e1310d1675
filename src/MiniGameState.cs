using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DorroRix
{
    /// <summary>
    /// Base for overlays that lie over a GameState and take its input while it keeps drawing
    /// underneath; turns fresh pad and keyboard presses into menu actions.
    /// </summary>
    public abstract class MiniGameState
    {
        private GameState parent;

        /// <summary>
        /// Four entries, one per PlayerIndex, as in GameState.
        /// </summary>
        private List<GamePadState> gamePadStateList = new List<GamePadState>(4);
        private List<GamePadState> previousGamePadStateList = new List<GamePadState>(4);

        /// <summary>
        /// loadContent runs here, as in GameState.
        /// </summary>
        public MiniGameState()
        {
            for (int i = 0; i < 4; i++)
            {
                gamePadStateList.Add(new GamePadState());
                previousGamePadStateList.Add(new GamePadState());
            }
            loadContent();
        }

        protected virtual void loadContent() { }

        public List<GamePadState> GamePadStateList { get { return this.gamePadStateList; } }
        public List<GamePadState> PreviousGamePadStateList { get { return this.previousGamePadStateList; } }

        /// <summary>
        /// Remembers the screen underneath and takes its pad lists, so a button held through the
        /// switch is not read as a fresh press.
        /// </summary>
        public virtual void Reset(GameState parent)
        {
            this.parent = parent;
            this.gamePadStateList = parent.GamePadStateList;
            this.previousGamePadStateList = parent.PreviousGamePadStateList;
        }

        public void BeginUpdate(GameTime gameTime)
        {
            this.processInput();
            this.Update(gameTime);
        }

        /// <summary>
        /// Removes this overlay from the screen underneath.
        /// </summary>
        protected void close()
        {
            this.parent.SetMiniState(null);
        }

        protected virtual void Update(GameTime gameTime) { }

        public virtual void Draw(SpriteBatch spriteBatch) { }

        /// <summary>
        /// Each action fires only on the frame its input goes from released to pressed: the four
        /// pads as GameState reads them, then the keyboard as the main menu reads it.
        /// </summary>
        private void processInput()
        {
            for (int i = 0; i <= 3; i++)
            {
                this.previousGamePadStateList[i] = this.gamePadStateList[i];
                this.gamePadStateList[i] = GamePad.GetState((PlayerIndex)i);
                GamePadState now = this.gamePadStateList[i];
                GamePadState before = this.previousGamePadStateList[i];

                if (now.ThumbSticks.Left.Y >= GameState.THUMBSTICK_MENU_THRESHHOLD && before.ThumbSticks.Left.Y < GameState.THUMBSTICK_MENU_THRESHHOLD
                    || now.DPad.Up == ButtonState.Pressed && before.DPad.Up != ButtonState.Pressed)
                {
                    this.moveUp();
                }
                if (now.ThumbSticks.Left.Y <= -GameState.THUMBSTICK_MENU_THRESHHOLD && before.ThumbSticks.Left.Y > -GameState.THUMBSTICK_MENU_THRESHHOLD
                    || now.DPad.Down == ButtonState.Pressed && before.DPad.Down != ButtonState.Pressed)
                {
                    this.moveDown();
                }
                if (now.Buttons.A == ButtonState.Pressed && before.Buttons.A != ButtonState.Pressed)
                {
                    this.pressedA();
                }
                if (now.Buttons.Start == ButtonState.Pressed && before.Buttons.Start != ButtonState.Pressed)
                {
                    this.pressedStart();
                }
                if (now.Buttons.B == ButtonState.Pressed && before.Buttons.B != ButtonState.Pressed
                    || now.Buttons.Back == ButtonState.Pressed && before.Buttons.Back != ButtonState.Pressed)
                {
                    this.pressedBorBack();
                }
            }

            if (MIRIZOInput.KeyPressed(Keys.Up) || MIRIZOInput.KeyPressed(Keys.W))
            {
                this.moveUp();
            }
            if (MIRIZOInput.KeyPressed(Keys.Down) || MIRIZOInput.KeyPressed(Keys.S))
            {
                this.moveDown();
            }
            if (MIRIZOInput.KeyPressed(Keys.Enter) || MIRIZOInput.KeyPressed(Keys.Space)
                || MIRIZOInput.KeyPressed(Game1.CurrentData.WinKeys_Jump) || MIRIZOInput.KeyPressed(Game1.CurrentData.WinKeys_Kick))
            {
                this.pressedA();
            }
            if (MIRIZOInput.KeyPressed(Keys.Escape))
            {
                this.pressedBorBack();
            }
        }

        protected virtual void moveUp() { }
        protected virtual void moveDown() { }
        protected virtual void pressedA() { }
        protected virtual void pressedStart() { }
        protected virtual void pressedBorBack() { }
    }
}
