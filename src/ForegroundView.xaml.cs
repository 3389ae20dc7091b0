/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DRAREBEX.RideWavesGame
{
	public partial class ForegroundView : UserControl
	{
		public ForegroundView()
		{
			InitializeComponent();
		}
		
	}
}
