/*
 * xUnit scenarios that drive the running game through the shared GameFixture, with Play simulating
 * levels, key taps, frames and draws, and then check the singleton game states and
 * Game1.CurrentData. They cover pausing, save-and-quit and resume after a reload, the trial-over
 * mini state, a missing save file, high scores and options. Every test mutates static singletons
 * or the save file, so several wipe in-memory progress before reloading or put CurrentData back to
 * defaults when they finish.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace DorroRix.Tests
{
    /// <summary>
    /// The "Game" collection gives these tests one shared GameFixture, and xUnit does not run tests
    /// in the same collection in parallel, which these tests need because they all touch the same
    /// static state.
    /// </summary>
    [Collection("Game")]
    public class PauseAndScreenTests
    {
        private readonly GameFixture game;

        public PauseAndScreenTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Fetches the singleton on each use, so every test sees the same playing state and
        /// anything an earlier test left in it.
        /// </summary>
        private static GameState_Playing playing
        {
            get { return GameState_Playing.GetInstance(); }
        }

        /// <summary>
        /// Reads the save file again, as the engine does when the program starts.
        /// </summary>
        private static void restart()
        {
            // Clearing the loaded data first means the asserts after a restart can only pass if
            // the constructor filled CurrentData again from the file.
            Game1.CurrentData = null;
            // The true argument lets Activator call a non-public parameterless constructor.
            Activator.CreateInstance(typeof(MIRIZOSaveGameEngine), true);
        }

        [Fact]
        public void EscapePausesTheLevelAndTheFirstEntryResumes()
        {
            game.Run(() =>
            {
                Play.Level(1);
                Play.Tap(Keys.Escape);
                MiniGameState_Paused pause = MiniGameState_Paused.GetInstance();
                Assert.Same(pause, playing.CurrentMiniState);

                // The timer and player position are captured while paused, so 20 frames with Right
                // held must change neither of them.
                int timer = playing.Timer;
                Microsoft.Xna.Framework.Vector2 position = Game1.Player.Center;
                Play.Frames(20, Keys.Right);
                Assert.Equal(timer, playing.Timer);
                Assert.Equal(position, Game1.Player.Center);
                // Drawing checks that the pause screen renders without throwing.
                Play.Draw();

                Play.Tap(Keys.Down);
                Assert.Equal(1, pause.ItemSelected);
                Play.Tap(Keys.Up);
                Assert.Equal(0, pause.ItemSelected);
                Play.Tap(Keys.Enter);
                Assert.Null(playing.CurrentMiniState);

                // Escape toggles: the first tap pauses and the second resumes, leaving no mini
                // state.
                Play.Tap(Keys.Escape);
                Play.Tap(Keys.Escape);
                Assert.Null(playing.CurrentMiniState);
                // One unpaused frame must move the timer past the value captured while paused.
                Play.Frame();
                Assert.True(playing.Timer > timer);
            });
        }

        [Fact]
        public void SaveAndQuitThenResumeGameAfterARestartContinuesTheLevel()
        {
            game.Run(() =>
            {
                Play.Level(2);
                Play.Tap(Keys.Escape);
                // Deaths and timer are set while paused, so save-and-quit has known values to
                // write.
                playing.SavedDeaths = 12;
                playing.Timer = 45000;
                // Entry 1 of the pause menu is save-and-quit and leads to the main menu.
                Play.Tap(Keys.Down);
                Play.Tap(Keys.Enter);
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);

                // Wiping the in-memory level, deaths and timer means only the reloaded save file
                // can restore them.
                Game1.CurrentLevel = null;
                playing.ResetDeaths();
                playing.ResetTimer();
                restart();
                Assert.Equal(2, Game1.CurrentData.SuspendedInfo_LevelNumber);

                // Main menu entry 0 resumes the suspended game at level 2 with the saved deaths
                // and timer.
                GameState_MainMenu.GetInstance().ItemSelected = 0;
                Play.Frame(Keys.Enter);
                Assert.Same(playing, Game1.Instance.CurrentState);
                Assert.Null(playing.CurrentMiniState);
                Assert.Equal(2, Game1.Instance.GetCurrentLevelNumber());
                Assert.Equal(12, playing.SavedDeaths);
                Assert.Equal(45000, playing.Timer);
            });
        }

        [Fact]
        public void ResumeWithNoSavedGameStartsANewOne()
        {
            game.Run(() =>
            {
                Game1.CurrentData.SuspendedInfo_LevelNumber = 0;
                playing.SavedDeaths = 5;
                // With suspended level 0 the test expects a fresh game at level 1, with deaths and
                // timer at zero despite the 9 and 9000 passed in.
                Game1.ResumeGame(0, 9, 9000);
                Assert.Equal(1, Game1.Instance.GetCurrentLevelNumber());
                Assert.Equal(0, playing.SavedDeaths);
                Assert.Equal(0, playing.Timer);
            });
        }

        [Fact]
        public void TheTrialOverScreenClosesItselfOnItsFirstUpdate()
        {
            game.Run(() =>
            {
                Play.Level(1);
                // The trial-over mini state is installed directly, and a single frame must clear
                // it.
                playing.SetMiniState(MiniGameState_TrialOver.GetInstance());
                Assert.Same(MiniGameState_TrialOver.GetInstance(), playing.CurrentMiniState);
                Play.Frame();
                Assert.Null(playing.CurrentMiniState);
            });
        }

        [Fact]
        public void AMissingSaveFileGivesTheDefaultsAndSavingOutsidePlayLeavesTheSuspendedGame()
        {
            game.Run(() =>
            {
                File.Delete(Play.SavePath);
                restart();
                // With no file, the loaded data has the same music volume as a new SaveGameData
                // and no suspended level.
                Assert.Equal(new SaveGameData().MusicVolume, Game1.CurrentData.MusicVolume);
                Assert.Equal(0, Game1.CurrentData.SuspendedInfo_LevelNumber);

                Game1.CurrentData.SuspendedInfo_LevelNumber = 2;
                Game1.CurrentData.SuspendedInfo_Deaths = 4;
                // Saving happens from the credits state, outside play, and the suspended level 2
                // and deaths 4 must still be in the file after a reload.
                Game1.Instance.ChangeGameState(GameState_Credits.GetInstance());
                MIRIZOSaveGameEngine.GetInstance().Save();
                restart();
                Assert.Equal(2, Game1.CurrentData.SuspendedInfo_LevelNumber);
                Assert.Equal(4, Game1.CurrentData.SuspendedInfo_Deaths);
            });
        }

        [Fact]
        public void HighScoresShowTheSavedRecordsAndReturnToTheMenu()
        {
            game.Run(() =>
            {
                Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
                // Main menu entry 2 opens high scores, here chosen with Space, and X returns to
                // the menu.
                GameState_MainMenu.GetInstance().ItemSelected = 2;
                Play.Tap(Keys.Space);
                Assert.Same(GameState_HiScores.GetInstance(), Game1.Instance.CurrentState);
                Play.Draw();
                Play.Tap(Keys.X);
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);
            });
        }

        [Fact]
        public void OptionsChangeEachSettingWithinItsLimitsAndKeepItAfterARestart()
        {
            game.Run(() =>
            {
                // Starting from fresh defaults makes the expected volumes predictable.
                Game1.CurrentData = new SaveGameData();
                Game1.Instance.ChangeGameState(GameState_MainMenu.GetInstance());
                GameState_MainMenu.GetInstance().ItemSelected = 3;
                Play.Tap(Keys.Enter);
                GameState_Options options = GameState_Options.GetInstance();
                Assert.Same(options, Game1.Instance.CurrentState);
                options.ItemSelected = 0;

                // Right raises the SFX volume to 10, and twelve Left taps must stop it at 0 rather
                // than going negative.
                Play.Tap(Keys.Right);
                Assert.Equal(10, Game1.CurrentData.SFXVolume);
                for (int i = 0; i < 12; i++)
                {
                    Play.Tap(Keys.Left);
                }
                Assert.Equal(0, Game1.CurrentData.SFXVolume);

                Play.Tap(Keys.Down);
                Play.Tap(Keys.Left);
                Assert.Equal(6, Game1.CurrentData.MusicVolume);

                Play.Tap(Keys.Down);
                // Enter on the third entry toggles tutorials off.
                Play.Tap(Keys.Enter);
                Assert.False(Game1.CurrentData.ShowTutorials);
                Play.Draw();

                Play.Tap(Keys.Down);
                Play.Tap(Keys.Down);
                // Entry 3 is the way back, and Enter there returns to the main menu.
                Assert.Equal(3, options.ItemSelected);
                Play.Tap(Keys.Enter);
                Assert.Same(GameState_MainMenu.GetInstance(), Game1.Instance.CurrentState);

                // The reload shows the changed settings were written to the save file.
                restart();
                Assert.Equal(0, Game1.CurrentData.SFXVolume);
                Assert.Equal(6, Game1.CurrentData.MusicVolume);
                Assert.False(Game1.CurrentData.ShowTutorials);
                // Defaults are restored in memory so later tests don't inherit these settings.
                Game1.CurrentData = new SaveGameData();
            });
        }
    }
}
