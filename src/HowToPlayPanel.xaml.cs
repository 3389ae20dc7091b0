/*
 * Code-behind for a panel that collapses itself once its FadeOut animation finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DRAREBEX.RideWavesGame
{
    public partial class HowToPlayPanel : UserControl
    {
		
        public HowToPlayPanel()
        {
        	InitializeComponent();
			
            // Collapsing after the fade means the faded panel stops taking up layout space.
            FadeOut.Completed += FadeOut_Completed;
        }
		
		private void FadeOut_Completed(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
