/*
 * Wraps one element in a canvas that is moved through Canvas.Left and Top and turned through a
 * RotateTransform, both offset by Origin. Set Origin before Position and Rotation: each setter
 * reads Origin only when it runs, and later changes to Origin neither move nor re-centre the
 * sprite.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.RenderService
{
    /// <summary>
    /// Holds an element and places it by Position (display units) and Rotation (degrees), both
    /// about Origin.
    /// </summary>
    public class Sprite : Canvas
    {
        private readonly FrameworkElement _content;
        private Vector2 _position;
        private double _rotation;

        public Sprite(UIElement content)
        {
            // The cast throws if the content is not a FrameworkElement; Width and Height are read
            // from it.
            _content = (FrameworkElement)content;
            Children.Add(content);
        }

        public new float Width
        {
            get { return (float)_content.Width; }
        }

        public new float Height
        {
            get { return (float)_content.Height; }
        }

        public Vector2 Origin { get; set; }

        public Vector2 Position
        {
            get { return _position; }
            set
            {
                _position = value;
                SetValue(Canvas.LeftProperty, (double)(value.X - Origin.X));
                SetValue(Canvas.TopProperty, (double)(value.Y - Origin.Y));
            }
        }

        public double Rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                RotateTransform rotateTransform = new RotateTransform();
                rotateTransform.Angle = value;
                rotateTransform.CenterX = Origin.X;
                rotateTransform.CenterY = Origin.Y;
                RenderTransform = rotateTransform;
            }
        }
    }
}
