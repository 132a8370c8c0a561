/*
 * Builds a media control strip at run time from button descriptions that the host supplies. The
 * host fills IndvBtnInfo and DragBtnInfo objects with sizes, bitmaps, masks and command numbers,
 * sets options such as DisplayFFRWBtn and BodyBkgndBitmap, then calls RenderGUIResource once; that
 * creates a TransButton per description and lays them out through UpdateGUIResource. Every button
 * click reaches one BtnClicked_delegate, which receives the command number stored in the button's
 * Text. A thumb panel slides in the header track: on mouse release its pixel offset becomes a
 * value from 0 to BtnDragBar.iMaxVal and goes to the DragBarPosChanged_delegate, and the host can
 * move it the other way through DragBarPosition. The host also pushes elapsed and total times,
 * shown as hh:mm:ss labels, and a volume level, which shows one of seven stacked level buttons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ControlPanel
{
    public partial class ControlPanel : UserControl
    {
        /// <summary>
        /// Builds only the designer layout; no buttons exist until RenderGUIResource runs.
        /// </summary>
        public ControlPanel()
        {
            InitializeComponent();
        }
        #region Inner Variables
        private System.Text.StringBuilder _StrCurrPlaybackTime = new StringBuilder();
        private System.Text.StringBuilder _StrMaxPlaybackTime = new StringBuilder();
        /// <summary>
        /// Write-only. Formats the TimeSpan's whole hours, Minutes and Seconds with zero
        /// padding and pushes the text straight into CurrPlaybackDurationLabel; e.g. 1 h 5 min 9 s
        /// gives "01:05:09". The label starts hidden (Visible = false in the designer), so
        /// DisplayCurrPlaybackTimeDuration must be set to true before the text shows.
        /// </summary>
        public TimeSpan CurrPlaybackTimeDuration
        {
            set
            {
                // A fresh builder on each assignment, so the previous time's text is never
                // appended to.
                _StrCurrPlaybackTime = new StringBuilder();
                if ((int)value.TotalHours > 99)
                {
                    _StrCurrPlaybackTime.AppendFormat("{0:000}:{1:00}:{2:00}", (int)value.TotalHours, value.Minutes, value.Seconds);
                }
                else
                {
                    _StrCurrPlaybackTime.AppendFormat("{0:00}:{1:00}:{2:00}", (int)value.TotalHours, value.Minutes, value.Seconds);
                }
                // The label text is updated even while the label is hidden, so showing it later
                // displays the latest value.
                CurrPlaybackDurationLabel.Text = _StrCurrPlaybackTime.ToString();
            }
        }
        /// <summary>
        /// Formats the same way as CurrPlaybackTimeDuration, but for the total length shown in
        /// MaxPlaybackDurationLabel on the right of the header; e.g. 2 h 0 min 30 s shows as
        /// "02:00:30".
        /// </summary>
        public TimeSpan MaxPlaybackTimeDuration
        {
            set
            {
                _StrMaxPlaybackTime = new StringBuilder();
                if ((int)value.TotalHours > 99)
                {
                    _StrMaxPlaybackTime.AppendFormat("{0:000}:{1:00}:{2:00}", (int)value.TotalHours, value.Minutes, value.Seconds);
                }
                else
                {
                    _StrMaxPlaybackTime.AppendFormat("{0:00}:{1:00}:{2:00}", (int)value.TotalHours, value.Minutes, value.Seconds);
                }
                MaxPlaybackDurationLabel.Text = _StrMaxPlaybackTime.ToString();
            }
        }
        /// <summary>
        /// Only toggles visibility; the text set through CurrPlaybackTimeDuration is kept while
        /// hidden.
        /// </summary>
        public bool DisplayCurrPlaybackTimeDuration
        {
            set
            {
                CurrPlaybackDurationLabel.Visible = value;
            }
        }
        public bool DisplayMaxPlaybackTimeDuration
        {
            set
            {
                MaxPlaybackDurationLabel.Visible = value;
            }
        }
        #endregion

        #region Event Related
        #region About Button Clicked Event
        /// <summary>
        /// Holds a single subscriber. SetBtnClickEvent replaces any earlier one rather than adding
        /// to it, and clicks are dropped while it is null.
        /// </summary>
        private BtnClicked_delegate BtnClicked_Event;
        public void SetBtnClickEvent(BtnClicked_delegate bcd)
        {
            BtnClicked_Event = bcd;
        }
        /// <summary>
        /// Shared Click handler for every button RenderGUIResource creates. The command number
        /// travels in the control's Text, which RenderGUIResource sets from iBtnCmd, so
        /// Convert.ToInt32 parses it back; any non-numeric Text would make this throw a
        /// FormatException.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            // Every sender wired to this handler is a TransButton created in RenderGUIResource; a
            // sender that is not a Button would make this cast throw an InvalidCastException.
            System.Windows.Forms.Button aTransbtn = (System.Windows.Forms.Button)sender;

            if (BtnClicked_Event != null)
            {
                // Raise event here
                BtnClicked_Event(System.Convert.ToInt32(aTransbtn.Text));
            }
        }
        #endregion

        #region Drag Bar Position Changed Event
        /// <summary>
        /// Single subscriber, replaced by SetDragBarPosChangedEvent. It is raised only from
        /// DragBarPanel_MouseUp, never from the DragBarPosition setter.
        /// </summary>
        private DragBarPosChanged_delegate DragBarPosChanged_Event;
        public void SetDragBarPosChangedEvent(DragBarPosChanged_delegate dpd)
        {
            DragBarPosChanged_Event = dpd;
        }
        #endregion
        #endregion

        #region Subroutines
        /// <summary>
        /// Centres the fixed 320 x 66 button area: horizontally on the whole control's width,
        /// vertically on the body panel's height. With the designer sizes of 522 x 70 this gives X
        /// = 261 - 160 = 101 and Y = 35 - 33 = 2. Only BtnAreaLoc changes here; the buttons move
        /// only when UpdateGUIResource next runs.
        /// </summary>
        private void BodyBasePanel_Resize(object sender, EventArgs e)
        {
            BtnAreaLoc.X = (this.Width / 2) - (BtnAreaSize.Width / 2);
            BtnAreaLoc.Y = (BodyBasePanel.Height / 2) - (BtnAreaSize.Height / 2);
        }
        /// <summary>
        /// Paints the frame of the drag track. Two vertical strokes in the header's back colour, as
        /// wide as the header's left padding, mask the track's ends, and a 1-pixel grey rectangle
        /// outlines the space between them. With the designer's padding of 2 and a middle-panel
        /// width of 398, the strokes sit at x = 2 and x = 394, and the rectangle starts at x = 3
        /// with width 398 - 8 - 1 = 389.
        /// </summary>
        private void HdrMiddlePanel_Paint(object sender, PaintEventArgs e)
        {
            Pen pen1 = new Pen(HeaderPanel.BackColor, HeaderPanel.Padding.Left);
            Pen pen2 = new Pen(Color.FromArgb(0xff, 0x66, 0x66, 0x66), 1);
            Point StartPoint, EndPoint;
            StartPoint = new Point(HeaderPanel.Padding.Left, 0);
            EndPoint = new Point(HeaderPanel.Padding.Left, HeaderPanel.Height);
            e.Graphics.DrawLine(pen1, StartPoint, EndPoint);

            StartPoint = new Point(HdrMiddlePanel.Width - (HeaderPanel.Padding.Left * 2), 0);
            EndPoint = new Point(HdrMiddlePanel.Width - (HeaderPanel.Padding.Left * 2), HeaderPanel.Height);
            e.Graphics.DrawLine(pen1, StartPoint, EndPoint);

            // Height is the panel height minus the top padding plus one; a height of 14 with
            // padding 2 gives 13.
            Rectangle aRect = new Rectangle(HeaderPanel.Padding.Left + 1, 0, HdrMiddlePanel.Width - (HeaderPanel.Padding.Left * 4) - 1, HdrMiddlePanel.Height - HeaderPanel.Padding.Top + 1);
            e.Graphics.DrawRectangle(pen2, aRect);

            // Both pens are created on every paint, so they are disposed here each time to release
            // their GDI handles.
            pen1.Dispose();
            pen2.Dispose();
        }

        /// <summary>
        /// Skipped in state 3, the disabled state set by EnableBtnDragBar(false), so the disabled
        /// image stays until it is re-enabled. Otherwise leaving resets the thumb to state 0 and
        /// repaints, so DragBarPanel_Paint picks that image column.
        /// </summary>
        private void DragBarPanel_MouseLeave(object sender, EventArgs e)
        {
            if (BtnDragBar.iCurBtnState != 3)
            {
                BtnDragBar.iCurBtnState = 0;
                DragBarPanel.Invalidate();
            }
        }

        /// <summary>
        /// Entering switches to state 2, the hover image column, unless the thumb is disabled.
        /// </summary>
        private void DragBarPanel_MouseEnter(object sender, EventArgs e)
        {
            if (BtnDragBar.iCurBtnState != 3)
            {
                BtnDragBar.iCurBtnState = 2;
                DragBarPanel.Invalidate();
            }
        }

        /// <summary>
        /// Starts a drag unless disabled. The X position is in the thumb panel's own coordinates,
        /// i.e. where inside the thumb the user grabbed it; DragBarPanel_MouseMove measures
        /// movement from this point.
        /// </summary>
        private void DragBarPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (BtnDragBar.iCurBtnState == 3)
            {
                return;
            }
            m_bDragBarClicked = true;
            // Takes the track's range, which a drag needs before the host ever sets a position.
            UpdateDragBarPosition();
            // remember the click start position
            m_iClickStartXPos = e.Location.X;
        }

        /// <summary>
        /// Ends the drag and turns the thumb's pixel offset into a value by linear scaling, then
        /// snaps the thumb to the pixel for that value and reports it. A click with no movement
        /// also reports the current value. Example with offsets 3..372 and iMaxVal 1000: offset 188
        /// gives (185 * 1000) / 369 = 501. UpdateDragBarPosition then places the thumb at 3 + (369
        /// * 501) / 1000 = 187, so integer division can shift it by a pixel.
        /// </summary>
        private void DragBarPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (BtnDragBar.iCurBtnState == 3)
            {
                return;
            }
            m_bDragBarClicked = false;
            // Fire the DragBarChanged event!!
            BtnDragBar.iCurVal = ((m_iCurXOffset - m_iMinXOffset) * BtnDragBar.iMaxVal) / (m_iMaxXOffset - m_iMinXOffset);
            UpdateDragBarPosition();
            if (DragBarPosChanged_Event != null)
            {
                DragBarPosChanged_Event(BtnDragBar.iCurVal);
            }
        }

        /// <summary>
        /// While the button is held, each move shifts the thumb by the cursor's distance from the
        /// grab point. Because the thumb moves under the cursor, the grab point stays roughly where
        /// the cursor is inside it, so each event yields only the latest step: grabbed at x = 10, a
        /// move reported at x = 14 shifts the thumb 4 pixels right. The result is clamped to the
        /// stored offsets and applied to DragBarPanel.Left, which is relative to HdrMiddlePanel.
        /// </summary>
        private void DragBarPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (BtnDragBar.iCurBtnState == 3)
            {
                return;
            }
            if (m_bDragBarClicked)
            {
                int iOffset = e.Location.X - m_iClickStartXPos;
                m_iCurXOffset += iOffset;
                if (m_iCurXOffset >= m_iMaxXOffset)
                {
                    m_iCurXOffset = m_iMaxXOffset;
                }
                else if (m_iCurXOffset <= m_iMinXOffset)
                {
                    m_iCurXOffset = m_iMinXOffset;
                }

                DragBarPanel.Left = m_iCurXOffset;
            }
        }

        /// <summary>
        /// The thumb bitmap is a horizontal strip of state images, each BtnSize wide. iCurBtnState
        /// picks the column, so state 2 with a 21-pixel-wide thumb copies from x = 42. The chosen
        /// cell is stretched to the panel's client area.
        /// </summary>
        private void DragBarPanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle srcRect = new Rectangle(BtnDragBar.iCurBtnState * BtnDragBar.BtnSize.Width, 0,
                                               BtnDragBar.BtnSize.Width, BtnDragBar.BtnSize.Height);
            e.Graphics.DrawImage(BtnDragBar.bm_Btn, DragBarPanel.ClientRectangle, srcRect, GraphicsUnit.Pixel);
        }
        /// <summary>
        /// Computes the pixel range the thumb's left edge may occupy inside HdrMiddlePanel and
        /// places the thumb for BtnDragBar.iCurVal. With padding 2, a panel width of 398 and a
        /// 21-pixel thumb the range is 3..372; iCurVal 500 of iMaxVal 1000 gives 3 + (369 * 500) /
        /// 1000 = 187. The stored range is refreshed only here, and DragBarPanel_MouseUp reuses it.
        /// </summary>
        public void UpdateDragBarPosition()
        {
            // Left limit sits just inside the grey frame that HdrMiddlePanel_Paint draws at x =
            // padding + 1.
            m_iMinXOffset = HeaderPanel.Padding.Left + 1;
            // Right limit keeps the whole thumb left of the right mask stroke, which is drawn at
            // width - 2 * padding.
            m_iMaxXOffset = HdrMiddlePanel.Width - (HeaderPanel.Padding.Left * 2) - BtnDragBar.BtnSize.Width - 1;
            // iMaxVal must be non-zero, and range * iCurVal must fit in an int. iCurVal is not
            // clamped here, so callers must keep it within 0..iMaxVal for the thumb to stay on the
            // track.
            m_iCurXOffset = m_iMinXOffset + 
                                (((m_iMaxXOffset - m_iMinXOffset) 
                                    * BtnDragBar.iCurVal)
                                / BtnDragBar.iMaxVal);

            DragBarPanel.Left = m_iCurXOffset;
        }
        #endregion

        #region Properties
        /// <summary>
        /// RenderGUIResource tiles this bitmap over the body panel and uses its Height as the
        /// body's height, so it must be set before that call.
        /// </summary>
        public Bitmap BodyBkgndBitmap
        {
            get { return _bm_Body_Bkg; }
            set { _bm_Body_Bkg = value; }
        }

        /// <summary>
        /// Horizontal spacing between top-row buttons, 2 pixels by default. Like the other gaps it
        /// is read only by UpdateGUIResource, so changing it moves nothing until that method runs
        /// again.
        /// </summary>
        public int UpperRowBtnGap
        {
            get { return iUpperRowBtnGap; }
            set { iUpperRowBtnGap = value; }
        }

        /// <summary>
        /// Horizontal spacing between the lower-row groups; the buttons inside the volume group and
        /// the channel group touch with no gap.
        /// </summary>
        public int LowerRowBtnGap
        {
            get { return iLowerRowBtnGap; }
            set { iLowerRowBtnGap = value; }
        }

        /// <summary>
        /// Vertical space between the two rows, 7 pixels by default; it also counts toward the
        /// cluster height used for vertical centring.
        /// </summary>
        public int UpperLowerRowBtnGap
        {
            get { return iUpperLowerRowBtnGap; }
            set { iUpperLowerRowBtnGap = value; }
        }

        public bool IsLargeSizeMode
        {
            get { return bLargeSizeMode; }
            set { bLargeSizeMode = value; }
        }

        public bool IsTVMode
        {
            get { return bTVMode; }
            set { bTVMode = value; }
        }

        /// <summary>
        /// Each button description must be filled in by the host (size, bitmap, mask, command,
        /// state count) before RenderGUIResource, which creates the control and stores it in
        /// BtnCtrl.
        /// </summary>
        public IndvBtnInfo BtnSkipFront
        {
            get { return _BtnSkipFront; }
            set { _BtnSkipFront = value; }
        }

        public IndvBtnInfo BtnFRwd
        {
            get { return _BtnFRwd; }
            set { _BtnFRwd = value; }
        }

        public IndvBtnInfo BtnStop
        {
            get { return _BtnStop; }
            set { _BtnStop = value; }
        }

        public IndvBtnInfo BtnPause
        {
            get { return _BtnPause; }
            set { _BtnPause = value; }
        }

        public IndvBtnInfo BtnPlay
        {
            get { return _BtnPlay; }
            set { _BtnPlay = value; }
        }

        public IndvBtnInfo BtnFFwd
        {
            get { return _BtnFFwd; }
            set { _BtnFFwd = value; }
        }

        public IndvBtnInfo BtnRecord
        {
            get { return _BtnRecord; }
            set { _BtnRecord = value; }
        }

        public IndvBtnInfo BtnVolDn
        {
            get { return _BtnVolDn; }
            set { _BtnVolDn = value; }
        }

        public IndvBtnInfo BtnVolUp
        {
            get { return _BtnVolUp; }
            set { _BtnVolUp = value; }
        }

        /// <summary>
        /// Must be set before the control paints or the thumb is used, since the paint, mouse and
        /// layout code all read it.
        /// </summary>
        public DragBtnInfo BtnDragBar
        {
            get { return _BtnDragBar; }
            set { _BtnDragBar = value; }
        }

        /// <summary>
        /// Switches the thumb between state 0 and state 3. In state 3 every mouse handler on the
        /// thumb returns early, and the repaint shows the disabled image column.
        /// </summary>
        public bool EnableBtnDragBar
        {
            set
            {
                if (value)
                {
                    BtnDragBar.iCurBtnState = 0;
                }
                else
                {
                    BtnDragBar.iCurBtnState = 3;
                    // A drag cut off here gets no release, so it ends now.
                    m_bDragBarClicked = false;
                }
                DragBarPanel.Invalidate();
            }
        }

        /// <summary>
        /// The setter moves the thumb without raising DragBarPosChanged_Event, so the host can
        /// follow playback without its own handler being called back; only a mouse release raises
        /// the event.
        /// </summary>
        public int DragBarPosition
        {
            get
            {
                return BtnDragBar.iCurVal;
            }
            set
            {
                BtnDragBar.iCurVal = value;
                // While the user drags, the thumb stays under the pointer until the release.
                if (!m_bDragBarClicked)
                {
                    UpdateDragBarPosition();
                }
            }
        }

        /// <summary>
        /// Decides at RenderGUIResource time whether the fast-forward button is created, and
        /// UpdateGUIResource reads it again for layout. It must therefore not become true after
        /// rendering unless BtnFFwd.BtnCtrl already exists.
        /// </summary>
        public bool DisplayFFRWBtn
        {
            set { _bDisplayFFRWBtn = value; }
        }

        public bool DisplayRadioBtn
        {
            get { return _bDisplayRadioBtn; }
            set { _bDisplayRadioBtn = value; }
        }

        /// <summary>
        /// Enables or disables only the level button currently shown (index 0 until VolLevel is
        /// first set); the other six keep their state. The controls must already exist from
        /// RenderGUIResource.
        /// </summary>
        public bool EnableVolumeBtn
        {
            set
            {
                IndvBtnInfo aInfo = BtnVolLevels[_iCurrVolLevel];

                aInfo.BtnCtrl.Enabled = value;
            }
        }
        /// <summary>
        /// Clamps into the seven-button range 0..6 before showing a button: -3 shows level 0 and 9
        /// shows level 6.
        /// </summary>
        public int VolLevel
        {
            set
            {
                int iLevel = value;

                if (value < 0)
                {
                    iLevel = 0;
                }
                else if (iLevel >= 7)
                {
                    iLevel = 6;
                }

                SetVolLevelBtn(iLevel);
            }
        }

        /// <summary>
        /// Seven entries by default, all null until the host fills them. UpdateGUIResource indexes
        /// 0..6 directly, so a replacement array needs at least seven non-null entries.
        /// </summary>
        public IndvBtnInfo[] BtnVolLevels
        {
            get { return _BtnVolLevel; }
            set { _BtnVolLevel = value; }
        }

        public IndvBtnInfo BtnAudioMode
        {
            get { return _BtnAudioMode; }
            set { _BtnAudioMode = value; }
        }

        public IndvBtnInfo BtnSetting
        {
            get { return _BtnSetting; }
            set { _BtnSetting = value; }
        }

        public IndvBtnInfo BtnGuide
        {
            get { return _BtnGuide; }
            set { _BtnGuide = value; }
        }

        public IndvBtnInfo BtnAudioModeLong
        {
            get { return _BtnAudioModeLong; }
            set { _BtnAudioModeLong = value; }
        }

        public IndvBtnInfo BtnSettingLong
        {
            get { return _BtnSettingLong; }
            set { _BtnSettingLong = value; }
        }

        public IndvBtnInfo BtnGuideLong
        {
            get { return _BtnGuideLong; }
            set { _BtnGuideLong = value; }
        }

        public IndvBtnInfo BtnSrcTV
        {
            get { return _BtnSrcTV; }
            set { _BtnSrcTV = value; }
        }

        public IndvBtnInfo BtnSrcRD
        {
            get { return _BtnSrcRD; }
            set { _BtnSrcRD = value; }
        }

        public IndvBtnInfo BtnChnDn
        {
            get { return _BtnChnDn; }
            set { _BtnChnDn = value; }
        }

        public IndvBtnInfo BtnChn
        {
            get { return _BtnChn; }
            set { _BtnChn = value; }
        }

        public IndvBtnInfo BtnChnUp
        {
            get { return _BtnChnUp; }
            set { _BtnChnUp = value; }
        }
        #endregion

        #region Inner Methods
        /// <summary>
        /// Walks the level buttons with a running index and makes only the one at iLevel visible,
        /// hiding the rest. All seven sit at the same spot, so this swaps which level image is
        /// seen. An index outside the array hides all of them and leaves _iCurrVolLevel unchanged.
        /// </summary>
        private void SetVolLevelBtn(int iLevel)
        {
            int iIndexCnt = 0;

            foreach(IndvBtnInfo aInfo in BtnVolLevels)
            {
                if (iIndexCnt == iLevel)
                {
                    _iCurrVolLevel = iIndexCnt;
                    aInfo.BtnCtrl.Visible = true;
                }
                else
                {
                    aInfo.BtnCtrl.Visible = false;
                }

                iIndexCnt += 1;
            }
        }
        #endregion

        #region GUI Resource Management
        /// <summary>
        /// Builds the visible strip from the host's descriptions. It must run after those
        /// descriptions, BodyBkgndBitmap and DisplayFFRWBtn are set. Each call creates a new set of
        /// buttons and adds them to the body panel without removing earlier ones, and it always
        /// returns true.
        /// </summary>
        public bool RenderGUIResource()
        {
            #region Header
            HeaderBasePanel.Height = iHEADER_BASEPANEL_HEIGHT;
            #endregion

            #region Body
            BodyBasePanel.BackgroundImage = BodyBkgndBitmap;
            // The body height follows the background bitmap, and the whole control is then resized
            // to the header height plus that.
            BodyBasePanel.Height = BodyBkgndBitmap.Height;
            BodyBasePanel.BackgroundImageLayout = ImageLayout.Tile;

            // Resize the entire height of control panel
            this.Height = iHEADER_BASEPANEL_HEIGHT + BodyBkgndBitmap.Height;
            #endregion

            #region Buttons
            // Tab order follows creation order. When fast-forward is skipped, every later button
            // gets an index one lower.
            int cnt = 0;
            BtnSkipFront.BtnCtrl = new TransButton.TransButton();
            BtnSkipFront.BtnCtrl.NumButtonState = BtnSkipFront.iNumBtnState;
            BtnSkipFront.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnSkipFront.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            // Every button starts at (0, 0); UpdateGUIResource places them at the end of this
            // method.
            BtnSkipFront.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnSkipFront.BtnCtrl.Size = BtnSkipFront.BtnSize;
            // Stores the command number as the button's text, so Btn_Click can recover it from the
            // sender.
            BtnSkipFront.BtnCtrl.Text = BtnSkipFront.iBtnCmd.ToString();
            BtnSkipFront.BtnCtrl.TabIndex = cnt;
            BtnSkipFront.BtnCtrl.UseVisualStyleBackColor = false;
            BtnSkipFront.BtnCtrl.SetBitmap(BtnSkipFront.bm_Btn);
            BtnSkipFront.BtnCtrl.SetRegion(BtnSkipFront.bm_Btn_Mask);
            BtnSkipFront.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnSkipFront.BtnCtrl);
            cnt += 1;

            BtnStop.BtnCtrl = new TransButton.TransButton();
            BtnStop.BtnCtrl.NumButtonState = BtnStop.iNumBtnState;
            BtnStop.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnStop.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnStop.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnStop.BtnCtrl.Size = BtnStop.BtnSize;
            BtnStop.BtnCtrl.Text = BtnStop.iBtnCmd.ToString();
            BtnStop.BtnCtrl.TabIndex = cnt;
            BtnStop.BtnCtrl.UseVisualStyleBackColor = false;
            BtnStop.BtnCtrl.SetBitmap(BtnStop.bm_Btn);
            BtnStop.BtnCtrl.SetRegion(BtnStop.bm_Btn_Mask);
            BtnStop.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnStop.BtnCtrl);
            cnt += 1;

            BtnPause.BtnCtrl = new TransButton.TransButton();
            BtnPause.BtnCtrl.NumButtonState = BtnPause.iNumBtnState;
            BtnPause.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnPause.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnPause.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnPause.BtnCtrl.Size = BtnPause.BtnSize;
            BtnPause.BtnCtrl.Text = BtnPause.iBtnCmd.ToString();
            BtnPause.BtnCtrl.TabIndex = cnt;
            BtnPause.BtnCtrl.UseVisualStyleBackColor = false;
            BtnPause.BtnCtrl.SetBitmap(BtnPause.bm_Btn);
            BtnPause.BtnCtrl.SetRegion(BtnPause.bm_Btn_Mask);
            BtnPause.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnPause.BtnCtrl);
            cnt += 1;

            BtnPlay.BtnCtrl = new TransButton.TransButton();
            BtnPlay.BtnCtrl.NumButtonState = BtnPlay.iNumBtnState;
            BtnPlay.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnPlay.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnPlay.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnPlay.BtnCtrl.Size = BtnPlay.BtnSize;
            BtnPlay.BtnCtrl.Text = BtnPlay.iBtnCmd.ToString();
            BtnPlay.BtnCtrl.TabIndex = cnt;
            BtnPlay.BtnCtrl.UseVisualStyleBackColor = false;
            BtnPlay.BtnCtrl.SetBitmap(BtnPlay.bm_Btn);
            BtnPlay.BtnCtrl.SetRegion(BtnPlay.bm_Btn_Mask);
            BtnPlay.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnPlay.BtnCtrl);
            cnt += 1;

            // Fast-forward is created only when DisplayFFRWBtn is already true; otherwise
            // BtnFFwd.BtnCtrl stays as the host left it.
            if (_bDisplayFFRWBtn)
            {
                BtnFFwd.BtnCtrl = new TransButton.TransButton();
                BtnFFwd.BtnCtrl.NumButtonState = BtnFFwd.iNumBtnState;
                BtnFFwd.BtnCtrl.AdjustImageLocation = new Point(0, 0);
                BtnFFwd.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                BtnFFwd.BtnCtrl.Location = new System.Drawing.Point(0, 0);
                BtnFFwd.BtnCtrl.Size = BtnFFwd.BtnSize;
                BtnFFwd.BtnCtrl.Text = BtnFFwd.iBtnCmd.ToString();
                BtnFFwd.BtnCtrl.TabIndex = cnt;
                BtnFFwd.BtnCtrl.UseVisualStyleBackColor = false;
                BtnFFwd.BtnCtrl.SetBitmap(BtnFFwd.bm_Btn);
                BtnFFwd.BtnCtrl.SetRegion(BtnFFwd.bm_Btn_Mask);
                BtnFFwd.BtnCtrl.Click += new System.EventHandler(Btn_Click);
                this.BodyBasePanel.Controls.Add(BtnFFwd.BtnCtrl);
                cnt += 1;
            }

            // Record follows play in creation and layout order, with or without fast-forward.
            BtnRecord.BtnCtrl = new TransButton.TransButton();
            BtnRecord.BtnCtrl.NumButtonState = BtnRecord.iNumBtnState;
            BtnRecord.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnRecord.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnRecord.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnRecord.BtnCtrl.Size = BtnRecord.BtnSize;
            BtnRecord.BtnCtrl.Text = BtnRecord.iBtnCmd.ToString();
            BtnRecord.BtnCtrl.TabIndex = cnt;
            BtnRecord.BtnCtrl.UseVisualStyleBackColor = false;
            BtnRecord.BtnCtrl.SetBitmap(BtnRecord.bm_Btn);
            BtnRecord.BtnCtrl.SetRegion(BtnRecord.bm_Btn_Mask);
            BtnRecord.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnRecord.BtnCtrl);
            cnt += 1;

            BtnVolDn.BtnCtrl = new TransButton.TransButton();
            BtnVolDn.BtnCtrl.NumButtonState = BtnVolDn.iNumBtnState;
            BtnVolDn.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnVolDn.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnVolDn.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnVolDn.BtnCtrl.Size = BtnVolDn.BtnSize;
            BtnVolDn.BtnCtrl.Text = BtnVolDn.iBtnCmd.ToString();
            BtnVolDn.BtnCtrl.TabIndex = cnt;
            BtnVolDn.BtnCtrl.UseVisualStyleBackColor = false;
            BtnVolDn.BtnCtrl.SetBitmap(BtnVolDn.bm_Btn);
            BtnVolDn.BtnCtrl.SetRegion(BtnVolDn.bm_Btn_Mask);
            BtnVolDn.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnVolDn.BtnCtrl);
            cnt += 1;

            // Level buttons are built like the others, but without a SetRegion call. All seven are
            // added even though SetVolLevelBtn shows one at a time.
            foreach (IndvBtnInfo aInfo in BtnVolLevels)
            {
                aInfo.BtnCtrl = new TransButton.TransButton();
                aInfo.BtnCtrl.NumButtonState = aInfo.iNumBtnState;
                aInfo.BtnCtrl.AdjustImageLocation = new Point(0, 0);
                aInfo.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                aInfo.BtnCtrl.Location = new System.Drawing.Point(0, 0);
                aInfo.BtnCtrl.Size = aInfo.BtnSize;
                aInfo.BtnCtrl.Text = aInfo.iBtnCmd.ToString();
                aInfo.BtnCtrl.TabIndex = cnt;
                aInfo.BtnCtrl.UseVisualStyleBackColor = false;
                aInfo.BtnCtrl.SetBitmap(aInfo.bm_Btn);
                aInfo.BtnCtrl.Click += new System.EventHandler(Btn_Click);
                this.BodyBasePanel.Controls.Add(aInfo.BtnCtrl);
                cnt += 1;
            }

            BtnVolUp.BtnCtrl = new TransButton.TransButton();
            BtnVolUp.BtnCtrl.NumButtonState = BtnVolUp.iNumBtnState;
            BtnVolUp.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnVolUp.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnVolUp.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnVolUp.BtnCtrl.Size = BtnVolUp.BtnSize;
            BtnVolUp.BtnCtrl.Text = BtnVolUp.iBtnCmd.ToString();
            BtnVolUp.BtnCtrl.TabIndex = cnt;
            BtnVolUp.BtnCtrl.UseVisualStyleBackColor = false;
            BtnVolUp.BtnCtrl.SetBitmap(BtnVolUp.bm_Btn);
            BtnVolUp.BtnCtrl.SetRegion(BtnVolUp.bm_Btn_Mask, new Point(BtnVolUp.bm_Btn_Mask.Width - 1, 0));
            BtnVolUp.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnVolUp.BtnCtrl);
            cnt += 1;

            BtnAudioMode.BtnCtrl = new TransButton.TransButton();
            BtnAudioMode.BtnCtrl.NumButtonState = BtnAudioMode.iNumBtnState;
            BtnAudioMode.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnAudioMode.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnAudioMode.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnAudioMode.BtnCtrl.Size = BtnAudioMode.BtnSize;
            BtnAudioMode.BtnCtrl.Text = BtnAudioMode.iBtnCmd.ToString();
            BtnAudioMode.BtnCtrl.TabIndex = cnt;
            BtnAudioMode.BtnCtrl.UseVisualStyleBackColor = false;
            BtnAudioMode.BtnCtrl.SetBitmap(BtnAudioMode.bm_Btn);
            BtnAudioMode.BtnCtrl.SetRegion(BtnAudioMode.bm_Btn_Mask);
            BtnAudioMode.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnAudioMode.BtnCtrl);
            cnt += 1;

            BtnSetting.BtnCtrl = new TransButton.TransButton();
            BtnSetting.BtnCtrl.NumButtonState = BtnSetting.iNumBtnState;
            BtnSetting.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnSetting.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnSetting.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnSetting.BtnCtrl.Size = BtnSetting.BtnSize;
            BtnSetting.BtnCtrl.Text = BtnSetting.iBtnCmd.ToString();
            BtnSetting.BtnCtrl.TabIndex = cnt;
            BtnSetting.BtnCtrl.UseVisualStyleBackColor = false;
            BtnSetting.BtnCtrl.SetBitmap(BtnSetting.bm_Btn);
            BtnSetting.BtnCtrl.SetRegion(BtnSetting.bm_Btn_Mask);
            BtnSetting.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnSetting.BtnCtrl);
            cnt += 1;

            BtnGuide.BtnCtrl = new TransButton.TransButton();
            BtnGuide.BtnCtrl.NumButtonState = BtnGuide.iNumBtnState;
            BtnGuide.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnGuide.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnGuide.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnGuide.BtnCtrl.Size = BtnGuide.BtnSize;
            BtnGuide.BtnCtrl.Text = BtnGuide.iBtnCmd.ToString();
            BtnGuide.BtnCtrl.TabIndex = cnt;
            BtnGuide.BtnCtrl.UseVisualStyleBackColor = false;
            BtnGuide.BtnCtrl.SetBitmap(BtnGuide.bm_Btn);
            BtnGuide.BtnCtrl.SetRegion(BtnGuide.bm_Btn_Mask);
            BtnGuide.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnGuide.BtnCtrl);
            cnt += 1;

            BtnSrcTV.BtnCtrl = new TransButton.TransButton();
            BtnSrcTV.BtnCtrl.NumButtonState = BtnSrcTV.iNumBtnState;
            BtnSrcTV.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnSrcTV.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnSrcTV.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnSrcTV.BtnCtrl.Size = BtnSrcTV.BtnSize;
            BtnSrcTV.BtnCtrl.Text = BtnSrcTV.iBtnCmd.ToString();
            BtnSrcTV.BtnCtrl.TabIndex = cnt;
            BtnSrcTV.BtnCtrl.UseVisualStyleBackColor = false;
            BtnSrcTV.BtnCtrl.SetBitmap(BtnSrcTV.bm_Btn);
            BtnSrcTV.BtnCtrl.SetRegion(BtnSrcTV.bm_Btn_Mask);
            BtnSrcTV.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnSrcTV.BtnCtrl);
            cnt += 1;

            BtnSrcRD.BtnCtrl = new TransButton.TransButton();
            BtnSrcRD.BtnCtrl.NumButtonState = BtnSrcRD.iNumBtnState;
            BtnSrcRD.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnSrcRD.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnSrcRD.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnSrcRD.BtnCtrl.Size = BtnSrcRD.BtnSize;
            BtnSrcRD.BtnCtrl.Text = BtnSrcRD.iBtnCmd.ToString();
            BtnSrcRD.BtnCtrl.TabIndex = cnt;
            BtnSrcRD.BtnCtrl.UseVisualStyleBackColor = false;
            BtnSrcRD.BtnCtrl.SetBitmap(BtnSrcRD.bm_Btn);
            BtnSrcRD.BtnCtrl.SetRegion(BtnSrcRD.bm_Btn_Mask);
            BtnSrcRD.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnSrcRD.BtnCtrl);
            cnt += 1;

            // The long variants of audio mode, setting and guide are created alongside the short
            // ones, and UpdateGUIResource places both sets; nothing in this class hides either
            // set.
            BtnAudioModeLong.BtnCtrl = new TransButton.TransButton();
            BtnAudioModeLong.BtnCtrl.NumButtonState = BtnAudioModeLong.iNumBtnState;
            BtnAudioModeLong.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnAudioModeLong.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnAudioModeLong.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnAudioModeLong.BtnCtrl.Size = BtnAudioModeLong.BtnSize;
            BtnAudioModeLong.BtnCtrl.Text = BtnAudioModeLong.iBtnCmd.ToString();
            BtnAudioModeLong.BtnCtrl.TabIndex = cnt;
            BtnAudioModeLong.BtnCtrl.UseVisualStyleBackColor = false;
            BtnAudioModeLong.BtnCtrl.SetBitmap(BtnAudioModeLong.bm_Btn);
            BtnAudioModeLong.BtnCtrl.SetRegion(BtnAudioModeLong.bm_Btn_Mask);
            BtnAudioModeLong.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnAudioModeLong.BtnCtrl);
            cnt += 1;

            BtnSettingLong.BtnCtrl = new TransButton.TransButton();
            BtnSettingLong.BtnCtrl.NumButtonState = BtnSettingLong.iNumBtnState;
            BtnSettingLong.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnSettingLong.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnSettingLong.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnSettingLong.BtnCtrl.Size = BtnSettingLong.BtnSize;
            BtnSettingLong.BtnCtrl.Text = BtnSettingLong.iBtnCmd.ToString();
            BtnSettingLong.BtnCtrl.TabIndex = cnt;
            BtnSettingLong.BtnCtrl.UseVisualStyleBackColor = false;
            BtnSettingLong.BtnCtrl.SetBitmap(BtnSettingLong.bm_Btn);
            BtnSettingLong.BtnCtrl.SetRegion(BtnSettingLong.bm_Btn_Mask);
            BtnSettingLong.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnSettingLong.BtnCtrl);
            cnt += 1;

            BtnGuideLong.BtnCtrl = new TransButton.TransButton();
            BtnGuideLong.BtnCtrl.NumButtonState = BtnGuideLong.iNumBtnState;
            BtnGuideLong.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnGuideLong.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnGuideLong.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnGuideLong.BtnCtrl.Size = BtnGuideLong.BtnSize;
            BtnGuideLong.BtnCtrl.Text = BtnGuideLong.iBtnCmd.ToString();
            BtnGuideLong.BtnCtrl.TabIndex = cnt;
            BtnGuideLong.BtnCtrl.UseVisualStyleBackColor = false;
            BtnGuideLong.BtnCtrl.SetBitmap(BtnGuideLong.bm_Btn);
            BtnGuideLong.BtnCtrl.SetRegion(BtnGuideLong.bm_Btn_Mask);
            BtnGuideLong.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnGuideLong.BtnCtrl);
            cnt += 1;

            BtnChnDn.BtnCtrl = new TransButton.TransButton();
            BtnChnDn.BtnCtrl.NumButtonState = BtnChnDn.iNumBtnState;
            BtnChnDn.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnChnDn.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnChnDn.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnChnDn.BtnCtrl.Size = BtnChnDn.BtnSize;
            BtnChnDn.BtnCtrl.Text = BtnChnDn.iBtnCmd.ToString();
            BtnChnDn.BtnCtrl.TabIndex = cnt;
            BtnChnDn.BtnCtrl.UseVisualStyleBackColor = false;
            BtnChnDn.BtnCtrl.SetBitmap(BtnChnDn.bm_Btn);
            BtnChnDn.BtnCtrl.SetRegion(BtnChnDn.bm_Btn_Mask);
            BtnChnDn.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnChnDn.BtnCtrl);
            cnt += 1;

            // Like the volume-level buttons, the channel button gets no SetRegion call.
            BtnChn.BtnCtrl = new TransButton.TransButton();
            BtnChn.BtnCtrl.NumButtonState = BtnChn.iNumBtnState;
            BtnChn.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnChn.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnChn.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnChn.BtnCtrl.Size = BtnChn.BtnSize;
            BtnChn.BtnCtrl.Text = BtnChn.iBtnCmd.ToString();
            BtnChn.BtnCtrl.TabIndex = cnt;
            BtnChn.BtnCtrl.UseVisualStyleBackColor = false;
            BtnChn.BtnCtrl.SetBitmap(BtnChn.bm_Btn);
            BtnChn.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnChn.BtnCtrl);
            cnt += 1;

            BtnChnUp.BtnCtrl = new TransButton.TransButton();
            BtnChnUp.BtnCtrl.NumButtonState = BtnChnUp.iNumBtnState;
            BtnChnUp.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            BtnChnUp.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
            BtnChnUp.BtnCtrl.Location = new System.Drawing.Point(0, 0);
            BtnChnUp.BtnCtrl.Size = BtnChnUp.BtnSize;
            BtnChnUp.BtnCtrl.Text = BtnChnUp.iBtnCmd.ToString();
            BtnChnUp.BtnCtrl.TabIndex = cnt;
            BtnChnUp.BtnCtrl.UseVisualStyleBackColor = false;
            BtnChnUp.BtnCtrl.SetBitmap(BtnChnUp.bm_Btn);
            BtnChnUp.BtnCtrl.SetRegion(BtnChnUp.bm_Btn_Mask, new Point(BtnChnUp.bm_Btn_Mask.Width - 1, 0));
            BtnChnUp.BtnCtrl.Click += new System.EventHandler(Btn_Click);
            this.BodyBasePanel.Controls.Add(BtnChnUp.BtnCtrl);
            cnt += 1;
            #endregion

            // Update GUI
            UpdateGUIResource();

            return true;
        }

        /// <summary>
        /// Positions every created button in two rows, centred inside the 320 x 66 area at
        /// BtnAreaLoc. It writes to each BtnCtrl, so RenderGUIResource must have run. The top row
        /// holds the transport buttons left to right, separated by UpperRowBtnGap. The lower row
        /// starts at the same left edge: volume down, the stacked level slot and volume up
        /// touching, then groups separated by LowerRowBtnGap.
        /// </summary>
        public void UpdateGUIResource()
        {
            #region Overall Vars
            Size sizeBtnCluster = new Size(0, 0);
            #endregion

            #region Layout Buttons
            if (_bDisplayFFRWBtn)
            {
                // Cluster width is taken from the top row only and includes a trailing gap after
                // the last button; the lower row is not measured.
                sizeBtnCluster.Width = BtnSkipFront.BtnSize.Width + UpperRowBtnGap +
                                                    BtnStop.BtnSize.Width + UpperRowBtnGap +
                                                    BtnPause.BtnSize.Width + UpperRowBtnGap +
                                                    BtnPlay.BtnSize.Width + UpperRowBtnGap +
                                                    BtnFFwd.BtnSize.Width + UpperRowBtnGap +
                                                    BtnRecord.BtnSize.Width + UpperRowBtnGap;
            }
            else
            {
                sizeBtnCluster.Width = BtnSkipFront.BtnSize.Width + UpperRowBtnGap +
                                                   BtnStop.BtnSize.Width + UpperRowBtnGap +
                                                   BtnPause.BtnSize.Width + UpperRowBtnGap +
                                                   BtnPlay.BtnSize.Width + UpperRowBtnGap +
                                                   BtnRecord.BtnSize.Width + UpperRowBtnGap;
            }

            // Row heights come from SkipFront and VolDn alone, so those two set the vertical
            // centring.
            sizeBtnCluster.Height = BtnSkipFront.BtnSize.Height + UpperLowerRowBtnGap +
                                                       BtnVolDn.BtnSize.Height;

            // Centres the cluster in the button area. For example, five 40-pixel buttons with
            // 2-pixel gaps give a width of 210, so X = BtnAreaLoc.X + 160 - 105; a height of 30 +
            // 7 + 24 = 61 gives Y = BtnAreaLoc.Y + 33 - 30.
            Point aLoc = new Point(BtnAreaLoc.X + ((BtnAreaSize.Width / 2) - (sizeBtnCluster.Width / 2)),
                                                    BtnAreaLoc.Y + ((BtnAreaSize.Height / 2) - (sizeBtnCluster.Height / 2)));

            BtnSkipFront.BtnCtrl.Location = aLoc;
            aLoc.X += BtnSkipFront.BtnSize.Width + iUpperRowBtnGap;

            BtnStop.BtnCtrl.Location = aLoc;
            aLoc.X += BtnStop.BtnSize.Width + iUpperRowBtnGap;

            BtnPause.BtnCtrl.Location = aLoc;
            aLoc.X += BtnPause.BtnSize.Width + iUpperRowBtnGap;

            BtnPlay.BtnCtrl.Location = aLoc;
            aLoc.X += BtnPlay.BtnSize.Width + iUpperRowBtnGap;

            if (_bDisplayFFRWBtn)
            {
                BtnFFwd.BtnCtrl.Location = aLoc;
                aLoc.X += BtnFFwd.BtnSize.Width + iUpperRowBtnGap;
            }

            BtnRecord.BtnCtrl.Location = aLoc;

            // The lower row starts at the same X as the top row, one top-row height plus
            // UpperLowerRowBtnGap lower.
            aLoc = new Point(BtnAreaLoc.X + ((BtnAreaSize.Width / 2) - (sizeBtnCluster.Width / 2)),
                                             BtnAreaLoc.Y + ((BtnAreaSize.Height / 2) - (sizeBtnCluster.Height / 2))
                                                                + BtnSkipFront.BtnSize.Height + UpperLowerRowBtnGap);

            BtnVolDn.BtnCtrl.Location = aLoc;
            aLoc.X += BtnVolDn.BtnSize.Width;
            int iIdx;
            // All seven level buttons share one location. SetVolLevelBtn shows only one of them,
            // so they act as a single slot as wide as entry 0.
            for(iIdx = 0;iIdx<7;iIdx++)
            {
                BtnVolLevels[iIdx].BtnCtrl.Location = aLoc;
            }
            aLoc.X += BtnVolLevels[0].BtnSize.Width;

            BtnVolUp.BtnCtrl.Location = aLoc;

            aLoc.X += BtnVolUp.BtnSize.Width + LowerRowBtnGap;

            // aLocLong tracks a second chain for the long variants. It starts where the short
            // audio-mode button starts but advances by the long buttons' widths, so long and short
            // buttons cover the same stretch of the row.
            Point aLocLong = aLoc;
            BtnAudioMode.BtnCtrl.Location = aLoc;
            BtnAudioModeLong.BtnCtrl.Location = aLoc;
            aLoc.X += BtnAudioMode.BtnSize.Width + LowerRowBtnGap;
            aLocLong.X += BtnAudioModeLong.BtnSize.Width + LowerRowBtnGap;

            BtnSetting.BtnCtrl.Location = aLoc;
            BtnSettingLong.BtnCtrl.Location = aLocLong;
            aLoc.X += BtnSetting.BtnSize.Width + LowerRowBtnGap;
            aLocLong.X += BtnSettingLong.BtnSize.Width + LowerRowBtnGap;

            BtnGuide.BtnCtrl.Location = aLoc;
            BtnGuideLong.BtnCtrl.Location = aLocLong;
            aLoc.X += BtnGuide.BtnSize.Width + LowerRowBtnGap;
            aLocLong.X += BtnGuideLong.BtnSize.Width + LowerRowBtnGap;

            // TV and radio source buttons share one slot. The channel group that follows is placed
            // after the short chain only, using the width of BtnSrcTV.
            BtnSrcTV.BtnCtrl.Location = aLoc;
            BtnSrcRD.BtnCtrl.Location = aLoc;
            aLoc.X += BtnSrcTV.BtnSize.Width + LowerRowBtnGap;

            // Channel down, channel and channel up touch each other, with no gap between them.
            BtnChnDn.BtnCtrl.Location = aLoc;
            aLoc.X += BtnChnDn.BtnSize.Width;

            BtnChn.BtnCtrl.Location = aLoc;
            aLoc.X += BtnChn.BtnSize.Width;

            BtnChnUp.BtnCtrl.Location = aLoc;
            #endregion
        }
        #endregion

        #region Inner Variables
        // Body
        private Bitmap _bm_Body_Bkg;

        /// <summary>
        /// Default spacing in pixels, exposed through the gap properties.
        /// </summary>
        private int iUpperRowBtnGap = 2;
        private int iLowerRowBtnGap = 2;
        private int iUpperLowerRowBtnGap = 7;

        /// <summary>
        /// Index of the level button last shown by SetVolLevelBtn; EnableVolumeBtn acts on it.
        /// </summary>
        private int _iCurrVolLevel;
        // Buttons
        private IndvBtnInfo _BtnSkipFront;
        private IndvBtnInfo _BtnFRwd;
        private IndvBtnInfo _BtnStop;
        private IndvBtnInfo _BtnPause;
        private IndvBtnInfo _BtnPlay;
        private IndvBtnInfo _BtnFFwd;
        private IndvBtnInfo _BtnRecord;
        private IndvBtnInfo _BtnVolDn;
        /// <summary>
        /// Fixed at seven slots; VolLevel clamps to 0..6 and UpdateGUIResource loops to 7 to match.
        /// </summary>
        private IndvBtnInfo[] _BtnVolLevel = new IndvBtnInfo[7];
        private IndvBtnInfo _BtnVolUp;
        private IndvBtnInfo _BtnAudioMode;
        private IndvBtnInfo _BtnSetting;
        private IndvBtnInfo _BtnGuide;
        private IndvBtnInfo _BtnAudioModeLong;
        private IndvBtnInfo _BtnSettingLong;
        private IndvBtnInfo _BtnGuideLong;
        private IndvBtnInfo _BtnSrcTV;
        private IndvBtnInfo _BtnSrcRD;
        private IndvBtnInfo _BtnChnDn;
        private IndvBtnInfo _BtnChn;
        private IndvBtnInfo _BtnChnUp;
        /// <summary>
        /// The box the button cluster is centred in: BodyBasePanel_Resize centres this box in the
        /// control, and UpdateGUIResource centres the buttons inside it.
        /// </summary>
        private readonly Size BtnAreaSize = new Size(320, 66);
        private Point BtnAreaLoc = new Point(0, 0);
        private DragBtnInfo _BtnDragBar;

        private bool _bDisplayFFRWBtn;
        private bool _bDisplayRadioBtn;

        private bool bLargeSizeMode;
        private bool bTVMode = true;

        // Msc
        private bool m_bDragBarClicked;
        /// <summary>
        /// Thumb offsets in HdrMiddlePanel pixels. Min and max bound the thumb's left edge, cur is
        /// its present left edge, and the click start is the grab point inside the thumb.
        /// </summary>
        private int m_iMinXOffset,m_iMaxXOffset,m_iCurXOffset,m_iClickStartXPos;
        
        // GUI Resource
        private const int iHEADER_BASEPANEL_HEIGHT = 17;
        #endregion
    }

    #region Evt Handler
    /// <summary>
    /// Receives the iBtnCmd of the clicked button.
    /// </summary>
    public delegate void BtnClicked_delegate(int iCmd);
    /// <summary>
    /// Receives the drag bar's new value after a mouse release.
    /// </summary>
    public delegate bool DragBarPosChanged_delegate(int iPos);
    #endregion

    #region Inner Class Related - Button Grouping
    /// <summary>
    /// Host-supplied description of one button. RenderGUIResource reads size, bitmaps, command and
    /// state count from it and fills in BtnCtrl.
    /// </summary>
    public class IndvBtnInfo
    {
        public TransButton.TransButton BtnCtrl;
        public Size BtnSize;
        public Bitmap bm_Btn;
        public Bitmap bm_Btn_Mask;
        /// <summary>
        /// iBtnCmd is the number BtnClicked_delegate reports; iNumBtnState becomes the control's
        /// NumButtonState.
        /// </summary>
        public int iBtnCmd, iNumBtnState;
        public IndvBtnInfo()
        {
        }
    }

    /// <summary>
    /// Describes the drag thumb: a horizontal image strip with one BtnSize cell per state, the
    /// current state index (used above as 0 normal, 2 hover, 3 disabled), and the value range its
    /// position maps to.
    /// </summary>
    public class DragBtnInfo
    {
        public int iNumBtnState;
        public int iCurBtnState;
        public Size BtnSize;
        public Bitmap bm_Btn;
        public Bitmap bm_Btn_Mask;

        // X-axis related (from left)
        public int iCurVal;
        public int iMinVal;
        /// <summary>
        /// Upper end of the value scale; the thumb's full travel maps onto 0..iMaxVal, and
        /// UpdateDragBarPosition divides by it, so it must not be 0.
        /// </summary>
        public int iMaxVal;
    }
    #endregion
}
