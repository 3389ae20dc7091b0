/*
 * Runs the game's screen flow and its frame loop. Initialize registers sounds, builds the physics
 * simulator and render loop, then shows the splash screen, whose Complete event leads to the start
 * screen. The start screen's buttons open a new game view or the score board. GameOver puts the
 * board over the game, and the board's buttons tear the game down and rebuild the simulator before
 * starting again or going back to the menu. Each update steps the view and the physics, and each
 * draw turns the tire from the keys, skipping game work while no game view exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DRAREBEX.RideWavesGame.Models;
using DRAREBEX.RideWavesGame.Views;
using DRAREBEX.DRAREBEXEngine.InputService;
using DRAREBEX.DRAREBEXEngine.RenderService;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;
using DRAREBEX.RideWavesGame.Common;
using DRAREBEX.FGEngine.InputService;
using DRAREBEX.FGEngine.Models;
using DRAREBEX.RideWavesGame.Sounds;
using DRAREBEX.DRAREBEXEngine.SoundService;


namespace DRAREBEX.RideWavesGame.Controllers
{
	public class GameController
	{
		private Page _pageView;
		
		private SplashScreenView _splashScreenView;
		private StartScreenView _startScreenView;
		private GameModel _gameModel;
		private GameView _gameView;
		private RenderLoop _renderLoop;
		private PhysicsSimulator _physicsSimulator;
		private MousePicker _mousePicker;
		private KeyInputHandler _keyInputHandler;
		private ScoreRankView _scoreRankView;
		private SoundLoader _soundLoader;
		
		public GameController(Page pageView) 
		{
			_pageView = pageView;
		}
		
		/// <summary>
		/// Sounds are registered before any screen is shown, because the start screen plays its
		/// background loop by its registered name.
		/// </summary>
		public void Initialize ()
		{
			this.InitializeSounds();
			this.InitializePhysicsSimulator();
			this.InitializeRenderLoop();
			
			ShowSplashScreenView();
		}

        private void ShowSplashScreenView()
        {
            _splashScreenView = new SplashScreenView();
            _pageView.Navigate(_splashScreenView);
            _splashScreenView.Complete += _splashScreenView_Complete; 
        	_splashScreenView.Start();	
        }
		
        private void ShowStartScreenView()
        {
        	SoundPlayer.Instance.PlayLoop(GameSounds.Name.StartBackgroundSound, GameSounds.Volume.StartBackgroundSound);

            _startScreenView = new StartScreenView();
            _startScreenView.Initialize();
            _startScreenView.PlayButton.Click+= PlayButton_Click;
            _startScreenView.MashoooHighScoresButton.Click += MashoooHighScoresButton_Click;
        	_pageView.Navigate(_startScreenView);
            
        }
        
		/// <summary>
		/// Stops the menu loops and builds a fresh model and view bound to the shared simulator;
		/// the model and key handler assigned here are what the render loop handlers check for
		/// null.
		/// </summary>
		private void ShowGameView(bool showHowToPlay)
        {
            SoundPlayer.Instance.StopAllLoops();
        	
            _gameModel = new GameModel();
            _gameView = new GameView(_gameModel);
            _gameView.GameOver += _gameView_GameOver;

			_gameView.Focus();

            _pageView.Navigate(_gameView);

            _gameView.Initialize(_physicsSimulator);

            InitializeKeyInputHandler(_gameView);
        	
            _gameView.LogView.ClickToStartButton.Click += ClickToStartButton_Click;
            _gameView.Density.Focus();
        }

        /// <summary>
        /// Clearing these makes the null checks in the render loop handlers skip game updates,
        /// drawing and key torque until ShowGameView runs again.
        /// </summary>
        private void HideGameView()
        {
            _gameModel = null;
            _gameView = null;
            _keyInputHandler = null;
        }

        private void ShowScoreRankView(bool submitScore)
        {
			_scoreRankView = new ScoreRankView();
			_scoreRankView.Initialize();
			// Closing the high-score control takes the same path as the Main Menu button.
			_scoreRankView.setOnCloseHandler(MainMenuButton_Click);
			
			// A finished game submits its time; from the menu's high-scores button a new game view
			// is built first, because the board is placed inside that view and positioned from its
			// size, and only the list is fetched.
			if (submitScore) {
				this._scoreRankView.SetScore(this._gameModel.GameScore);
			} else {
				this.ShowGameView(true);
				this._scoreRankView.ShowScore();
			}
			
			_scoreRankView.SetValue(Canvas.ZIndexProperty, 10000);
            _scoreRankView.HorizontalAlignment = HorizontalAlignment.Center;
			_scoreRankView.VerticalAlignment = VerticalAlignment.Center;
            // Centers the board horizontally and lifts it 35 units above vertical center; an 800
            // by 600 view with a 400 by 300 board gives Left 200 and Top 115.
            _scoreRankView.SetValue(Canvas.LeftProperty, _gameView.Width / 2 - _scoreRankView.Width / 2);
			_scoreRankView.SetValue(Canvas.TopProperty, -35 + _gameView.Height / 2 - _scoreRankView.Height / 2);
		
			_scoreRankView.PlayAgainButton.Click += PlayAgainButton_Click;
			_scoreRankView.MainMenuButton.Click += MainMenuButton_Click;
		
			_gameView.LayoutRoot.Children.Add(_scoreRankView);
			
			_gameView.ElapsedTimeTextBlock.Visibility = Visibility.Collapsed;
        }

        private void HideScoreRankView()
        {
			_scoreRankView.PlayAgainButton.Click -= PlayAgainButton_Click;
			_scoreRankView.Visibility = Visibility.Collapsed;
						
			_gameView.LayoutRoot.Children.Remove(_scoreRankView);
						
			_scoreRankView = null;
        }

        private void InitializeRenderLoop()
        {
            _renderLoop = new RenderLoop();
            _renderLoop.StepSize = 10;
            _renderLoop.Update += _renderLoop_Update;
            _renderLoop.Draw += _renderLoop_Draw;
            _renderLoop.Initialize();
        }

        private void InitializeMousePicker()
        {
            _mousePicker = new MousePicker(_physicsSimulator, _gameView.LayoutRoot);
        }
        
		private void InitializeKeyInputHandler(FrameworkElement target)
        {
            _keyInputHandler = new KeyInputHandler();
			_keyInputHandler.Attach(target);
            _keyInputHandler.KeyDown += _keyInputHandler_KeyDown;
        }

		private void InitializePhysicsSimulator ()
		{
		    // Any previous simulator is disposed before a fresh one is built with a downward
		    // gravity of 4.
		    if (_physicsSimulator != null) _physicsSimulator.Dispose();

            _physicsSimulator = new PhysicsSimulator(new Vector2(0, 4f));
            _physicsSimulator.AllowedPenetration = 0.1f;

            // With a ratio of 50, a distance of 100 display units converts to 2 simulation units.
            ConvertUnits.SetDisplayUnitToSimUnitRatio(50f);
		}
		
		private void InitializeSounds ()
		{
            SoundPlayer.Instance.Initialize(_pageView.LayoutRoot);
			_soundLoader = new SoundLoader();
        	_soundLoader.Initialize();
		}

		#region Event Handlers
		
        private void _splashScreenView_Complete(object sender, EventArgs e)
        {
            ShowStartScreenView();

            _splashScreenView = null;
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            ShowGameView(true);

            _startScreenView = null;
        }

		private void MashoooHighScoresButton_Click(object sender, RoutedEventArgs e)
		{
			ShowScoreRankView(false);
		}
		
        private void _gameView_GameOver(object sender, EventArgs e)
        {	
        	ShowScoreRankView(true);
        }
        
        private void ClickToStartButton_Click(object sender, RoutedEventArgs e)
        {
        	// Starting only when the game is neither running nor over keeps repeated clicks from
        	// restarting it.
        	if (!_gameModel.IsGameOver && !_gameModel.IsGameStarted)
				_gameModel.Start();
        }

        private void _keyInputHandler_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// The view's PreUpdate runs before the physics step, which gets the elapsed time in
        /// seconds, and PostUpdate runs after it.
        /// </summary>
        private void _renderLoop_Update(TimeSpan elapsedTime)
        {
        	if (_gameView != null)
            	_gameView.PreUpdate(elapsedTime); 
        	
            _physicsSimulator.Update((float)elapsedTime.TotalSeconds);
        	
			if (_gameView != null)
            	_gameView.PostUpdate();
        }

        private void _renderLoop_Draw(TimeSpan elapsedTime)
        {
			// The key handler and game model are set and cleared together, so this check also
			// guards the model access; Left or A applies torque -1 and Right or D applies +1.
			if (_keyInputHandler != null)
			{
	            if (_keyInputHandler.IsKeyPressed(Key.Left) || _keyInputHandler.IsKeyPressed(Key.A))
	                _gameModel.TireModel.Body.ApplyTorque(-1);
	
	            if (_keyInputHandler.IsKeyPressed(Key.Right) || _keyInputHandler.IsKeyPressed(Key.D))
	                _gameModel.TireModel.Body.ApplyTorque(1);
			}

			if (_gameView != null)
            	_gameView.Draw(elapsedTime);
        }
        
        /// <summary>
        /// The board leaves the old game view before that view is dropped, and the simulator is
        /// rebuilt before the new view is initialized with it.
        /// </summary>
        private void PlayAgainButton_Click(object sender, RoutedEventArgs e)
        {
        	HideScoreRankView();
        	HideGameView();
            InitializePhysicsSimulator();
            ShowGameView(false);
        }

        /// <summary>
        /// Same teardown as Play Again, but it returns to the start screen instead of a new game.
        /// </summary>
        private void MainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            HideScoreRankView();
        	HideGameView();
            InitializePhysicsSimulator();
            ShowStartScreenView();
        }
		#endregion
	}
}
