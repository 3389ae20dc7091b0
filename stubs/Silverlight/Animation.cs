// Stands in for the Silverlight runtime: storyboards, timed on the dispatcher's clock; they set only the final values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        internal abstract TimeSpan Length { get; }
        internal abstract double? FinalValue { get; }
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
        public TimeSpan Duration { get; set; }

        internal override TimeSpan Length
        {
            get { return Duration; }
        }

        internal override double? FinalValue
        {
            get { return To; }
        }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public TimeSpan KeyTime { get; set; }
        public double Value { get; set; }
    }

    public sealed class SplineDoubleKeyFrame : DoubleKeyFrame { }
    public sealed class DoubleKeyFrameCollection : List<DoubleKeyFrame> { }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        public DoubleAnimationUsingKeyFrames()
        {
            KeyFrames = new DoubleKeyFrameCollection();
        }

        public DoubleKeyFrameCollection KeyFrames { get; private set; }

        internal override TimeSpan Length
        {
            get { return KeyFrames.Max(frame => frame.KeyTime); }
        }

        internal override double? FinalValue
        {
            get { return KeyFrames.OrderBy(frame => frame.KeyTime).Last().Value; }
        }
    }

    public sealed class TimelineCollection : List<Timeline> { }

    public sealed class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = new DependencyProperty(typeof(string), null);
        public static readonly DependencyProperty TargetPropertyProperty = new DependencyProperty(typeof(string), null);

        private int _run;
        private bool _running;
        private bool _paused;
        private TimeSpan _remaining;
        private TimeSpan _resumedAt;

        public Storyboard()
        {
            Children = new TimelineCollection();
        }

        public TimelineCollection Children { get; private set; }
        public event EventHandler Completed;

        /// <summary>The component whose names the targets are looked up in.</summary>
        internal FrameworkElement Owner { get; set; }

        internal override TimeSpan Length
        {
            get { return Children.Count == 0 ? TimeSpan.Zero : Children.Max(child => child.Length); }
        }

        internal override double? FinalValue
        {
            get { return null; }
        }

        public void Begin()
        {
            _remaining = Length;
            Schedule();
        }

        public void Pause()
        {
            if (!_running) return;
            _run++;
            _running = false;
            _paused = true;
            _remaining -= Deployment.Current.Dispatcher.Now - _resumedAt;
        }

        public void Resume()
        {
            if (_paused) Schedule();
        }

        /// <summary>
        /// Stop only cancels a pending completion, so values already set by a completed run stay in
        /// place, unlike Silverlight, where stopping a storyboard returns the animated properties
        /// to their base values.
        /// </summary>
        public void Stop()
        {
            _run++;
            _running = false;
            _paused = false;
        }

        private void Schedule()
        {
            int run = ++_run;
            _running = true;
            _paused = false;
            _resumedAt = Deployment.Current.Dispatcher.Now;
            Deployment.Current.Dispatcher.Schedule(_remaining, () =>
            {
                if (run == _run) Complete();
            });
        }

        private void Complete()
        {
            _running = false;
            foreach (Timeline child in Children)
            {
                object target = Owner.FindName((string)(child.GetValue(TargetNameProperty) ?? GetValue(TargetNameProperty)));
                SetPath(target, (string)(child.GetValue(TargetPropertyProperty) ?? GetValue(TargetPropertyProperty)), child.FinalValue.Value);
            }
            if (Completed != null) Completed(this, EventArgs.Empty);
        }

        /// <summary>Follows a path such as (UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X) and sets its end.</summary>
        private static void SetPath(object target, string path, double value)
        {
            Match[] steps = Regex.Matches(path, @"(?:\((?:\w+\.)?(\w+)\)|(\w+))(?:\[(\d+)\])?").Cast<Match>().ToArray();
            for (int i = 0; i < steps.Length; i++)
            {
                string name = steps[i].Groups[1].Success ? steps[i].Groups[1].Value : steps[i].Groups[2].Value;
                // The property is looked up by name on the object's own type, and the type written
                // before the dot in a parenthesised step is skipped, unlike Silverlight, which
                // resolves the dependency property of that named owner type.
                Reflection.PropertyInfo property = target.GetType().GetProperty(name);
                if (i == steps.Length - 1)
                {
                    property.SetValue(target, value);
                    return;
                }
                target = property.GetValue(target);
                if (steps[i].Groups[3].Success) target = ((Collections.IList)target)[int.Parse(steps[i].Groups[3].Value)];
            }
        }
    }
}
