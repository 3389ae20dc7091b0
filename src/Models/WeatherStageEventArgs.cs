/*
 * Event data for StageComplete that carries the weather stage just entered.
 */
using System;

namespace DRAREBEX.RideWavesGame.Models
{
    public class WeatherStageEventArgs : EventArgs
    {
        public WeatherStage WeatherStage { get; set; }

        public WeatherStageEventArgs(WeatherStage weatherStage)
        {
            this.WeatherStage = weatherStage;
        }
    }
}
