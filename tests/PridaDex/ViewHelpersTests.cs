using System.Windows;
using PridaDex.View.HelpersViews;
using Xunit;

namespace Tests.PridaDex
{
    public class ViewHelpersTests
    {
        // Two overlapping rects (WPF: Bottom = Top + Height) meet in their common part.
        [Fact]
        public void OverlappingRectsIntersectInTheirCommonPart()
        {
            Rect common = Utils.GetIntersection(new Rect(0, 0, 100, 50), new Rect(60, 20, 100, 50));
            Assert.Equal(new Rect(60, 20, 40, 30), common);
        }

        // A point inside a rect, and a rect inside another, are found inside.
        [Fact]
        public void PointAndRectInsideRectAreInside()
        {
            Rect outside = new Rect(0, 0, 100, 50);
            Assert.True(Utils.Inside(new Point(10, 20), outside));
            Assert.True(Utils.Inside(new Rect(10, 10, 20, 20), outside));
            Assert.False(Utils.Inside(new Point(10, 60), outside));
        }
    }
}
