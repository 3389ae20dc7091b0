/*
 * Counts play time in whole seconds and walks through an ordered list of weather stages. A
 * one-second DispatcherTimer raises Tick on each second, then advances to the next stage once the
 * current stage's Duration is reached, raising StageComplete with the stage just entered.
 * Initialize must run before Start or Stop. The last stage never completes, and Reset clears the
 * counters without stopping the timer.
 */
using System;
using System.Collections.Generic;

using System.Windows.Threading;

namespace DRAREBEX.RideWavesGame.Models
{
    public class WeatherModel
    {    	
    	public delegate void StageCompleteEventHandler(object sender, WeatherStageEventArgs e);
    	public event StageCompleteEventHandler StageComplete;
    	
    	public event EventHandler Tick;
    	
    	private int _currentStage;
        private int _totalElapsedTime;
        private int _stageElapsedTime;

        private DispatcherTimer _timer; 
        private bool _enabled;

        private List<WeatherStage> _weatherStageList;

        public int CurrentStage
        {
            get { return _currentStage; }
            private set { _currentStage = value; }
        }

        public int TotalElapsedTime
        {
            get { return _totalElapsedTime; }
            private set { _totalElapsedTime = value; }
        }

        public int StageElapsedTime
        {
            get { return _stageElapsedTime; }
            private set { _stageElapsedTime = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// While Enabled is false, the timer keeps running but its ticks change nothing.
        /// </summary>
        public void Initialize(List<WeatherStage> weatherStageList)
        {
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 1);        	
        	_timer.Tick += _timer_Tick;
            _weatherStageList = weatherStageList;
            _enabled = true;
        }
        
        public void Start ()
        {
        	_timer.Start();
        }
        
        public void Stop ()
        {
        	_timer.Stop();
        }
        
        public void Reset()
        {
            _totalElapsedTime = 0;
            _stageElapsedTime = 0;
            _currentStage = 0;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            if (!_enabled) return;

            _totalElapsedTime += 1;
            _stageElapsedTime += 1;
        	
            // Tick fires before the stage check, so its handlers see the stage as it was before
            // any advance on this second.
            if (Tick != null)
        		Tick(this, new EventArgs());
        	
            // With durations 10, 20 and 5, stage 1 starts at second 10 and stage 2 at second 30,
            // and the model then stays there; an empty list never advances.
            if (_currentStage < _weatherStageList.Count - 1 && _stageElapsedTime >= _weatherStageList[_currentStage].Duration)
            {
                _stageElapsedTime = 0;
                _currentStage += 1;

                if (StageComplete != null)
                    StageComplete(this, new WeatherStageEventArgs(_weatherStageList[_currentStage]));
            }
        }
    }
}
