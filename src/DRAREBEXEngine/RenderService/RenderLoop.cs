using System;
using System.Windows.Threading;

namespace DRAREBEX.DRAREBEXEngine.RenderService
{
    /// <summary>
    /// Raises Update, then Draw, every StepSize milliseconds, each with the step as the elapsed time.
    /// </summary>
    public class RenderLoop
    {
        private DispatcherTimer _timer;

        public int StepSize { get; set; }

        public event Action<TimeSpan> Update;
        public event Action<TimeSpan> Draw;

        public void Initialize()
        {
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(StepSize);
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            if (Update != null)
                Update(_timer.Interval);
            if (Draw != null)
                Draw(_timer.Interval);
        }
    }
}
