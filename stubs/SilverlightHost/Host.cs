// Stand-in for the Silverlight browser plug-in: it creates the game's App, raises Startup, then hands the game
// one command a line (wait, click, key, release, slide, show, quit) and prints what a player would see.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SilverlightHost
{
    public class Host
    {
        private readonly TextWriter _output;
        private readonly Application _application;

        public Host(TextWriter output)
        {
            _output = output;
            HtmlPage.Output = output;
            _application = new DRAREBEX.RideWavesGame.App();
            _application.RaiseStartup();
            Settle();
        }

        public static void Main()
        {
            Host host = new Host(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null && host.Execute(line))
            {
            }
            host.Exit();
        }

        /// <summary>Carries out one command; false once it is quit.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    _application.Dispatcher.Advance(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
                    break;
                case "click":
                    Button button = Find<Button>(words[1]);
                    if (button != null) Application.Run(() => button.OnClick());
                    break;
                case "key":
                case "release":
                    Key key = (Key)Enum.Parse(typeof(Key), words[1]);
                    Application.Run(() => _application.DeliverKey(key, words[0] == "key"));
                    break;
                case "slide":
                    Slider slider = Find<Slider>(words[1]);
                    if (slider != null) Application.Run(() => slider.Value = double.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show((FrameworkElement)_application.RootVisual, 0, 0, 0);
                    break;
                default:
                    _output.WriteLine("unknown command: " + line);
                    break;
            }
            Settle();
            return true;
        }

        public void Exit()
        {
            _application.RaiseExit();
        }

        /// <summary>Runs what the game queued on the dispatcher for now.</summary>
        private void Settle()
        {
            // Silverlight's own dispatcher runs queued work by itself on the UI thread. Here
            // queued work runs only when Advance is called, so the host advances by zero after
            // startup and after every command.
            _application.Dispatcher.Advance(TimeSpan.Zero);
        }

        private T Find<T>(string name) where T : FrameworkElement
        {
            T found = Visible((FrameworkElement)_application.RootVisual).OfType<T>().FirstOrDefault(e => e.Name == name);
            if (found == null) _output.WriteLine("no " + typeof(T).Name + " " + name);
            return found;
        }

        private static System.Collections.Generic.IEnumerable<FrameworkElement> Visible(FrameworkElement element)
        {
            if (element.Visibility == Visibility.Collapsed) return Enumerable.Empty<FrameworkElement>();
            return new[] { element }.Concat(element.LogicalChildren.OfType<FrameworkElement>().SelectMany(Visible));
        }

        private void Show(FrameworkElement element, double x, double y, double angle)
        {
            if (element.Visibility == Visibility.Collapsed) return;
            x += Convert.ToDouble(element.GetValue(Canvas.LeftProperty));
            y += Convert.ToDouble(element.GetValue(Canvas.TopProperty));
            angle += Angle(element.RenderTransform);
            if (element is UserControl) Write("view {0} at ({1:0.00}, {2:0.00}) angle {3:0.00}", element.GetType().Name, x, y, angle);
            else if (element is TextBlock) Write("text {0}: {1}", element.Name, ((TextBlock)element).Text);
            else if (element is Button) Write("button {0}: {1}", element.Name, ((Button)element).Content);
            else if (element is Slider) Write("slider {0}: {1:0.00}", element.Name, ((Slider)element).Value);
            else if (element is MediaElement && ((MediaElement)element).CurrentState == MediaElementState.Playing)
                Write("sound {0}: {1:0.00}{2}", element.Name, ((MediaElement)element).Volume, ((MediaElement)element).IsMuted ? " muted" : "");
            foreach (FrameworkElement child in element.LogicalChildren.OfType<FrameworkElement>()) Show(child, x, y, angle);
        }

        private static double Angle(Transform transform)
        {
            if (transform is RotateTransform) return ((RotateTransform)transform).Angle;
            if (transform is TransformGroup) return ((TransformGroup)transform).Children.Sum(t => Angle(t));
            return 0;
        }

        private void Write(string format, params object[] args)
        {
            _output.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
        }
    }
}
