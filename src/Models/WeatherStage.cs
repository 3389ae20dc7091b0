/*
 * A weather stage: how many timer seconds it lasts before the next stage, and the wave strength it
 * carries.
 */
namespace DRAREBEX.RideWavesGame.Models
{
    public class WeatherStage
    {
        public int Duration { get; set; }

        public float WaveStrength { get; set; }
        
        public WeatherStage(int duration, float waveStrength)
        {
            this.Duration = duration;
            this.WaveStrength = waveStrength;                                               
        }
    }
}
