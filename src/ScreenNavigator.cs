using System.Windows.Controls;

namespace DRAREBEX.RideWavesGame
{
    /// <summary>
    /// Shows one screen of the game at a time.
    /// </summary>
    public class ScreenNavigator : ContentControl
    {
        public void Navigate(UserControl screen)
        {
            Content = screen;
        }
    }
}
