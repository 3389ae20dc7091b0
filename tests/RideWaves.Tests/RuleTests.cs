using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using DRAREBEX.DRAREBEXEngine.UtilityService;
using DRAREBEX.RideWavesGame.Models;
using DRAREBEX.RideWavesGame.Views;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Mathematics;
using Xunit;

namespace RideWaves.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void WeatherStagesLastTheirDurationsTheLastHoldsAndADisabledModelDoesNotTick()
        {
            Game game = new Game();
            WeatherModel weather = new WeatherModel();
            // With stages lasting 2, 1 and 1 s, the event fires at 2 s carrying strength 20 and at
            // 3 s carrying 30; the last stage then holds through 7 s with no further events.
            weather.Initialize(new List<WeatherStage> { new WeatherStage(2, 10), new WeatherStage(1, 20), new WeatherStage(1, 30) });
            List<float> strengths = new List<float>();
            weather.StageComplete += (sender, e) => strengths.Add(e.WeatherStage.WaveStrength);
            weather.Start();
            game.Run("wait 1");
            Assert.Equal(0, weather.CurrentStage);
            game.Run("wait 1");
            Assert.Equal(new[] { 20f }, strengths);
            game.Run("wait 5");
            Assert.Equal(new[] { 20f, 30f }, strengths);
            Assert.Equal(2, weather.CurrentStage);
            weather.Enabled = false;
            game.Run("wait 3");
            // The 3 s waited after disabling are not counted, so the elapsed total stays at 7.
            Assert.Equal(7, weather.TotalElapsedTime);
        }

        [Fact]
        public void TireImpactsAreNoneSoftOrHardByClosingSpeedAndDisarmedUntilTheTireIsClear()
        {
            new Game();
            GameModel model = new GameModel();
            model.Initialize(new PhysicsSimulator(new Vector2(0, 4)), 350);
            List<string> impacts = new List<string>();
            model.SoftTireCollision += (sender, e) => impacts.Add("soft");
            model.HardTireCollision += (sender, e) => impacts.Add("hard");
            Geom tire = model.TireModel.Geom;
            // PostUpdate re-arms the check before each landing: 0.5 gives no impact, 0.51 and 1.75
            // are soft and 1.76 is hard, which puts the bounds between those pairs.
            foreach (float speed in new[] { 0.5f, 0.51f, 1.75f, 1.76f })
            {
                model.PostUpdate();
                tire.Body.LinearVelocity = new Vector2(0, speed);
                tire.OnCollision(tire, model.LogModel.Geom, new ContactList());
            }
            Assert.Equal(new[] { "soft", "soft", "hard" }, impacts);
            // A second collision with no PostUpdate between is ignored, and so is one after
            // PostUpdate with the tire set 0.5 above the log's centre, so the count stays 3.
            tire.OnCollision(tire, model.LogModel.Geom, new ContactList());
            tire.Body.Position = model.LogModel.Body.Position - new Vector2(0, 0.5f);
            model.PostUpdate();
            tire.OnCollision(tire, model.LogModel.Geom, new ContactList());
            Assert.Equal(3, impacts.Count);
        }

        [Fact]
        public void TheStopWatchFormatIsMinutesSecondsAndHundredths()
        {
            // 65.3 s is 1 minute, 5 seconds and 30 hundredths.
            Assert.Equal("01:05.30", TimeUtility.ToStopWatchString(TimeSpan.FromSeconds(65.3)));
            Assert.Equal("00:00.00", TimeUtility.ToStopWatchString(TimeSpan.Zero));
        }

        [Fact]
        public void TheScoreViewKeepsTheBetterOfTheOldAndTheNewBestTime()
        {
            new Game();
            // 100000 ms is 01:40.00, so a 30 s round leaves it the best, while 200 s replaces it,
            // showing 03:20.00 and storing 200000.
            IsolatedStorageSettings.ApplicationSettings["HighScore"] = 100000f;
            Assert.Equal("01:40.00", BestTimeAfter(TimeSpan.FromSeconds(30)));
            Assert.Equal("03:20.00", BestTimeAfter(TimeSpan.FromSeconds(200)));
            Assert.Equal(200000f, IsolatedStorageSettings.ApplicationSettings["HighScore"]);
        }

        private static string BestTimeAfter(TimeSpan score)
        {
            ScoreRankView view = new ScoreRankView();
            view.Initialize();
            view.SetScore(score);
            return ((TextBlock)view.FindName("BestScoreTextBlock")).Text;
        }
    }
}
