/*
 * Lets the user move the host window by dragging any part of the bar, and forwards button clicks
 * to the host. A left-button press on a panel or logo records in distanceFormMouse the cursor's
 * screen offset from the window's top-left corner. Each later move with the left button held sets
 * the window's location to the cursor minus that offset, so the grabbed point stays under the
 * cursor. All five surfaces share the one offset, and nothing moves until ParentForm has been
 * assigned.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CornerBar
{
    public partial class CornerBar : UserControl
    {
       /// <summary>
       /// The window that dragging moves; write-only, set by the host.
       /// </summary>
       Form _MainAppForm = null;
       Point distanceFormMouse;
       /// <summary>
       /// A single callback: SetBtnClickEvent replaces any earlier one rather than adding to it.
       /// </summary>
       BtnClicked_delegate BtnClicked_Event = null;

       public Form ParentForm
       {
           set { _MainAppForm = value; }
       }

       public void SetBtnClickEvent(BtnClicked_delegate bcd)
       {
           BtnClicked_Event = bcd;
       }

       private void Btn_Click(object sender, EventArgs e)
       {
           // Every button wired by RenderGUIResource is a TransButton, which derives from Button,
           // and its Text holds the command number.
           Button btnControl = (Button)sender;


           if (BtnClicked_Event != null)
           {
               // Convert.ToInt32 throws FormatException if Text is not an integer string; with no
               // callback registered the click is ignored.
               BtnClicked_Event(Convert.ToInt32(btnControl.Text));
           }

       }
        #region MouseEvent
        private void LeftPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _MainAppForm != null)
            {
                // Example: a press with the cursor at (500,300) and the window at (420,280) stores
                // (80,20); moving to (520,310) puts the window at (440,290).
                _MainAppForm.Location = new Point(Cursor.Position.X - distanceFormMouse.X,
                                                  Cursor.Position.Y - distanceFormMouse.Y);
            }
        }

        private void LeftPanel_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (_MainAppForm != null)
                    {
                        // Both cursor and window positions are screen coordinates, so the offset
                        // does not depend on which child received the press.
                        distanceFormMouse.X = Cursor.Position.X - _MainAppForm.Location.X;
                        distanceFormMouse.Y = Cursor.Position.Y - _MainAppForm.Location.Y;
                    }
                    break;
            }

        }

        /// <summary>
        /// Same drag step as LeftPanel_MouseMove; the centre panel, right panel and both logos
        /// repeat it so the whole bar acts as a grip.
        /// </summary>
        private void CenterPanel_MouseMove(object sender, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left && _MainAppForm != null)
            {
                _MainAppForm.Location = new Point(Cursor.Position.X - distanceFormMouse.X,
                                                  Cursor.Position.Y - distanceFormMouse.Y);
            }
        }

        private void CenterPanel_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (_MainAppForm != null)
                    {
                        distanceFormMouse.X = Cursor.Position.X - _MainAppForm.Location.X;
                        distanceFormMouse.Y = Cursor.Position.Y - _MainAppForm.Location.Y;
                    }
                    break;
            }
        }

        private void RightPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _MainAppForm != null)
            {
                _MainAppForm.Location = new Point(Cursor.Position.X - distanceFormMouse.X,
                                                  Cursor.Position.Y - distanceFormMouse.Y);
            }
        }

        private void RightPanel_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (_MainAppForm != null)
                    {
                        distanceFormMouse.X = Cursor.Position.X - _MainAppForm.Location.X;
                        distanceFormMouse.Y = Cursor.Position.Y - _MainAppForm.Location.Y;
                    }
                    break;
            }
        }

        /// <summary>
        /// The logos sit on CenterPanel and receive the mouse events over their area themselves, so
        /// they need their own drag handlers.
        /// </summary>
        private void Logo_PixBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _MainAppForm != null)
            {
                _MainAppForm.Location = new Point(Cursor.Position.X - distanceFormMouse.X,
                                                  Cursor.Position.Y - distanceFormMouse.Y);
            }
        }

        private void Logo_PixBox_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (_MainAppForm != null)
                    {
                        distanceFormMouse.X = Cursor.Position.X - _MainAppForm.Location.X;
                        distanceFormMouse.Y = Cursor.Position.Y - _MainAppForm.Location.Y;
                    }
                    break;
            }
        }

        private void Logo_PixBoxEx_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (_MainAppForm != null)
                    {
                        distanceFormMouse.X = Cursor.Position.X - _MainAppForm.Location.X;
                        distanceFormMouse.Y = Cursor.Position.Y - _MainAppForm.Location.Y;
                    }
                    break;
            }
        }

        private void Logo_PixBoxEx_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _MainAppForm != null)
            {
                _MainAppForm.Location = new Point(Cursor.Position.X - distanceFormMouse.X,
                                                  Cursor.Position.Y - distanceFormMouse.Y);
            }
        }
        #endregion


    }
}
