/*
 * A Panel that paints through an off-screen buffer, switched on once in its constructor.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DoubleBufferedPanel
{
    public class DoubleBufferedPanel : System.Windows.Forms.Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
