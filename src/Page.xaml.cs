/*
 * Hosts the game's screens: once loaded it creates a GameController and passes it this page, and
 * Navigate forwards a screen to the ScreenNavigator element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DRAREBEX.RideWavesGame.Controllers;

namespace DRAREBEX.RideWavesGame {
   public partial class Page : UserControl {
      public Page() {
         InitializeComponent();
         Loaded += new RoutedEventHandler(Page_Loaded);
      }

      private void Page_Loaded(object sender, RoutedEventArgs e) {
         // Created on Loaded, so the controller gets a page whose XAML elements are already built.
         _gameController = new GameController(this);
         _gameController.Initialize();
      }

      public void Navigate(UserControl screen) {
         ScreenNavigator.Navigate(screen);
      }

      private void LayoutRoot_KeyDown(object sender, KeyEventArgs e) {
      }

      GameController _gameController;
   }
}
