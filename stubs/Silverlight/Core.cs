// Stands in for the Silverlight runtime: dependency properties, elements and their tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class DependencyProperty
    {
        internal DependencyProperty(Type propertyType, object defaultValue)
        {
            PropertyType = propertyType;
            DefaultValue = defaultValue;
        }

        internal Type PropertyType { get; private set; }
        internal object DefaultValue { get; private set; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty property)
        {
            object value;
            return _values.TryGetValue(property, out value) ? value : property.DefaultValue;
        }

        /// <summary>
        /// Stores any value without checking it against the property's type, unlike Silverlight,
        /// which rejects a value of the wrong type with an exception.
        /// </summary>
        public void SetValue(DependencyProperty property, object value)
        {
            _values[property] = value;
        }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }
    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class UIElement : DependencyObject
    {
        public UIElement()
        {
            Opacity = 1;
        }

        public double Opacity { get; set; }
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        /// <summary>
        /// The mouse events can be subscribed to but are never raised, since nothing in UIElement
        /// invokes them, unlike Silverlight, which raises them on mouse input.
        /// </summary>
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;

        internal void RaiseKey(KeyEventArgs e, bool down)
        {
            KeyEventHandler handler = down ? KeyDown : KeyUp;
            if (handler != null) handler(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty NameProperty = new DependencyProperty(typeof(string), "");

        private bool _isLoaded;

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public DependencyObject Parent { get; private set; }
        public event RoutedEventHandler Loaded;

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>The names of the XAML this element was loaded from, when it is a component.</summary>
        internal Dictionary<string, object> NameScope { get; set; }

        internal virtual IEnumerable<UIElement> LogicalChildren
        {
            get { return Enumerable.Empty<UIElement>(); }
        }

        internal bool IsInTree
        {
            get
            {
                for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
                {
                    if (Application.Current != null && e == Application.Current.RootVisual) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Any element takes focus and true comes back even when it is outside the tree, unlike
        /// Silverlight, whose Focus returns false when the control cannot take focus; DeliverKey
        /// then sends keys to RootVisual instead.
        /// </summary>
        public bool Focus()
        {
            Application.Current.FocusedElement = this;
            return true;
        }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
            {
                object found;
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out found)) return found;
            }
            return null;
        }

        /// <summary>
        /// An element that already has a parent is taken over without an error and stays in its old
        /// collection too, unlike Silverlight, which throws when an element already belongs to
        /// another; an object that is not a FrameworkElement gets no parent at all.
        /// </summary>
        internal void Adopt(object child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element == null) return;
            element.Parent = this;
            if (IsInTree) element.JoinTree();
        }

        internal void Release(object child)
        {
            FrameworkElement element = child as FrameworkElement;
            if (element == null) return;
            element.Parent = null;
            element.LeaveTree();
        }

        /// <summary>Raises Loaded here and below, once each time the element joins the tree.</summary>
        internal void JoinTree()
        {
            if (_isLoaded) return;
            _isLoaded = true;
            if (Loaded != null) Loaded(this, new RoutedEventArgs());
            foreach (FrameworkElement child in LogicalChildren.OfType<FrameworkElement>().ToArray()) child.JoinTree();
        }

        private void LeaveTree()
        {
            _isLoaded = false;
            foreach (FrameworkElement child in LogicalChildren.OfType<FrameworkElement>()) child.LeaveTree();
        }
    }
}

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly FrameworkElement _owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            _owner.Adopt(item);
        }

        protected override void RemoveItem(int index)
        {
            UIElement item = this[index];
            base.RemoveItem(index);
            _owner.Release(item);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<UIElement> LogicalChildren
        {
            get { return Children; }
        }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double), 0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double), 0.0);
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty(typeof(int), 0);
    }

    public class Grid : Panel { }

    public class ContentControl : FrameworkElement
    {
        private object _content;

        public object Content
        {
            get { return _content; }
            set
            {
                Release(_content);
                _content = value;
                Adopt(value);
            }
        }

        internal override IEnumerable<UIElement> LogicalChildren
        {
            get { return _content is UIElement ? new[] { (UIElement)_content } : Enumerable.Empty<UIElement>(); }
        }
    }

    public class UserControl : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        protected internal virtual void OnClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class Slider : FrameworkElement
    {
        private double _value;

        public Slider()
        {
            Maximum = 10;
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        /// <summary>
        /// The value is stored as given, even outside Minimum and Maximum, unlike Silverlight,
        /// which coerces it into that range; for example, with the default Maximum of 10, setting
        /// 12 keeps 12.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                double old = _value;
                _value = value;
                if (old != value && ValueChanged != null) ValueChanged(this, new RoutedPropertyChangedEventArgs<double>(old, value));
            }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    /// <summary>Plays nothing: it keeps the state that the game sets, and a playing sound never ends.</summary>
    public class MediaElement : FrameworkElement
    {
        public MediaElement()
        {
            Volume = 0.5;
            CurrentState = MediaElementState.Closed;
        }

        public Uri Source { get; set; }
        public double Volume { get; set; }
        public bool IsMuted { get; set; }
        public TimeSpan Position { get; set; }
        public MediaElementState CurrentState { get; private set; }
        public event RoutedEventHandler MediaEnded;

        public void Play()
        {
            CurrentState = MediaElementState.Playing;
        }

        public void Pause()
        {
            CurrentState = MediaElementState.Paused;
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
            Position = TimeSpan.Zero;
        }
    }
}

namespace System.Windows.Shapes
{
    public class Path : FrameworkElement { }
    public class Rectangle : FrameworkElement { }
    public class Ellipse : FrameworkElement { }

    public class Polygon : FrameworkElement
    {
        public Polygon()
        {
            Points = new System.Windows.Media.PointCollection();
        }

        public System.Windows.Media.PointCollection Points { get; set; }
    }
}

namespace System.Windows.Media
{
    public enum MediaElementState { Closed, Opening, Buffering, Playing, Paused, Stopped }

    public sealed class PointCollection : List<Point> { }

    public abstract class Transform : DependencyObject { }
    public sealed class TransformCollection : List<Transform> { }

    public sealed class TransformGroup : Transform
    {
        public static readonly DependencyProperty ChildrenProperty = new DependencyProperty(typeof(TransformCollection), null);

        public TransformGroup()
        {
            SetValue(ChildrenProperty, new TransformCollection());
        }

        public TransformCollection Children
        {
            get { return (TransformCollection)GetValue(ChildrenProperty); }
        }
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public sealed class ScaleTransform : Transform { }
    public sealed class SkewTransform : Transform { }
}

namespace System.Windows.Input
{
    public enum Key { Left, Right, A, D }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
        public bool Handled { get; set; }
    }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point Position;

        /// <summary>
        /// The argument is ignored and the same stored point comes back for every element, unlike
        /// Silverlight, which gives the position relative to the element passed.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return Position;
        }
    }
    public class MouseButtonEventArgs : MouseEventArgs { }
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
