/*
 * Tests for the start-up screens, main menu navigation, credits and the rumble engine, run through
 * the same shared game fixture. Two tests read private fields by reflection, the audio engine's
 * sound cache and the rumble engine's per-controller array, so they can check internal state that
 * has no public accessor.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DorroRix.Tests
{
    /// <summary>
    /// Shares the "Game" fixture and its sequential running with the other game tests.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void SplashGoesToTheMainMenuAfterItsTime()
        {
            game.Run(() =>
            {
                Game1.Instance.ChangeGameState(GameState_Splash.GetInstance());
                // Four updates of Play.Time(600) must leave the splash showing, and one more of
                // Play.Time(100) must pass its time and open the main menu.
                for (int i = 0; i < 4; i++)
                {
                    GameState_Splash.GetInstance().BeginUpdate(Play.Time(600));
                }
                Assert.Same(GameState_Splash.GetInstance(), Game1.Instance.CurrentState);
                GameState_Splash.GetInstance().BeginUpdate(Play.Time(100));
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);
            });
        }

        [Fact]
        public void MenuSelectionStopsAtBothEndsAndSoundsOnlyOnARealMove()
        {
            game.Run(() =>
            {
                GameState_MainMenu menu = GameState_MainMenu.GetInstance();
                Game1.Instance.ChangeGameState(menu);
                // the engine reads a sound's file on its first play, so a missing entry means unplayed
                Dictionary<string, SoundEffect> sounds = (Dictionary<string, SoundEffect>)typeof(MIRIZOAudioEngine)
                    .GetField("sounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MIRIZOAudioEngine.GetInstance());

                menu.ItemSelected = 0;
                // Removing the cached entry makes its later presence proof that the move sound
                // played.
                sounds.Remove("Content/Sounds/menu_move.wav");
                // Up at the top entry keeps the selection at 0 and plays no sound.
                Play.Tap(Keys.Up);
                Assert.Equal(0, menu.ItemSelected);
                Assert.DoesNotContain("Content/Sounds/menu_move.wav", sounds.Keys);

                // S moves the selection down like Down does and plays the move sound.
                Play.Tap(Keys.S);
                Assert.Equal(1, menu.ItemSelected);
                Assert.Contains("Content/Sounds/menu_move.wav", sounds.Keys);

                // Eight Down taps from entry 1 must stop at entry 5, the last one.
                for (int i = 0; i < 8; i++)
                {
                    Play.Tap(Keys.Down);
                }
                Assert.Equal(5, menu.ItemSelected);
            });
        }

        [Fact]
        public void CreditsOpenFromTheMenuAndReturnOnAKey()
        {
            game.Run(() =>
            {
                Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
                // Entry 4 opens the credits, and Escape returns to the menu.
                GameState_MainMenu.GetInstance().ItemSelected = 4;
                Play.Tap(Keys.Enter);
                Assert.Same(GameState_Credits.GetInstance(), Game1.Instance.CurrentState);
                Play.Tap(Keys.Escape);
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);
            });
        }

        [Fact]
        public void PressStartAndCalibrateGoToTheMenuOnTheirFirstUpdate()
        {
            game.Run(() =>
            {
                Game1.Instance.ChangeGameState(GameState_PressStart.GetInstance());
                Play.Frame();
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);

                // The scale is set to 0.8 first, so the calibrate screen's reset to 1 on its first
                // update can be seen.
                Game1.CurrentData.RenderTargetScale = 0.8f;
                Game1.Instance.ChangeGameState(GameState_CalibrateScreen.GetInstance());
                Play.Frame();
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);
                Assert.Equal(1f, Game1.CurrentData.RenderTargetScale);
            });
        }

        [Fact]
        public void RumbleEndsWhenItsTimeRunsOut()
        {
            game.Run(() =>
            {
                MIRIZORumbleEngine rumble = MIRIZORumbleEngine.GetInstance();
                RumbleInfo[] info = (RumbleInfo[])typeof(MIRIZORumbleEngine)
                    .GetField("controllerRumble", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rumble);

                // PlayerIndex.Two is slot 1 of the array. After an update of Play.Time(60) the
                // timer drops from 100 to 40 and the amount is half of (1, 0.5).
                rumble.RumbleController(PlayerIndex.Two, 100f, 0.5f, new Vector2(1f, 0.5f));
                rumble.Update(Play.Time(60));
                Assert.Equal(40f, info[1].RumbleTimer);
                Assert.Equal(new Vector2(0.5f, 0.25f), info[1].RumbleAmount);

                // A second update of Play.Time(60) would take the timer to -20; instead it must
                // end at 0 with the rumble amount zeroed.
                rumble.Update(Play.Time(60));
                Assert.Equal(0f, info[1].RumbleTimer);
                Assert.Equal(Vector2.Zero, info[1].RumbleAmount);
            });
        }
    }
}
