/*
 * Draws a WaterModel's water as one polygon on a canvas: the top edge follows the wave height at
 * each node, and the shape closes along the water's bottom edge. The model must be initialized
 * first. Initialize adds the polygon and draws it once, and Draw must be called again after each
 * wave update, since every call builds a new point collection from the current heights.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DRAREBEX.FGEngine.Models;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.Views
{
    /// <summary>
    /// Shows the water as a polygon under the wave surface.
    /// </summary>
    public class WaterView
    {
        private readonly Canvas _canvas;
        private Polygon _polygon;

        public WaterView(WaterModel waterModel, Canvas canvas)
        {
            WaterModel = waterModel;
            _canvas = canvas;
        }

        public WaterModel WaterModel { get; private set; }

        public void Initialize(PhysicsSimulator physicsSimulator)
        {
            _polygon = new Polygon();
            _canvas.Children.Add(_polygon);
            Draw();
        }

        public void Draw()
        {
            WaveController waves = WaterModel.WaveController;
            PointCollection points = new PointCollection();
            for (int i = 0; i < waves.NodeCount; i++)
            {
                // Nodes are spaced evenly from the left edge, so the last one lands exactly at
                // Position.X + Width.
                float x = waves.Position.X + waves.Width * i / (waves.NodeCount - 1);
                points.Add(new Point(ConvertUnits.ToDisplayUnits(x), ConvertUnits.ToDisplayUnits(waves.GetWaveHeight(x))));
            }
            Vector2 bottomRight = ConvertUnits.ToDisplayUnits(waves.Position + new Vector2(waves.Width, waves.Height));
            Vector2 bottomLeft = ConvertUnits.ToDisplayUnits(waves.Position + new Vector2(0, waves.Height));
            points.Add(new Point(bottomRight.X, bottomRight.Y));
            points.Add(new Point(bottomLeft.X, bottomLeft.Y));
            _polygon.Points = points;
        }
    }
}
