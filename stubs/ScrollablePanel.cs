/*
 * Stand-in for the third-party CustomAutoScrollPanel control, which no package registry serves:
 * a Panel whose content scrolls over the range its content spans (the Panel's own AutoScroll
 * range). The Minimum/Maximum bounds that the designer records are only stored. It holds only the
 * members DataPanel uses.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CustomAutoScrollPanel
{
    public class ScrollablePanel : Panel
    {
        public int AutoScrollHorizontalMinimum { get; set; }
        public int AutoScrollHorizontalMaximum { get; set; }
        public int AutoScrollVerticalMinimum { get; set; }
        public int AutoScrollVerticalMaximum { get; set; }
        public bool EnableAutoScrollHorizontal { get; set; } = true;
        public bool EnableAutoScrollVertical { get; set; } = true;
        public bool VisibleAutoScrollHorizontal { get; set; } = true;
        public bool VisibleAutoScrollVertical { get; set; } = true;

        /// <summary>The content's horizontal scroll offset, kept within the content.</summary>
        public int AutoScrollHPos
        {
            get { return -AutoScrollPosition.X; }
            set
            {
                if (EnableAutoScrollHorizontal)
                    AutoScrollPosition = new Point(value, AutoScrollVPos);
            }
        }

        /// <summary>The content's vertical scroll offset, kept within the content.</summary>
        public int AutoScrollVPos
        {
            get { return -AutoScrollPosition.Y; }
            set
            {
                if (EnableAutoScrollVertical)
                    AutoScrollPosition = new Point(AutoScrollHPos, value);
            }
        }

        /// <summary>Scrolls a line, a page (the visible height), or to the top or the end of the content.</summary>
        public void performScrollVertical(ScrollEventType type)
        {
            int pos = AutoScrollVPos;
            switch (type)
            {
                case ScrollEventType.SmallDecrement: pos -= VerticalScroll.SmallChange; break;
                case ScrollEventType.SmallIncrement: pos += VerticalScroll.SmallChange; break;
                case ScrollEventType.LargeDecrement: pos -= VerticalScroll.LargeChange; break;
                case ScrollEventType.LargeIncrement: pos += VerticalScroll.LargeChange; break;
                case ScrollEventType.First: pos = 0; break;
                case ScrollEventType.Last: pos = VerticalScroll.Maximum - VerticalScroll.LargeChange + 1; break;
            }
            AutoScrollVPos = pos;
        }
    }
}
