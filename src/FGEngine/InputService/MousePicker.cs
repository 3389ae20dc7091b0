/*
 * Lets the mouse drag physics bodies on a canvas. Left-button down picks the first non-static
 * geometry whose bounding box holds the pointer, each move while the button is held pushes that
 * geometry's body toward the pointer, and button up drops it. The constructor wires all three
 * handlers, and pointer positions are converted from canvas pixels to simulation units first.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.InputService
{
    /// <summary>
    /// While the canvas's left mouse button is held, the body under the mouse is pulled toward it.
    /// </summary>
    public class MousePicker
    {
        private const float PullStrength = 50f;

        private readonly PhysicsSimulator _physicsSimulator;
        private readonly Canvas _canvas;
        private Body _pickedBody;

        public MousePicker(PhysicsSimulator physicsSimulator, Canvas canvas)
        {
            _physicsSimulator = physicsSimulator;
            _canvas = canvas;
            canvas.MouseLeftButtonDown += new MouseButtonEventHandler(canvas_MouseLeftButtonDown);
            canvas.MouseLeftButtonUp += new MouseButtonEventHandler(canvas_MouseLeftButtonUp);
            canvas.MouseMove += new MouseEventHandler(canvas_MouseMove);
        }

        private Vector2 MousePosition(MouseEventArgs e)
        {
            Point point = e.GetPosition(_canvas);
            return ConvertUnits.ToSimUnits((float)point.X, (float)point.Y);
        }

        private void canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Vector2 mouse = MousePosition(e);
            // The test uses the axis-aligned bounding box, not the shape, so a click just off a
            // round body can still pick it; where boxes overlap, the earlier geometry in GeomList
            // wins.
            Geom picked = _physicsSimulator.GeomList.FirstOrDefault(geom => !geom.Body.IsStatic
                && geom.AABB.Min.X <= mouse.X && mouse.X <= geom.AABB.Max.X
                && geom.AABB.Min.Y <= mouse.Y && mouse.Y <= geom.AABB.Max.Y);
            _pickedBody = picked == null ? null : picked.Body;
        }

        private void canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _pickedBody = null;
        }

        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // The force is 50 times the offset from the body's position to the pointer, so a body
            // 2 units away is pushed with a force of 100. The force is applied only when the mouse
            // moves.
            if (_pickedBody != null)
                _pickedBody.ApplyForce((MousePosition(e) - _pickedBody.Position) * PullStrength);
        }
    }
}
