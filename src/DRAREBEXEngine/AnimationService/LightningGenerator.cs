/*
 * Flickers an element on a DispatcherTimer: the first tick waits the given delay and each later
 * tick waits 50 ms. Initialize must run first, because it stores the flicker count that the ticks
 * are checked against.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DRAREBEX.DRAREBEXEngine.AnimationService
{
    /// <summary>
    /// Flashes a lightning bolt: after a delay it flickers visible and hidden, and ends hidden.
    /// </summary>
    public class LightningGenerator
    {
        private static readonly TimeSpan FlickerInterval = TimeSpan.FromMilliseconds(50);

        private int _flickerCount;

        public void Initialize(Panel panel, int flickerCount)
        {
            _flickerCount = flickerCount;
        }

        public void FlashLightning(UIElement bolt, int delay)
        {
            DispatcherTimer timer = new DispatcherTimer();
            int changes = 0;
            timer.Interval = TimeSpan.FromMilliseconds(delay);
            timer.Tick += (sender, e) =>
            {
                changes++;
                bolt.Opacity = changes % 2;
                timer.Stop();
                timer.Interval = FlickerInterval;
                // Each flicker takes two ticks: odd ticks show the bolt and even ticks hide it. A
                // count of 3 ends hidden after six ticks, while a count of 0 or less stops after
                // the first tick and leaves the bolt visible.
                if (changes < 2 * _flickerCount)
                    timer.Start();
            };
            timer.Start();
        }
    }
}
