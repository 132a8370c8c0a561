/*
 * Stand-in for the third-party CustomAutoScrollPanel control, which no package registry serves:
 * a Panel whose content scrolls within settable bounds. It holds only the members DataPanel uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomAutoScrollPanel
{
    public class ScrollablePanel : Panel
    {
        public int AutoScrollHorizontalMinimum { get; set; }
        public int AutoScrollHorizontalMaximum { get; set; } = 100;
        public int AutoScrollVerticalMinimum { get; set; }
        public int AutoScrollVerticalMaximum { get; set; } = 100;
        public bool EnableAutoScrollHorizontal { get; set; } = true;
        public bool EnableAutoScrollVertical { get; set; } = true;
        public bool VisibleAutoScrollHorizontal { get; set; } = true;
        public bool VisibleAutoScrollVertical { get; set; } = true;

        /// <summary>The content's scroll offset, kept within the horizontal bounds.</summary>
        public int AutoScrollHPos
        {
            get { return -AutoScrollPosition.X; }
            set
            {
                if (EnableAutoScrollHorizontal)
                    AutoScrollPosition = new Point(Math.Max(AutoScrollHorizontalMinimum, Math.Min(AutoScrollHorizontalMaximum, value)), AutoScrollVPos);
            }
        }

        /// <summary>The content's scroll offset, kept within the vertical bounds.</summary>
        public int AutoScrollVPos
        {
            get { return -AutoScrollPosition.Y; }
            set
            {
                if (EnableAutoScrollVertical)
                    AutoScrollPosition = new Point(AutoScrollHPos, Math.Max(AutoScrollVerticalMinimum, Math.Min(AutoScrollVerticalMaximum, value)));
            }
        }

        /// <summary>Scrolls a line, a page, or to the first or last position.</summary>
        public void performScrollVertical(ScrollEventType type)
        {
            int pos = AutoScrollVPos;
            switch (type)
            {
                case ScrollEventType.SmallDecrement: pos -= VerticalScroll.SmallChange; break;
                case ScrollEventType.SmallIncrement: pos += VerticalScroll.SmallChange; break;
                case ScrollEventType.LargeDecrement: pos -= VerticalScroll.LargeChange; break;
                case ScrollEventType.LargeIncrement: pos += VerticalScroll.LargeChange; break;
                case ScrollEventType.First: pos = AutoScrollVerticalMinimum; break;
                case ScrollEventType.Last: pos = AutoScrollVerticalMaximum; break;
            }
            AutoScrollVPos = pos;
        }
    }
}
