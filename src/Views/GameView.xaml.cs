/*
 * Builds the game screen around a GameModel and keeps the screen, the sounds and the physics model
 * in step. Initialize must run once, after construction and before any Draw, PreUpdate or
 * PostUpdate call: it sets up the model with the simulator, creates the tire, log and water views
 * from the model's parts, and hooks the model's events. Each frame, PreUpdate and PostUpdate pass
 * through to the model and Draw copies body positions into the sprites. Weather stage changes
 * drive the sounds, the sky and the wave strength, sliders tune the water drag live, and game over
 * stops looping sounds and is raised again as GameOver.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FarseerGames.FarseerPhysics.Mathematics;
using DRAREBEX.FGEngine.Models;
using DRAREBEX.FGEngine.Views;
using FarseerGames.FarseerPhysics;
using DRAREBEX.RideWavesGame.Models;
using DRAREBEX.DRAREBEXEngine.UtilityService;
using DRAREBEX.DRAREBEXEngine.AnimationService;
using DRAREBEX.DRAREBEXEngine.SoundService;
using DRAREBEX.RideWavesGame.Sounds;

namespace DRAREBEX.RideWavesGame.Views
{
    public partial class GameView : UserControl
    {
        /// <summary>
        /// Shared with every child view; its Started, pause, resume, game-over, tick and collision
        /// events are handled below.
        /// </summary>
        private GameModel _gameModel;
        private WaterView _waterView;
        private TireView _tireView;
        private LightningGenerator _lightningGenerator;

        /// <summary>
        /// Set in InitializeLogView; _gameModel_Started reaches its ClickToStartButton, so that
        /// handler depends on Initialize having run.
        /// </summary>
        public LogView LogView { get; set; }

        public GameView(GameModel gameModel)
        {
            InitializeComponent();

            this._gameModel = gameModel;
        }

        /// <summary>
        /// The model is set up with the simulator before the views are built, because each view is
        /// built from one of its parts (TireModel, LogModel, WaterModel).
        /// </summary>
        public void Initialize(PhysicsSimulator physicsSimulator)
        {
            this._gameModel.Started += new EventHandler(_gameModel_Started);
            this._gameModel.GamePaused += new EventHandler(_gameModel_GamePaused);
            this._gameModel.GameResumed += new EventHandler(_gameModel_GameResumed);
            this._gameModel.GameOver += new EventHandler(_gameModel_GameOver);
            this._gameModel.Initialize(physicsSimulator, 350);

            this.InitializeTireView(physicsSimulator);
            this.InitializeLogView(physicsSimulator);
            this.InitializeWaterView(physicsSimulator);
            this.InitializeWeatherView();
            InitializeTireCollisionHandlers();
            // This is subscribed after the water view exists because WeatherModel_StageComplete
            // writes through _waterView.
            this._gameModel.WeatherModel.StageComplete += new WeatherModel.StageCompleteEventHandler(WeatherModel_StageComplete);

            _gameModel.GameTick += new GameModel.GameTickEventHandler(_gameModel_GameTick);
            
            // With the body disabled, the simulator leaves the tire in place until something turns
            // it back on.
            this._gameModel.TireModel.Body.Enabled = false;

            // The border matches this control's Width and Height, converted to simulation units,
            // with a wall thickness of 100 display units, and is centred on the middle of the
            // control. Width and Height must be explicit values here, not left to automatic
            // layout.
            CollisionBorderModel collisionBorderModel = new CollisionBorderModel(ConvertUnits.ToSimUnits((float)Width), ConvertUnits.ToSimUnits((float)Height), ConvertUnits.ToSimUnits(100), ConvertUnits.ToSimUnits((float)Width / 2, (float)Height / 2));
            collisionBorderModel.Initialize(physicsSimulator);

            SoundPlayer.Instance.PlayLoop(GameSounds.Name.Waves, GameSounds.Volume.Waves1);
            // The toggle shows the current mute state. Changed is subscribed only after IsOn is
            // assigned, so that assignment cannot reach SoundToggler_Changed.
            this.SoundToggler.IsOn = !SoundPlayer.Instance.IsMuted;
            this.SoundToggler.Changed += new EventHandler(SoundToggler_Changed);
        }

        /// <summary>
        /// The call order does not decide stacking for the tire and log, because both sprites are
        /// given an explicit z-index of 950.
        /// </summary>
        public void Draw(TimeSpan elapsedTime)
        {
            
            _waterView.Draw();
            this.LogView.Draw();
            _tireView.Draw();
        }

        public void PreUpdate(TimeSpan elapsedTime)
        {
            this._gameModel.PreUpdate(elapsedTime);
        }

        public void PostUpdate()
        {
            this._gameModel.PostUpdate();
        }

        /// <summary>
        /// Sets the slider ranges and starting values. The density and linear drag values are then
        /// pushed into the water's drag controller, with their labels formatted to two decimals.
        /// </summary>
        private void InitializeWaterView(PhysicsSimulator physicsSimulator)
        {
            this._waterView = new WaterView(this._gameModel.WaterModel, this.LayoutRoot);
            this._waterView.Initialize(physicsSimulator);

            WaveGenerator.Maximum = 100;
            WaveGenerator.Minimum = 0;
            WaveGenerator.Value = 10;

            Density.Maximum = 10;
            Density.Minimum = 0;
            Density.Value = 1.5;

            LinearDrag.Maximum = 10;
            LinearDrag.Minimum = 0;
            LinearDrag.Value = 2.5;

            RotationalDrag.Maximum = 3;
            RotationalDrag.Minimum = 0;
            RotationalDrag.Value = 2.25;

            this._waterView.WaterModel.FluidDragController.Density = (float)Density.Value;
            FluidDensityValue.Text = Density.Value.ToString("0.00");

            this._waterView.WaterModel.FluidDragController.LinearDragCoefficient = (float)LinearDrag.Value;
            FluidLinearDragValue.Text = LinearDrag.Value.ToString("0.00");

            // The tire has its own drag controller with fixed coefficients that no slider changes.
            this._waterView.WaterModel.TireFluidDragController.Density = 1;
            this._waterView.WaterModel.TireFluidDragController.LinearDragCoefficient = 2;
            this._waterView.WaterModel.TireFluidDragController.RotationalDragCoefficient = .1f;
        }

        private void InitializeTireView(PhysicsSimulator physicsSimulator)
        {
            this._tireView = new TireView(this._gameModel.TireModel);
            this._tireView.Initialize(physicsSimulator, this.LayoutRoot);
        }

        private void InitializeLogView(PhysicsSimulator physicsSimulator)
        {
            this.LogView = new LogView(this._gameModel.LogModel);
            this.LogView.Initialize(physicsSimulator, this.LayoutRoot);
        }

        private void InitializeWeatherView()
        {

        }

        public void InitializeTireCollisionHandlers()
        {
            _gameModel.HardTireCollision += new EventHandler(_gameModel_HardTireCollision);
            _gameModel.SoftTireCollision += new EventHandler(_gameModel_SoftTireCollision);
        }

        private void SoundToggler_Changed(object sender, EventArgs e)
        {
            SoundPlayer.Instance.Mute(!SoundToggler.IsOn);
        }

        private void _gameModel_SoftTireCollision(object sender, EventArgs e)
        {
            SoundPlayer.Instance.Play(GameSounds.Name.TireImpact, GameSounds.Volume.TireImpactSoft);
        }

        private void _gameModel_HardTireCollision(object sender, EventArgs e)
        {
            SoundPlayer.Instance.Play(GameSounds.Name.TireImpact, GameSounds.Volume.TireImpactHard);
        }

        /// <summary>
        /// The slider is moved to the new stage's strength first. Stages 1 to 8 each move the sky
        /// one step and change the sounds. Stage 5 starts the lightning and thunder loops, and
        /// stage 6 adds a second thunder loop. The wave call maps a strength s to (s, -s, s/4): for
        /// example, 8 gives (8, -8, 2).
        /// </summary>
        private void WeatherModel_StageComplete(object sender, WeatherStageEventArgs e)
        {
            WaveGenerator.Value = e.WeatherStage.WaveStrength;
            switch (((WeatherModel)sender).CurrentStage)
            {
                case 1:
                    SoundPlayer.Instance.PlayLoop(GameSounds.Name.Waves, GameSounds.Volume.Waves1);
                    SoundPlayer.Instance.Play(GameSounds.Name.Birds, GameSounds.Volume.Birds1);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 2:
                    SoundPlayer.Instance.Play(GameSounds.Name.Bell, GameSounds.Volume.Bell1);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves2);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 3:
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves3);
                    SoundPlayer.Instance.Play(GameSounds.Name.Birds, GameSounds.Volume.Birds2);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 4:
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves4);
                    SoundPlayer.Instance.Play(GameSounds.Name.Bell, GameSounds.Volume.Bell2);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 5:
                    this.GameWeatherView.StartRandomLightning();
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves5);
                    SoundPlayer.Instance.PlayLoop(GameSounds.Name.LightningThunder1, GameSounds.Volume.LightningThunder1);
                    SoundPlayer.Instance.PlayLoop(GameSounds.Name.ThunderStorm, GameSounds.Volume.ThunderStorm1);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 6:
                    SoundPlayer.Instance.Play(GameSounds.Name.Bell, GameSounds.Volume.Bell3);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves6);
                    SoundPlayer.Instance.PlayLoop(GameSounds.Name.LightningThunder2, GameSounds.Volume.LightningThunder2);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.ThunderStorm, GameSounds.Volume.ThunderStorm2);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 7:
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves7);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.LightningThunder1, GameSounds.Volume.LightningThunder3);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.ThunderStorm, GameSounds.Volume.ThunderStorm3);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                case 8:
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.Waves, GameSounds.Volume.Waves8);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.LightningThunder2, GameSounds.Volume.LightningThunder4);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.LightningThunder1, GameSounds.Volume.LightningThunder4);
                    SoundPlayer.Instance.SetVolume(GameSounds.Name.ThunderStorm, GameSounds.Volume.ThunderStorm4);
                    SoundPlayer.Instance.Play(GameSounds.Name.Siren, GameSounds.Volume.Siren);
                    this.GameWeatherView.IncrementWeather();
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
                // Stage 10 only sounds the siren and leaves the water as it is.
                case 10:
                    SoundPlayer.Instance.Play(GameSounds.Name.Siren, GameSounds.Volume.Siren);
                    break;
                // Any other stage number, such as 0 or 9, only changes the waves, with no sound or
                // sky change.
                default:
                    this._waterView.WaterModel.SetWaveStrength(e.WeatherStage.WaveStrength, -e.WeatherStage.WaveStrength, e.WeatherStage.WaveStrength / 4);
                    break;
            }
        }

        private void ToStormySky_Completed(object sender, EventArgs e)
        {
            this.GameWeatherView.ToStormySky.Pause();
        }

        /// <summary>
        /// A slider value of 10 gives SetWaveStrength(10, -10, 2.5) and shows "10.00".
        /// </summary>
        private void WaveGenerator_ValueChanged(object sender, RoutedEventArgs e)
        {
            float waveStrength = (float)WaveGenerator.Value;
            this._waterView.WaterModel.SetWaveStrength(waveStrength, -waveStrength, waveStrength / 4);
            WaveStrengthValue.Text = waveStrength.ToString("0.00");
        }
        /// <summary>
        /// This handler and the two below write a slider's value straight into the water's drag
        /// controller as a float and show it rounded to two decimals.
        /// </summary>
        private void Density_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this._waterView.WaterModel.FluidDragController.Density = (float)Density.Value;
            FluidDensityValue.Text = Density.Value.ToString("0.00");
        }
        private void LinearDrag_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this._waterView.WaterModel.FluidDragController.LinearDragCoefficient = (float)LinearDrag.Value;
            FluidLinearDragValue.Text = LinearDrag.Value.ToString("0.00");
        }
        private void RotationalDrag_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this._waterView.WaterModel.FluidDragController.RotationalDragCoefficient = (float)RotationalDrag.Value;
            FluidRotationalDragValue.Text = RotationalDrag.Value.ToString("0.00");
        }

        private void _gameModel_Started(object sender, EventArgs e)
        {
            // The button is hidden with an opacity of 0, not by collapsing it, so it keeps its
            // place in the layout.
            LogView.ClickToStartButton.Opacity = 0;
            ElapsedTimeTextBlock.Visibility = Visibility.Visible;
        }

        private void _gameModel_GamePaused(object sender, EventArgs e)
        {
            SoundPlayer.Instance.PauseAllLoops();
        }

        private void _gameModel_GameResumed(object sender, EventArgs e)
        {
            SoundPlayer.Instance.ResumeAllLoops();
        }

        private void _gameModel_GameOver(object sender, EventArgs e)
        {
            // The loops are stopped before outside listeners hear about game over, so no loop is
            // still running while they react.
            SoundPlayer.Instance.StopAllLoops();
            if (GameOver != null)
            {
                GameOver(this, new EventArgs());
            }
        }

        private void _gameModel_GameTick(object sender, GameTickEventArgs e)
        {
            // Each tick turns the model's elapsed time into stopwatch text.
            ElapsedTimeTextBlock.Text = TimeUtility.ToStopWatchString(e.TimeSpan);
        }

        public event EventHandler GameOver;
    }
}
