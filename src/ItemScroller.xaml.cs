/*
 * Code-behind for a control that shifts a grid left step by step with an animation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DRAREBEX.RideWavesGame
{
    public partial class ItemScroller : UserControl
    {
        private double scrollAmount;

        public ItemScroller()
        {
            InitializeComponent();
            // Starts from the target value in the animation's first key frame.
            scrollAmount = ScrollLeftAnimation.KeyFrames[0].Value;
        }
        
        public void Scroll ()
        {
            var transformsCollection = ScrollingGrid.RenderTransform.GetValue(TransformGroup.ChildrenProperty) as TransformCollection;
            // The new target is the current X of the fourth transform in the group minus 63.5, so
            // an X of -127 gives -190.5 and each call moves one step further left.
            scrollAmount = -63.5 + ((TranslateTransform)transformsCollection[3]).X;
            ScrollLeftAnimation.KeyFrames[0].Value = scrollAmount;
            ScrollLeftByOne.Begin();
        }
    }
}
