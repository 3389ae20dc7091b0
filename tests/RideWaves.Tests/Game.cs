using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using DRAREBEX.RideWavesGame.Models;
using SilverlightHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RideWaves.Tests
{
    /// <summary>The game started on the Silverlight stand-in and driven through the host's commands.</summary>
    public sealed class Game
    {
        private readonly StringWriter _output = new StringWriter();

        public Game()
        {
            Host = new Host(_output);
        }

        public Host Host { get; private set; }

        public GameModel Model
        {
            // Walks two private fields, _gameController on the root visual and then _gameModel on
            // it, so renaming either field breaks every test that reads the model.
            get { return (GameModel)Field(Field(Application.Current.RootVisual, "_gameController"), "_gameModel"); }
        }

        public static Game AtStartScreen()
        {
            Game game = new Game();
            game.Run("wait 4");
            return game;
        }

        public static Game InRound()
        {
            Game game = AtStartScreen();
            game.Run("click PlayButton", "click ClickToStartButton", "wait 3");
            return game;
        }

        /// <summary>Rolls the tire off the log and waits until the score view is up.</summary>
        public static Game AfterRound()
        {
            Game game = InRound();
            game.Run("key Right");
            while (!game.Model.IsGameOver) game.Run("wait 0.1");
            game.Run("release Right", "wait 2");
            return game;
        }

        public string Run(params string[] commands)
        {
            _output.GetStringBuilder().Clear();
            foreach (string command in commands) Host.Execute(command);
            return _output.ToString();
        }

        /// <summary>Where the show command puts a view.</summary>
        public double[] Position(string view)
        {
            // The show line gives x and y summed from Canvas.Left and Canvas.Top down the tree, so
            // these are page coordinates; the match fails the test if the view is collapsed or
            // absent.
            Match match = Regex.Match(Run("show"), "view " + view + @" at \(([-\d.]+), ([-\d.]+)\)");
            Assert.True(match.Success, view + " is not shown");
            return new[] { double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) };
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
