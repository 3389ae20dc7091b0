/*
 * Drives the game end to end as a player would: each test builds a Game, sends host commands such
 * as wait, click, key and slide, and checks the text that show prints. Some tests also reach into
 * the model, the stored settings or named XAML elements to confirm what the printed screen cannot.
 * The timings asserted follow from the summed waits of each test, as the traces below work out.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using DRAREBEX.DRAREBEXEngine.UtilityService;
using DRAREBEX.RideWavesGame;
using Xunit;

namespace RideWaves.Tests
{
    /// <summary>Each job of the game, as a player reaches it through the host.</summary>
    public class JobTests
    {
        [Fact]
        public void StartUpShowsTheSplashThenTheStartScreenWithItsMusic()
        {
            Game game = new Game();
            Assert.Contains("view SplashScreenView", game.Run("show"));
            // 3.99 s then 0.01 s sums to exactly 4 s, so the start screen must appear at the 4 s
            // mark and not before.
            Assert.DoesNotContain("StartScreenView", game.Run("wait 3.99", "show"));
            string screen = game.Run("wait 0.01", "show");
            Assert.Contains("view StartScreenView", screen);
            Assert.Contains("button PlayButton: Play", screen);
            // The line ending straight after the volume rules out the " muted" suffix that show
            // would append.
            Assert.Contains("sound startBackgroundSound: 0.70\n", screen);
        }

        [Fact]
        public void TheSoundToggleMutesAndUnmutesAllSound()
        {
            Game game = Game.AtStartScreen();
            string muted = game.Run("click SoundToggler", "show");
            Assert.Contains("button SoundToggler: Sound off", muted);
            Assert.Contains("sound startBackgroundSound: 0.70 muted", muted);
            Assert.Contains("sound startBackgroundSound: 0.70\n", game.Run("click SoundToggler", "show"));
        }

        [Fact]
        public void PlayOpensTheGameViewWithTheSlidersAtTheirFirstValues()
        {
            string screen = Game.AtStartScreen().Run("click PlayButton", "show");
            Assert.Contains("view GameView", screen);
            Assert.Contains("button ClickToStartButton: Click to start", screen);
            // Each triple is the slider's name, the name of the text showing its value, and that
            // starting value as show formats it with two decimals.
            foreach (string[] slider in new[] { new[] { "WaveGenerator", "WaveStrengthValue", "10.00" }, new[] { "Density", "FluidDensityValue", "1.50" }, new[] { "LinearDrag", "FluidLinearDragValue", "2.50" }, new[] { "RotationalDrag", "FluidRotationalDragValue", "2.25" } })
            {
                Assert.Contains("slider " + slider[0] + ": " + slider[2], screen);
                Assert.Contains("text " + slider[1] + ": " + slider[2], screen);
            }
            Assert.DoesNotContain("ElapsedTimeTextBlock", screen);
        }

        [Fact]
        public void ClickToStartDropsTheTireOnTheLogWhereItStaysAndTheTimerCounts()
        {
            Game game = Game.InRound();
            // InRound waited 3 s after the click, so the timer reads 00:03.00.
            Assert.Contains("text ElapsedTimeTextBlock: 00:03.00", game.Run("show"));
            game.Run("wait 10");
            double[] tire = game.Position("TireView"), log = game.Position("LogView");
            // With the log at x 200, log[0] + 100 is 300, so tire[0] + 15 must lie in 270 to 330
            // and the tire's x in 255 to 315; the tire's y must sit 25 to 35 above the log's.
            Assert.InRange(tire[0] + 15 - (log[0] + 100), -30, 30);
            Assert.InRange(log[1] - tire[1], 25, 35);
            Assert.False(game.Model.IsGameOver);
        }

        [Fact]
        public void HoldingRightRollsTheTireRightAndALeft()
        {
            Game game = Game.InRound();
            double start = game.Position("TireView")[0];
            game.Run("key Right", "wait 0.5", "release Right");
            double right = game.Position("TireView")[0];
            Assert.True(right > start + 10, "right: " + start + " to " + right);
            // A is held three times as long as Right was, and the tire must end more than 10 units
            // left of where Right took it.
            game.Run("key A", "wait 1.5", "release A");
            Assert.True(game.Position("TireView")[0] < right - 10);
        }

        [Fact]
        public void ASliderChangesItsWaterSettingAndLabel()
        {
            Game game = Game.InRound();
            game.Run("wait 3");
            double logY = game.Position("LogView")[1];
            // A smaller y is higher on the canvas, so the log must rise by more than 2 units
            // within 3 s of the density going from 1.50 to 3.
            Assert.Contains("text FluidDensityValue: 3.00", game.Run("slide Density 3", "wait 3", "show"));
            Assert.Equal(3f, game.Model.WaterModel.FluidDragController.Density);
            Assert.True(game.Position("LogView")[1] < logY - 2, "the log floats higher");
        }

        [Fact]
        public void TheStormRaisesTheWavesAndStartsLightningAndThunder()
        {
            Game game = Game.InRound();
            // Taking the tire's body out of the simulation keeps the round running through the
            // waits of more than 40 s below.
            game.Model.TireModel.Body.Enabled = false;
            Assert.Contains("slider WaveGenerator: 25.00", game.Run("wait 2", "show"));
            Assert.Equal(0.5f, game.Model.WaterModel.WaveController.WaveGeneratorMax);
            string storm = game.Run("wait 40", "show");
            Assert.Contains("sound waves: 0.20", storm);
            Assert.Contains("sound thunderStorm: 0.30", storm);
            Assert.Contains("sound lightningThunder1: 0.30", storm);
            FrameworkElement weather = (FrameworkElement)((FrameworkElement)Game.Field(Game.Field(Application.Current.RootVisual, "_gameController"), "_gameView")).FindName("GameWeatherView");
            bool flashed = false;
            // Polls in 0.05 s steps for up to 60 steps, 3 s in all, until any of LightningL1C1 to
            // LightningL1C5 reaches full opacity.
            for (int i = 0; i < 60 && !flashed; i++)
            {
                game.Run("wait 0.05");
                flashed = Enumerable.Range(1, 5).Any(n => ((UIElement)weather.FindName("LightningL1C" + n)).Opacity == 1);
            }
            Assert.True(flashed, "a bolt flashes");
        }

[Fact]
        public void TheTiresLandingPlaysTheImpactSound()
        {
            Game game = Game.AtStartScreen();
            // Half a second after the click no impact sound plays; by 2 s the tire has landed and
            // tireImpact1 plays at 0.50.
            Assert.DoesNotContain("tireImpact1", game.Run("click PlayButton", "click ClickToStartButton", "wait 0.5", "show"));
            Assert.Contains("sound tireImpact1: 0.50", game.Run("wait 1.5", "show"));
        }

        [Fact]
        public void GameOverShowsTheTimeAndKeepsTheBestTime()
        {
            // A stored best of 0 ms is beaten by any score, since RuleTests shows the longer time
            // is kept, so this round's score must become the best.
            IsolatedStorageSettings.ApplicationSettings["HighScore"] = 0f;
            Game game = Game.InRound();
            game.Run("key Right");
            while (!game.Model.IsGameOver) game.Run("wait 0.1");
            TimeSpan score = game.Model.GameScore;
            // Game over is caught within one 0.1 s step, so the score view must be missing at 1.9
            // s after it and shown by 2.1 s.
            Assert.DoesNotContain("ScoreRankView", game.Run("wait 1.9", "show"));
            string screen = game.Run("wait 0.2", "show");
            Assert.Contains("view ScoreRankView at (150.00, 65.00)", screen);
            Assert.Contains("text ScoreTextBlock: " + TimeUtility.ToStopWatchString(score), screen);
            Assert.Contains("text BestScoreTextBlock: " + TimeUtility.ToStopWatchString(score), screen);
            Assert.Contains("text : 1. ", screen);
            // The best time is stored as float milliseconds, so a 12.34 s round gives 12340f.
            Assert.Equal((float)score.TotalMilliseconds, IsolatedStorageSettings.ApplicationSettings["HighScore"]);
        }

        [Fact]
        public void TheHighScoresListTheSubmittedScoresAndCloseReturnsToTheMenu()
        {
            Game game = Game.AfterRound();
            long ticks = game.Model.GameScore.Ticks;
            string list = game.Run("click MainMenuButton", "click MashoooHighScoresButton", "show");
            Assert.Contains("view ScoreRankView", list);
            // Each list entry shows a rank, a dot and the score as raw ticks, here the round just
            // submitted.
            Assert.Matches(@"text : \d+\. " + ticks + "\n", list);
            string menu = game.Run("click CloseButton", "show");
            Assert.Contains("view StartScreenView", menu);
            Assert.DoesNotContain("ScoreRankView", menu);
        }

        [Fact]
        public void PlayAgainStartsAFreshRoundAndMainMenuReturnsToTheStartScreen()
        {
            Game game = Game.AfterRound();
            string again = game.Run("click PlayAgainButton", "show");
            Assert.DoesNotContain("ScoreRankView", again);
            Assert.Contains("button ClickToStartButton", again);
            Assert.False(game.Model.IsGameOver || game.Model.IsGameStarted);
            game.Run("click ClickToStartButton", "wait 3");
            Assert.Contains("text ElapsedTimeTextBlock: 00:03.00", game.Run("show"));
            game = Game.AfterRound();
            // Right is still held when Main Menu is clicked; the first line of show must be the
            // Page root, with the start screen under it.
            string menu = game.Run("key Right", "click MainMenuButton", "wait 0.1", "show");
            Assert.StartsWith("view Page", menu);
            Assert.Contains("view StartScreenView", menu);
        }

        [Fact]
        public void ClosingTheGameStoresThePlayerName()
        {
            Game game = Game.AtStartScreen();
            IsolatedStorageSettings.ApplicationSettings["PlayerName"] = "Someone";
            game.Host.Exit();
            // Exit writes the settings to IsolatedStorageSettings.txt in the base directory, one
            // tab-separated line of key, type name and value each.
            Assert.Contains("PlayerName\tSystem.String\tSomeone", File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "IsolatedStorageSettings.txt")));
        }

        [Fact]
        public void AnErrorInTheRunningGameIsReportedToThePageAndTheGameGoesOn()
        {
            Game game = new Game();
            // The exception is queued on the dispatcher, so it surfaces during the wait and not
            // here.
            Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("say \"hi\"\\now\r\nthen"); });
            string report = game.Run("wait 0.1");
            // Traced: say "hi"\now CR LF then becomes say 'hi'\\now\nthen, with double quotes
            // turned to single, the backslash doubled and the line break written as backslash n,
            // followed by the stack trace starting with "   at ".
            Assert.StartsWith("page: throw new Error(\"Unhandled Error in Silverlight 2 Application say 'hi'\\\\now\\nthen   at ", report);
            Assert.Contains("view StartScreenView", game.Run("wait 4", "show"));
        }

        [Fact]
        public void PausingHoldsTheRoundAndReleasingGoesOn()
        {
            Game game = Game.InRound();
            game.Model.Paused = true;
            string held = game.Run("show");
            Assert.DoesNotContain("sound waves", held);
            double[] tire = game.Position("TireView");
            game.Run("wait 2");
            // Two seconds of waiting while paused must change nothing that show prints, nor the
            // tire's position.
            Assert.Equal(held, game.Run("show"));
            Assert.Equal(tire, game.Position("TireView"));
            game.Model.Paused = false;
            string going = game.Run("wait 1", "show");
            Assert.Contains("sound waves: 0.10", going);
            // Three seconds before the pause plus 1 s after it gives 00:04.00; the 2 s while
            // paused are not counted.
            Assert.Contains("text ElapsedTimeTextBlock: 00:04.00", going);
        }

        [Fact]
        public void TheItemScrollerMovesItsStripOneItemLeftEachCall()
        {
            Game game = new Game();
            ItemScroller scroller = new ItemScroller();
            // The fourth child of the strip's TransformGroup is the translation that Scroll
            // animates.
            TranslateTransform strip = (TranslateTransform)((TransformGroup)((UIElement)scroller.FindName("ScrollingGrid")).RenderTransform).Children[3];
            scroller.Scroll();
            game.Run("wait 0.3");
            // Each Scroll moves the strip 63.5 left once its 0.3 s wait has run, so two calls
            // reach -127.
            Assert.Equal(-63.5, strip.X);
            scroller.Scroll();
            game.Run("wait 0.3");
            Assert.Equal(-127, strip.X);
        }

        [Fact]
        public void TheHowToPlayPanelCollapsesOnceItHasFadedOut()
        {
            Game game = new Game();
            HowToPlayPanel panel = new HowToPlayPanel();
            ((Storyboard)panel.FindName("FadeOut")).Begin();
            // The fade ends at 0.5 s: at 0.49 s the panel is still visible, and after the last
            // 0.01 s it is collapsed at opacity 0.
            game.Run("wait 0.49");
            Assert.Equal(Visibility.Visible, panel.Visibility);
            game.Run("wait 0.01");
            Assert.Equal(Visibility.Collapsed, panel.Visibility);
            Assert.Equal(0, panel.Opacity);
        }
    }
}
