/*
 * Start screen whose sound toggle mirrors and sets the mute state of the shared SoundPlayer
 * instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using DRAREBEX.DRAREBEXEngine.SoundService;

namespace DRAREBEX.RideWavesGame.Views {
   public partial class StartScreenView : UserControl {
      public StartScreenView() {
         InitializeComponent();
         // The toggle shows on when sound is not muted. It is set before the Changed handler is
         // attached, so the initial value does not call Mute.
         SoundToggler.IsOn = !SoundPlayer.Instance.IsMuted;
         SoundToggler.Changed += new EventHandler(SoundToggler_Changed);
         PlayButton.Click += new RoutedEventHandler(PlayButton_Click);
      }

      public void Initialize() {

      }

      private void PlayButton_Click(object sender, RoutedEventArgs e) {

      }

      /// <summary>
      /// On means unmuted, so the mute flag is the inverse of the toggle.
      /// </summary>
      private void SoundToggler_Changed(object sender, EventArgs e) {
         SoundPlayer.Instance.Mute(!SoundToggler.IsOn);
      }

      private void PlayButton_MouseEnter(object sender, MouseEventArgs e) {

      }

      private void PlayButton_MouseLeave(object sender, MouseEventArgs e) {
      }

      private void Button_Test(object sender, RoutedEventArgs e) {

      }
   }
}
