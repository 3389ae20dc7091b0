/*
 * Shows the log as a Sprite that tracks the physics body of its LogModel. Initialize wraps this
 * control in the sprite, puts its origin at the centre so rotation turns around the middle, and
 * adds it to the given canvas. After that, each Draw copies the body's position and rotation onto
 * the sprite.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DRAREBEX.RideWavesGame.Models;
using DRAREBEX.RideWavesGame.Views;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using DRAREBEX.FGEngine.RenderService;

namespace DRAREBEX.RideWavesGame.Views
{
    public partial class LogView : UserControl
    {
        private Sprite _sprite;

        public LogModel LogModel { get; private set; }

        /// <summary>
        /// Passes straight through to the start button's Visibility.
        /// </summary>
        public Visibility ButtonVisible
        {
            get { return ClickToStartButton.Visibility; }
            set { ClickToStartButton.Visibility = value; }
        }

        public LogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Draw reads LogModel, so the game must build this view with this constructor.
        /// </summary>
        public LogView(LogModel logModel)
        {
            this.LogModel = logModel;
            InitializeComponent();
        }

        public void Initialize(PhysicsSimulator physicsSimulator, Canvas canvas)
        {
            _sprite = new Sprite(this);
            _sprite.Origin = new Vector2(_sprite.Width / 2, _sprite.Height / 2);
            _sprite.SetValue(Canvas.ZIndexProperty, 950);
            canvas.Children.Add(_sprite);
        }

        public void Draw()
        {
            _sprite.Position = ConvertUnits.ToDisplayUnits(LogModel.Body.Position);
            // Turns radians into degrees: a body rotation of about 1.5708 becomes about 90.
            _sprite.Rotation = (float)(57.2957763671875 * LogModel.Body.Rotation);

        }
    }
}
