/*
 * Keeps a tire body above a log body in simulated water and scores how long that lasts. Initialize
 * builds the tire, log, water and weather models in one physics simulator, and it must run before
 * Start, PreUpdate or PostUpdate, which use those models and the timer it creates. Each frame,
 * PreUpdate checks for game over, updates the water and pulls the log toward Center, and
 * PostUpdate re-arms tire impact detection. A 100 ms DispatcherTimer counts game time and reports
 * it through GameTick; the timer stops while paused and when the tire drops below the log. Game
 * over freezes the score, then after a two-second delay raises GameOver and pauses the physics.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Dynamics;
using DRAREBEX.FGEngine.CollisionService;
using DRAREBEX.FGEngine.Models;
using DRAREBEX.RideWavesGame.Common;

namespace DRAREBEX.RideWavesGame.Models {
   public class GameModel {
      public TireModel TireModel { get; private set; }
      public WaterModel WaterModel { get; private set; }
      public LogModel LogModel { get; private set; }
      public WeatherModel WeatherModel { get; private set; }
      /// <summary>
      /// X position in sim units that the log is pulled toward. Initialize converts the pixel value
      /// it receives, so a value set directly must already be in sim units.
      /// </summary>
      public float Center { get; set; }
      /// <summary>
      /// Set only at game over from the count of 100 ms ticks, so it is a multiple of 100 ms and
      /// leaves out paused time.
      /// </summary>
      public TimeSpan GameScore { get; private set; }
      public bool IsGameOver { get; private set; }
      public bool IsGameStarted { get; private set; }

      /// <summary>
      /// Pause(value) sets _paused again, but once the game is over it returns early on a resume.
      /// The events are raised in either case.
      /// </summary>
      public bool Paused {
         get { return _paused; }
         set {
            _paused = value;
            Pause(value);
            if (value) {
               if (GamePaused != null) {
                  GamePaused(this, new EventArgs());
               }
            } else {
               if (GameResumed != null) {
                  GameResumed(this, new EventArgs());
               }
            }
         }
      }
      /// <summary>
      /// Spring factor for CenterBox: the force on the log is -0.1 times its X offset from Center.
      /// </summary>
      float _centerBoxForceFactor = .1f;
      int _gameOverDelay = 2;
      /// <summary>
      /// Distance in sim units the tire must move away from the log's center line before another
      /// impact can raise an event.
      /// </summary>
      float _collisionArmedThreshold = .52f;
      /// <summary>
      /// Thresholds on the Y velocity difference in TireCollided: above 1.75 counts as hard, above
      /// 0.5 as soft, and anything lower raises no event.
      /// </summary>
      float _tireCollisionSpeedSmall = .5f;
      float _tireCollisionSpeedLarge = 1.75f;

      /// <summary>
      /// Guards CheckGameOver so the end-of-game steps and the overlay timer run once per game
      /// over.
      /// </summary>
      bool _gameOverInProgress = false;
      bool _gameOver;
      DispatcherTimer _gameOverlayTimer;

      #region Timer
      TimeSpan _elapsedGameTime = new TimeSpan();
      DispatcherTimer _gameTimer;
      #endregion
      bool _paused;
      /// <summary>
      /// PostUpdate arms it once the tire is far enough from the log, and every tire collision
      /// disarms it, so one contact yields at most one impact event. It starts false, so the first
      /// landing raises nothing.
      /// </summary>
      bool _collisionArmed = false;

      #region Events
      public event EventHandler Started;
      public event EventHandler GamePaused;
      public event EventHandler GameResumed;
      public event EventHandler GameOver;
      public delegate void GameTickEventHandler(object sender, GameTickEventArgs e);
      public event GameTickEventHandler GameTick;
      public event EventHandler HardTireCollision;
      public event EventHandler SoftTireCollision;
      #endregion

      public void Initialize(PhysicsSimulator physicsSimulator, float center) {
         IsGameStarted = false;
         // The tire and log must be built before the water and collision setup, which attach their
         // geoms. The numbers are pixel positions and sizes, converted to sim units inside.
         InitializeTireModel(physicsSimulator, 352, 250, 15, 1.8f);
         InitializeLogModel(physicsSimulator, 350, 400, 200, 20, .3f);
         InitializeWaterModel(physicsSimulator);
         InitializeWeatherModel();
         InitializeCollisionHandling();
         Center = ConvertUnits.ToSimUnits(center);

         _gameTimer = new DispatcherTimer();
         // The tick handler adds a fixed 100 ms per tick, so game time follows this interval
         // rather than wall-clock time, and the two values must change together.
         _gameTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
         _gameTimer.Tick += new EventHandler(_gameTimer_Tick);

         _elapsedGameTime = new TimeSpan(0, 0, 0, 0, 0);
      }

      public void Start() {
         if (Started != null) {
            // Started is raised before IsGameOver and IsGameStarted are updated, so handlers still
            // see the previous values.
            Started(this, new EventArgs());
         }
         IsGameOver = false;
         // Only the tire body is enabled here, and the game timer starts counting at once.
         TireModel.Body.Enabled = true;
         WeatherModel.Start();
         _gameTimer.Start();
         IsGameStarted = true;
      }

      public void PreUpdate(TimeSpan elapsedTime) {
         // While paused, no game-over check, water update or centering force runs.
         if (_paused) {
            return;
         }

         CheckGameOver();
         WaterModel.Update(elapsedTime);
         CenterBox();
      }

      public void PostUpdate() {
         
         if (!_collisionArmed) {
            // Distance from the tire center to the log's local segment from (-10,0) to (10,0),
            // taken in world space. For example, a distance of 0.6 exceeds 0.52 and re-arms
            // detection.
            float dist = Calculator.DistanceBetweenPointAndLineSegment(TireModel.Body.Position, LogModel.Body.GetWorldPosition(new Vector2(-10, 0)), LogModel.Body.GetWorldPosition(new Vector2(10, 0)));
            if (dist > _collisionArmedThreshold) {
               _collisionArmed = true;
            }
         }
      }

      private void CenterBox() {
         // Proportional pull: with the log 2 units right of Center, diff is 2 and the force is
         // (-0.2, 0).
         float diff = LogModel.Body.Position.X - Center;
         LogModel.Body.ApplyForce(new Vector2(-diff * _centerBoxForceFactor, 0));
      }

      private void InitializeWaterModel(PhysicsSimulator physicsSimulator) {
         WaterModel = new WaterModel();
         WaterModel.Initialize(physicsSimulator);
         // The tire uses its own drag controller and the log uses the general one; Pause toggles
         // each of them.
         WaterModel.TireFluidDragController.AddGeom(TireModel.Geom);
         WaterModel.FluidDragController.AddGeom(LogModel.Geom);
      }

      private void InitializeTireModel(PhysicsSimulator physicsSimulator, float x, float y, float radius, float density) {
         CircleModelDef tireModelDef = new CircleModelDef();
         tireModelDef.Radius = ConvertUnits.ToSimUnits(radius);
         tireModelDef.Position = ConvertUnits.ToSimUnits(x, y);
         // Mass is density times circle area in sim units, so it grows with the square of the
         // radius.
         tireModelDef.Mass = density * (float)Math.PI * tireModelDef.Radius * tireModelDef.Radius;
         TireModel = new TireModel(tireModelDef);
         TireModel.Initialize(physicsSimulator);
         TireModel.Geom.Tag = new CollisionTag(CollisionData.TagId.Tire, CollisionData.TagCategory.Tire);
      }

      private void InitializeLogModel(PhysicsSimulator physicsSimulator, float x, float y, float width, float height, float density) {
         BoxModelDef def = new BoxModelDef();
         def.Width = ConvertUnits.ToSimUnits(width);
         def.Height = ConvertUnits.ToSimUnits(height);
         def.Position = ConvertUnits.ToSimUnits(x, y);
         def.Mass = density * def.Width * def.Height;
         LogModel = new LogModel(def);
         LogModel.Initialize(physicsSimulator);
      }

      private void InitializeWeatherModel() {
         List<WeatherStage> stages = new List<WeatherStage>();
         stages.Add(new WeatherStage(5, 10));
         stages.Add(new WeatherStage(10, 25));
         stages.Add(new WeatherStage(10, 35));
         stages.Add(new WeatherStage(10, 45));
         stages.Add(new WeatherStage(10, 50));
         stages.Add(new WeatherStage(10, 52));
         stages.Add(new WeatherStage(10, 56));
         stages.Add(new WeatherStage(10, 58));
         stages.Add(new WeatherStage(10, 60));
         stages.Add(new WeatherStage(10, 64));
         stages.Add(new WeatherStage(10, 68));
         stages.Add(new WeatherStage(10, 72));
         stages.Add(new WeatherStage(10, 76));
         stages.Add(new WeatherStage(10, 80));
         stages.Add(new WeatherStage(10, 84));
         stages.Add(new WeatherStage(10, 88));
         stages.Add(new WeatherStage(10, 92));
         stages.Add(new WeatherStage(10, 96));
         stages.Add(new WeatherStage(10, 100));

         WeatherModel = new WeatherModel();
         WeatherModel.Initialize(stages);
      }

      private void InitializeCollisionHandling() {
         TireModel.Geom.OnCollision += new Geom.CollisionEventHandler(TireCollided);
      }

      private bool TireCollided(Geom geometry1, Geom geometry2, ContactList contactList) {
         if (_collisionArmed) {
            // Positive when geometry1 moves faster along Y than geometry2. For example, 1.0 lies
            // between 0.5 and 1.75 and raises SoftTireCollision, while 2.0 raises
            // HardTireCollision.
            float velocityDiff = geometry1.Body.LinearVelocity.Y - geometry2.Body.LinearVelocity.Y;
            if (velocityDiff > _tireCollisionSpeedLarge) {
               if (HardTireCollision != null) {
                  HardTireCollision(this, new EventArgs());
               }
            } else if (velocityDiff > _tireCollisionSpeedSmall) {
               if (SoftTireCollision != null) {
                  SoftTireCollision(this, new EventArgs());
               }
            }
         }

         // Disarming on every collision, armed or not, keeps a resting contact from raising
         // repeated events until PostUpdate sees a separation.
         _collisionArmed = false;
         // Returns true in every case, so this handler never cancels the collision.
         return true;
      }

      private void CheckGameOver() {
         if (!_gameOverInProgress) {
            // True once the tire's bounding box lies wholly past the log's on Y, with no overlap
            // left.
            if (TireModel.Geom.AABB.Min.Y > LogModel.Geom.AABB.Max.Y) {
               IsGameOver = true;
               IsGameStarted = false;
               _gameTimer.Stop();
               WeatherModel.Stop();
               // The score is frozen here, before the two-second delay.
               GameScore = _elapsedGameTime;
               _gameOverInProgress = true;
               _gameOverlayTimer = new DispatcherTimer();
               // One-shot: its tick handler stops it after raising GameOver.
               _gameOverlayTimer.Interval = new TimeSpan(0, 0, 0, _gameOverDelay, 0);
               _gameOverlayTimer.Tick += new EventHandler(_gameOverlayTimer_Tick);
               _gameOverlayTimer.Start();
            }
         }
      }

      private void Pause(bool value) {
         // After game over a resume is ignored, so the bodies, controllers and game timer stay
         // stopped.
         if (IsGameOver && !value) {
            return;
         }
         TireModel.Body.Enabled = !value;
         LogModel.Body.Enabled = !value;
         WaterModel.WaveController.Enabled = !value;
         WaterModel.FluidDragController.Enabled = !value;
         WaterModel.TireFluidDragController.Enabled = !value;
         WeatherModel.Enabled = !value;
         _paused = value;
         if (value) {
            _gameTimer.Stop();
         } else {
            _gameTimer.Start();
         }
      }

      private void _gameOverlayTimer_Tick(object sender, EventArgs e) {
         if (GameOver != null) {
            GameOver(this, new EventArgs());
         }
         _gameOverlayTimer.Stop();
         // Calls Pause directly instead of going through the Paused property, so GamePaused is not
         // raised even though Paused then reads true.
         Pause(true);
      }

      private void _gameTimer_Tick(object sender, EventArgs e) {
         _elapsedGameTime = _elapsedGameTime.Add(TimeSpan.FromMilliseconds(100));
         if (GameTick != null) {
            // The sender is the timer, not this model, and the arguments carry the total game time
            // so far.
            GameTick(sender, new GameTickEventArgs(_elapsedGameTime));
         }
      }
   }

   /// <summary>
   /// Carries the cumulative elapsed game time to GameTick subscribers.
   /// </summary>
   public class GameTickEventArgs : EventArgs {
      public TimeSpan TimeSpan { get; private set; }

      public GameTickEventArgs(TimeSpan timeSpan) : base() {
         TimeSpan = timeSpan;
      }
   }
}
