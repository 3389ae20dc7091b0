/*
 * Waits four seconds after Start and then raises Complete once. Interval and Tick are set only in
 * the Loaded handler, so the four-second wait holds only for a Start that comes after Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DRAREBEX.RideWavesGame.Views
{
    public partial class SplashScreenView : UserControl
    {
        public event EventHandler Complete;
        private DispatcherTimer timer = new DispatcherTimer();

        public SplashScreenView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SplashView_Loaded);
        }

        private void SplashView_Loaded(object sender, RoutedEventArgs e)
        {
            timer.Interval = new TimeSpan(0, 0, 0, 4);
            timer.Tick += new EventHandler(timer_Tick);
        }

        public void Start()
        {
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first means Complete is raised once for each Start, not every
            // four seconds.
            timer.Stop();
            if(Complete != null)
            {
                Complete(this, new EventArgs());
            }
        }
    }
}
