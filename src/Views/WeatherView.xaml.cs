/*
 * Drives the stormy sky and the lightning of the weather display. Each IncrementWeather call plays
 * the ToStormySky storyboard for about two seconds before a one-shot timer pauses it, so the sky
 * advances in steps while _stage counts the calls. Random lightning flashes once when started and
 * then every second. Each flash picks a cloud level from 5 up to _stage, then a random cloud and a
 * random delay within that level.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DRAREBEX.DRAREBEXEngine.AnimationService;
using System.Windows.Threading;

namespace DRAREBEX.RideWavesGame.Views {
   public partial class WeatherView : UserControl {
      public WeatherView() {
         InitializeComponent();

         _stormySkytimer = new DispatcherTimer();
         // Length of each step of the sky storyboard before it is paused again.
         _stormySkytimer.Interval = new TimeSpan(0, 0, 0, 2);
         _stormySkytimer.Tick += new EventHandler(_stormySkytimer_Tick);

         _lightningGenerator = new LightningGenerator();
         _lightningGenerator.Initialize(LayoutRoot, 8);

         _lightningTimer = new DispatcherTimer();
         _lightningTimer.Tick += new EventHandler(_lightningTimer_Tick);
         // Each tick flashes one more random lightning.
         _lightningTimer.Interval = new TimeSpan(0, 0, 1);
      }

      public void IncrementWeather() {
         // The first call starts the storyboard from its beginning; later calls resume it from
         // where the timer paused it.
         if (_stage == 0) {
            ToStormySky.Begin();
            _stormySkytimer.Start();
         } else {
            ToStormySky.Resume();
            _stormySkytimer.Start();
         }
         _stage++;
      }

      public void StartRandomLightning() {
         _lightningTimer.Start();
         // Flashes at once, so the first bolt does not wait a full second.
         FlashRandomLightning();
      }

      public void StopRandomLightning() {
         _lightningTimer.Stop();
      }

      public void FlashLightningL1() {
         // Next's upper bound is exclusive, so this picks cloud 1 to 5 and a delay of 500 to 2499
         // for the generator.
         int rand = _random.Next(1, 6);
         int delay = _random.Next(500, 2500);

         switch (rand) {
            case 1:
               _lightningGenerator.FlashLightning(LightningL1C1, delay);
               break;
            case 2:
               _lightningGenerator.FlashLightning(LightningL1C2, delay);
               break;
            case 3:
               _lightningGenerator.FlashLightning(LightningL1C3, delay);
               break;
            case 4:
               _lightningGenerator.FlashLightning(LightningL1C4, delay);
               break;
            case 5:
               _lightningGenerator.FlashLightning(LightningL1C5, delay);
               break;
         }
      }

      public void FlashLightningL2() {
         // Levels 2 to 4 use a delay of 1000 to 3999 and have one fewer cloud each: four here,
         // three for L3 and two for L4.
         int rand = _random.Next(1, 5);
         int delay = _random.Next(1000, 4000);

         switch (rand) {
            case 1:
               _lightningGenerator.FlashLightning(LightningL2C1, delay);
               break;
            case 2:
               _lightningGenerator.FlashLightning(LightningL2C2, delay);
               break;
            case 3:
               _lightningGenerator.FlashLightning(LightningL2C3, delay);
               break;
            case 4:
               _lightningGenerator.FlashLightning(LightningL2C4, delay);
               break;
         }
      }

      public void FlashLightningL3() {
         int rand = _random.Next(1, 4);
         int delay = _random.Next(1000, 4000);

         switch (rand) {
            case 1:
               _lightningGenerator.FlashLightning(LightningL3C1, delay);
               break;
            case 2:
               _lightningGenerator.FlashLightning(LightningL3C2, delay);
               break;
            case 3:
               _lightningGenerator.FlashLightning(LightningL3C3, delay);
               break;
         }
      }

      public void FlashLightningL4() {
         int rand = _random.Next(1, 3);
         int delay = _random.Next(1000, 4000);

         switch (rand) {
            case 1:
               _lightningGenerator.FlashLightning(LightningL4C1, delay);
               break;
            case 2:
               _lightningGenerator.FlashLightning(LightningL4C2, delay);
               break;
         }
      }

      private void FlashRandomLightning() {
         // The cloud level runs from 5 to _stage inclusive. For example, with _stage 7 it is 5, 6
         // or 7, and levels above 8 match no case and flash nothing.
         int cloudLevel = _random.Next(5, _stage + 1);
         switch (cloudLevel) {
            case 5:
               FlashLightningL1();
               break;
            case 6:
               FlashLightningL2();
               break;
            case 7:
               FlashLightningL3();
               break;
            case 8:
               FlashLightningL4();
               break;
         }
      }

      private void _lightningTimer_Tick(object sender, EventArgs e) {
         FlashRandomLightning();
      }

      private void _stormySkytimer_Tick(object sender, EventArgs e) {
         // Stopping first makes the timer one-shot for each IncrementWeather call.
         _stormySkytimer.Stop();
         ToStormySky.Pause();
      }

      Random _random = new Random();
      LightningGenerator _lightningGenerator = new LightningGenerator();
      DispatcherTimer _stormySkytimer;
      /// <summary>
      /// Count of IncrementWeather calls, which is also the highest cloud level
      /// FlashRandomLightning can pick.
      /// </summary>
      int _stage;
      DispatcherTimer _lightningTimer;
   }
}
