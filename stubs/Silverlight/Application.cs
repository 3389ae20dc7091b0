// Stands in for the Silverlight runtime: the application, its dispatcher on a clock of its own, the page and the settings store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private UIElement _rootVisual;

        public Application()
        {
            Current = this;
            Dispatcher = new Dispatcher();
        }

        public static Application Current { get; private set; }
        internal Dispatcher Dispatcher { get; private set; }
        internal FrameworkElement FocusedElement { get; set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual
        {
            get { return _rootVisual; }
            set
            {
                _rootVisual = value;
                ((FrameworkElement)value).JoinTree();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void RaiseStartup()
        {
            Run(() => Startup(this, new StartupEventArgs()));
        }

        internal void RaiseExit()
        {
            Run(() => Exit(this, EventArgs.Empty));
        }

        /// <summary>Runs what the plug-in hands the game; an exception goes to UnhandledException, and on unless handled.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
                if (Current.UnhandledException != null) Current.UnhandledException(Current, args);
                if (!args.Handled) throw;
            }
        }

        /// <summary>A key goes to the focused element while it is in the tree, else to RootVisual, and bubbles up.</summary>
        internal void DeliverKey(Key key, bool down)
        {
            KeyEventArgs args = new KeyEventArgs(key);
            UIElement target = FocusedElement != null && FocusedElement.IsInTree ? FocusedElement : RootVisual;
            for (UIElement e = target; e != null && !args.Handled; e = ((FrameworkElement)e).Parent as UIElement)
            {
                e.RaiseKey(args, down);
            }
        }
    }

    public class Deployment
    {
        private static readonly Deployment _current = new Deployment();

        public static Deployment Current
        {
            get { return _current; }
        }

        public Dispatcher Dispatcher
        {
            get { return Application.Current.Dispatcher; }
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>Runs queued actions and timer ticks in due order, only while the host advances its clock.</summary>
    public class Dispatcher
    {
        private readonly List<Tuple<TimeSpan, long, Action>> _queue = new List<Tuple<TimeSpan, long, Action>>();
        private long _sequence;

        internal TimeSpan Now { get; private set; }

        public void BeginInvoke(Action action)
        {
            Schedule(TimeSpan.Zero, action);
        }

        internal void Schedule(TimeSpan delay, Action action)
        {
            _queue.Add(Tuple.Create(Now + delay, _sequence++, action));
        }

        internal void Advance(TimeSpan span)
        {
            TimeSpan end = Now + span;
            while (true)
            {
                Tuple<TimeSpan, long, Action> next = null;
                foreach (Tuple<TimeSpan, long, Action> item in _queue)
                {
                    if (item.Item1 <= end && (next == null || item.Item1 < next.Item1 || (item.Item1 == next.Item1 && item.Item2 < next.Item2))) next = item;
                }
                if (next == null) break;
                _queue.Remove(next);
                Now = next.Item1;
                Application.Run(next.Item3);
            }
            Now = end;
        }
    }

    public class DispatcherTimer
    {
        private readonly Dispatcher _dispatcher = Deployment.Current.Dispatcher;
        private int _run;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Queue(++_run);
        }

        public void Stop()
        {
            _run++;
        }

        private void Queue(int run)
        {
            _dispatcher.Schedule(Interval, () =>
            {
                if (run != _run) return;
                Queue(run);
                if (Tick != null) Tick(this, EventArgs.Empty);
            });
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow _window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return _window; }
        }

        /// <summary>Where the page's script goes: the host's output.</summary>
        internal static TextWriter Output = Console.Out;
    }

    public class HtmlWindow
    {
        /// <summary>
        /// Only writes the code to the host's output and returns null, unlike Silverlight, which
        /// runs the script in the browser page and returns its result.
        /// </summary>
        public object Eval(string code)
        {
            HtmlPage.Output.WriteLine("page: " + code);
            return null;
        }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>Kept in a file beside the running program, so that it lasts from one run to the next.</summary>
    public sealed class IsolatedStorageSettings
    {
        private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "IsolatedStorageSettings.txt");
        private static IsolatedStorageSettings _applicationSettings;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (_applicationSettings == null)
                {
                    _applicationSettings = new IsolatedStorageSettings();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] parts in File.ReadAllLines(FilePath).Select(line => line.Split(new[] { '\t' }, 3)))
                        {
                            _applicationSettings._values[parts[0]] = Convert.ChangeType(parts[2], Type.GetType(parts[1]), CultureInfo.InvariantCulture);
                        }
                    }
                }
                return _applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        public bool Contains(string key)
        {
            return _values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            _values.Add(key, value);
        }

        /// <summary>
        /// Each value is written as text beside its type name and rebuilt with Convert.ChangeType
        /// on the next run, so only values that convert back from a string come back, unlike
        /// Silverlight, which serializes the stored objects themselves.
        /// </summary>
        public void Save()
        {
            File.WriteAllLines(FilePath, _values.Select(pair => pair.Key + "\t" + pair.Value.GetType().FullName + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }
    }
}
