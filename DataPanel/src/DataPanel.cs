/*
 * A side panel control whose host first supplies bitmaps and button descriptions through
 * properties, then calls RenderGUIResource to build the tab, back and reload buttons and to lay
 * out the backgrounds and navigation bars. Setting CurrViewMode marks one tab button as selected,
 * shows the matching scrollable area and switches the bottom bar between the direction pad and the
 * reload bar. Clicks on the created buttons and on the pad reach the host as command numbers
 * through the single delegate given to SetBtnClickEvent. The cancel button calls the delegate
 * given to SetWaitCancelEvent. The pad is one picture, and the part pressed is found by reading a
 * colour-keyed mask bitmap at the mouse position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ControlPanel;

namespace DataPanel
{
    public partial class DataPanel : UserControl
    {
        #region Private Fields
        /// <summary>
        /// The single host callback for button and pad commands. SetBtnClickEvent replaces it, and
        /// while it is null every click is ignored.
        /// </summary>
        private BtnClicked_delegate BtnClicked_Event;
        /// <summary>
        /// The host callback for the cancel button, replaced by SetWaitCancelEvent; while it is
        /// null the button does nothing.
        /// </summary>
        private WaitCancel_delegate WaitCancel_Event;
        private ViewMode _CurrViewMode;

        private Bitmap _bm_TabBaseBkgnd;
        private Bitmap _bm_NaviBaseBkgnd;
        private Bitmap _bm_DataBodyBaseBkgnd;

        private IndvBtnInfo _TabBtn_TV;
        private IndvBtnInfo _TabBtn_Record;
        private IndvBtnInfo _TabBtn_Data;
        private IndvBtnInfo _BackBtn;
        private IndvBtnInfo _ReloadBtn;

        private Bitmap _bmNaviBtn_Norm;
        private Bitmap _bmNaviBtn_Mask;
        private Bitmap _bmNaviBtn_EnterPressed;
        private Bitmap _bmNaviBtn_UpPressed;
        private Bitmap _bmNaviBtn_DownPressed;
        private Bitmap _bmNaviBtn_LeftPressed;
        private Bitmap _bmNaviBtn_RightPressed;
        private Bitmap _bmNaviBarBase_In;
        private Bitmap _bmNaviBarBase_Out;

        /// <summary>
        /// Starts at 1 (pad shown) through the field itself, so the bars only follow it once
        /// NaviPanelType's setter runs, as RenderGUIResource does.
        /// </summary>
        private int _iNaviPanelType = 1;
        /// <summary>
        /// Command numbers sent by the pad, indexed 0 Enter, 1 Up, 2 Down, 3 Left, 4 Right; all are
        /// zero until the host sets them.
        /// </summary>
        private int[] _iNaviBtnCommandArr = new int[5];

        // Colours of the navigation pad mask bitmap
        private readonly Color clrKeyNavi_Enter = Color.FromArgb(255, 255, 255, 0);
        private readonly Color clrKeyNavi_Up = Color.FromArgb(255, 255, 64, 64);
        private readonly Color clrKeyNavi_Down = Color.FromArgb(255, 0, 0, 255);
        private readonly Color clrKeyNavi_Left = Color.FromArgb(255, 0, 255, 0);
        private readonly Color clrKeyNavi_Right = Color.FromArgb(255, 192, 192, 0);

        /// <summary>
        /// Pixel offsets from the left edge of the navigation bars, used by RenderGUIResource to
        /// place the pad, the back button and the reload button.
        /// </summary>
        private readonly int iNaviBtnDistFromLeft = 40;
        private readonly int iBackBtnDistFromLeft = 120;
        private readonly int iReloadBtnDistFromLeft = 120;
        #endregion

        #region Constructors
        public DataPanel()
        {
            InitializeComponent();
        }
        #endregion

        #region View Mode

        public ViewMode CurrViewMode
        {
            get { return _CurrViewMode; }
            // If any of the three tab infos is missing, the new mode is dropped and the old one
            // kept. Otherwise the chosen tab's BtnCtrl gets StaySelectedType 1 and the others 0.
            // The setter therefore needs RenderGUIResource to have created those buttons first;
            // ShowPanel then updates the areas.
            set
            {
                if (TabBtn_TV == null || TabBtn_Record == null || TabBtn_Data == null)
                {
                    return;
                }
                _CurrViewMode = value;
                if (_CurrViewMode == ViewMode.ViewMode_None)
                {
                    TabBtn_TV.BtnCtrl.StaySelectedType = 0;
                    TabBtn_Record.BtnCtrl.StaySelectedType = 0;
                    TabBtn_Data.BtnCtrl.StaySelectedType = 0;
                }
                else if (_CurrViewMode == ViewMode.ViewMode_TV)
                {
                    TabBtn_TV.BtnCtrl.StaySelectedType = 1;
                    TabBtn_Record.BtnCtrl.StaySelectedType = 0;
                    TabBtn_Data.BtnCtrl.StaySelectedType = 0;
                }
                else if (_CurrViewMode == ViewMode.ViewMode_Record)
                {
                    TabBtn_TV.BtnCtrl.StaySelectedType = 0;
                    TabBtn_Record.BtnCtrl.StaySelectedType = 1;
                    TabBtn_Data.BtnCtrl.StaySelectedType = 0;
                }
                else if (_CurrViewMode == ViewMode.ViewMode_Data)
                {
                    TabBtn_TV.BtnCtrl.StaySelectedType = 0;
                    TabBtn_Record.BtnCtrl.StaySelectedType = 0;
                    TabBtn_Data.BtnCtrl.StaySelectedType = 1;
                }
                ShowPanel(_CurrViewMode);
            }
        }

        /// <summary>
        /// Shows exactly one data area for a mode, or none for ViewMode_None. Only the data view
        /// gets the pad (type 1); every other mode gets the reload bar (type 2). A mode outside
        /// these four changes nothing.
        /// </summary>
        private void ShowPanel(ViewMode mode)
        {
            if (mode == ViewMode.ViewMode_None)
            {
                DataArea_TV.Visible = false;
                DataArea_Record.Visible = false;
                DataArea_Data.Visible = false;
                NaviPanelType = 2;
            }
            else if (mode == ViewMode.ViewMode_TV)
            {
                DataArea_TV.Visible = true;
                DataArea_Record.Visible = false;
                DataArea_Data.Visible = false;
                NaviPanelType = 2;
            }
            else if (mode == ViewMode.ViewMode_Record)
            {
                DataArea_TV.Visible = false;
                DataArea_Record.Visible = true;
                DataArea_Data.Visible = false;
                NaviPanelType = 2;
            }
            else if (mode == ViewMode.ViewMode_Data)
            {
                DataArea_TV.Visible = false;
                DataArea_Record.Visible = false;
                DataArea_Data.Visible = true;
                NaviPanelType = 1;
            }
        }

        /// <summary>
        /// Forwards a scroll request to the area of the given mode whether or not that area is
        /// visible; ViewMode_None or any other value does nothing.
        /// </summary>
        public void ScrollDataPanel(ViewMode mode, ScrollEventType type)
        {
            if (mode == ViewMode.ViewMode_TV)
            {
                DataArea_TV.performScrollVertical(type);
            }
            else if (mode == ViewMode.ViewMode_Record)
            {
                DataArea_Record.performScrollVertical(type);
            }
            else if (mode == ViewMode.ViewMode_Data)
            {
                DataArea_Data.performScrollVertical(type);
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Only one handler is kept: a later call replaces the earlier one, and passing null turns
        /// the clicks off.
        /// </summary>
        public void SetBtnClickEvent(BtnClicked_delegate bcd)
        {
            BtnClicked_Event = bcd;
        }

        public void SetWaitCancelEvent(WaitCancel_delegate wcd)
        {
            WaitCancel_Event = wcd;
        }

        /// <summary>
        /// Shared Click handler for every button built by CreateButton, which stores the command
        /// number in the button's Text. The text is parsed back to an int here, so a button whose
        /// Text is not a number must not be attached to this handler.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            if (BtnClicked_Event != null)
            {
                BtnClicked_Event(Convert.ToInt32(button.Text));
            }
        }

        /// <summary>
        /// Shows the pressed image of the part under the mouse by reading the mask pixel at the
        /// same coordinates, so the mask has to line up with the normal bitmap whose size the
        /// picture box takes. A pixel matching none of the key colours leaves the image as it is.
        /// Color equality also compares naming state, but GetPixel and FromArgb both give unnamed
        /// colours, so only the ARGB values decide.
        /// </summary>
        private void NaviBtn_PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            Color pixel = NaviBtn_Mask_Bitmap.GetPixel(e.X, e.Y);
            if (pixel == clrKeyNavi_Enter)
            {
                NaviBtn_PictureBox.BackgroundImage = NaviBtn_EnterPressed_Bitmap;
            }
            else if (pixel == clrKeyNavi_Up)
            {
                NaviBtn_PictureBox.BackgroundImage = NaviBtn_UpPressed_Bitmap;
            }
            else if (pixel == clrKeyNavi_Down)
            {
                NaviBtn_PictureBox.BackgroundImage = NaviBtn_DownPressed_Bitmap;
            }
            else if (pixel == clrKeyNavi_Left)
            {
                NaviBtn_PictureBox.BackgroundImage = NaviBtn_LeftPressed_Bitmap;
            }
            else if (pixel == clrKeyNavi_Right)
            {
                NaviBtn_PictureBox.BackgroundImage = NaviBtn_RightPressed_Bitmap;
            }
        }

        /// <summary>
        /// The normal image is restored before any check, so the pressed look clears even when no
        /// handler is set or the release is outside the pad.
        /// </summary>
        private void NaviBtn_PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            NaviBtn_PictureBox.BackgroundImage = NaviBtn_Norm_Bitmap;
            if (BtnClicked_Event == null)
            {
                return;
            }
            // Ignore a release outside the mask bitmap
            if (e.X < 0 || e.Y < 0 || e.X >= NaviBtn_Mask_Bitmap.Width || e.Y >= NaviBtn_Mask_Bitmap.Height)
            {
                return;
            }

            // The mouse is captured while a button is held, so releasing after dragging off the
            // pad can report negative or too large coordinates, which GetPixel would reject; the
            // check above keeps them away.
            Color pixel = NaviBtn_Mask_Bitmap.GetPixel(e.X, e.Y);
            // The part under the release point decides the command, not the part pressed: pressing
            // Up and releasing on Left sends NaviBtnCmdArr[3]. A pixel of no key colour sends
            // nothing. NaviBtnCmdArr needs at least five entries.
            if (pixel == clrKeyNavi_Enter)
            {
                BtnClicked_Event(NaviBtnCmdArr[0]);
            }
            else if (pixel == clrKeyNavi_Up)
            {
                BtnClicked_Event(NaviBtnCmdArr[1]);
            }
            else if (pixel == clrKeyNavi_Down)
            {
                BtnClicked_Event(NaviBtnCmdArr[2]);
            }
            else if (pixel == clrKeyNavi_Left)
            {
                BtnClicked_Event(NaviBtnCmdArr[3]);
            }
            else if (pixel == clrKeyNavi_Right)
            {
                BtnClicked_Event(NaviBtnCmdArr[4]);
            }
        }

        private void CancelWaitButton_Click(object sender, EventArgs e)
        {
            if (WaitCancel_Event != null)
            {
                WaitCancel_Event();
            }
        }

        #endregion

        #region Properties

        public Bitmap TabBaseBkgndBitmap
        {
            get { return _bm_TabBaseBkgnd; }
            set { _bm_TabBaseBkgnd = value; }
        }

        public Bitmap NaviBaseBkgndBitmap
        {
            get { return _bm_NaviBaseBkgnd; }
            set { _bm_NaviBaseBkgnd = value; }
        }

        public Bitmap DataBodyBaseBkgndBitmap
        {
            get { return _bm_DataBodyBaseBkgnd; }
            set { _bm_DataBodyBaseBkgnd = value; }
        }

        public Bitmap NaviBtn_Norm_Bitmap
        {
            get { return _bmNaviBtn_Norm; }
            set { _bmNaviBtn_Norm = value; }
        }

        public Bitmap NaviBtn_Mask_Bitmap
        {
            get { return _bmNaviBtn_Mask; }
            set { _bmNaviBtn_Mask = value; }
        }

        public Bitmap NaviBtn_EnterPressed_Bitmap
        {
            get { return _bmNaviBtn_EnterPressed; }
            set { _bmNaviBtn_EnterPressed = value; }
        }

        public Bitmap NaviBtn_UpPressed_Bitmap
        {
            get { return _bmNaviBtn_UpPressed; }
            set { _bmNaviBtn_UpPressed = value; }
        }

        public Bitmap NaviBtn_DownPressed_Bitmap
        {
            get { return _bmNaviBtn_DownPressed; }
            set { _bmNaviBtn_DownPressed = value; }
        }

        public Bitmap NaviBtn_LeftPressed_Bitmap
        {
            get { return _bmNaviBtn_LeftPressed; }
            set { _bmNaviBtn_LeftPressed = value; }
        }

        public Bitmap NaviBtn_RightPressed_Bitmap
        {
            get { return _bmNaviBtn_RightPressed; }
            set { _bmNaviBtn_RightPressed = value; }
        }

        public Bitmap NaviBar_Base_In_Bitmap
        {
            get { return _bmNaviBarBase_In; }
            set { _bmNaviBarBase_In = value; }
        }

        public Bitmap NaviBar_Base_Out_Bitmap
        {
            get { return _bmNaviBarBase_Out; }
            set { _bmNaviBarBase_Out = value; }
        }

        public IndvBtnInfo TabBtn_TV
        {
            get { return _TabBtn_TV; }
            set { _TabBtn_TV = value; }
        }

        public IndvBtnInfo TabBtn_Record
        {
            get { return _TabBtn_Record; }
            set { _TabBtn_Record = value; }
        }

        public IndvBtnInfo TabBtn_Data
        {
            get { return _TabBtn_Data; }
            set { _TabBtn_Data = value; }
        }

        public IndvBtnInfo Button_Back
        {
            get { return _BackBtn; }
            set { _BackBtn = value; }
        }

        public IndvBtnInfo Button_Reload
        {
            get { return _ReloadBtn; }
            set { _ReloadBtn = value; }
        }

        /// <summary>
        /// The setter stores the given array itself, and the pad reads indexes 0 to 4 from it on
        /// every release.
        /// </summary>
        public int[] NaviBtnCmdArr
        {
            get { return _iNaviBtnCommandArr; }
            set { _iNaviBtnCommandArr = value; }
        }

        /// <summary>
        /// The getter checks the label and the bar but not the cancel button. Each set recentres
        /// the bar and the cancel button on the TV area's client width and aligns the label's left
        /// edge with the bar, so setting it again after a resize recentres them. Example: a client
        /// width of 181 and a bar width of 100 give 90 - 50 = 40; the 75 wide button gives 90 - 37
        /// = 53 with integer division.
        /// </summary>
        public bool ShowWaitMessage
        {
            get { return WaitMsgLabel.Visible || WaitProgressBar.Visible; }
            set
            {
                WaitMsgLabel.Visible = value;
                WaitProgressBar.Visible = value;
                CancelWaitButton.Visible = value;

                // Center the wait controls horizontally in the TV list area
                WaitProgressBar.Location = new Point(DataArea_TV.ClientSize.Width / 2 - WaitProgressBar.Size.Width / 2, WaitProgressBar.Location.Y);
                WaitMsgLabel.Location = new Point(WaitProgressBar.Location.X, WaitMsgLabel.Location.Y);
                CancelWaitButton.Location = new Point(DataArea_TV.ClientSize.Width / 2 - CancelWaitButton.Size.Width / 2, CancelWaitButton.Location.Y);
            }
        }

        /// <summary>
        /// Writes straight to ProgressBar.Value, which throws ArgumentOutOfRangeException outside
        /// the bar's Minimum to Maximum range; the designer leaves those at their defaults of 0 and
        /// 100.
        /// </summary>
        public int WaitProgressLevel
        {
            get { return WaitProgressBar.Value; }
            set { WaitProgressBar.Value = value; }
        }

        public CustomAutoScrollPanel.ScrollablePanel TVListAreaPanelCtrl
        {
            get { return DataArea_TV; }
        }

        public CustomAutoScrollPanel.ScrollablePanel RecordListAreaPanelCtrl
        {
            get { return DataArea_Record; }
        }

        public CustomAutoScrollPanel.ScrollablePanel DataAreaPanelCtrl
        {
            get { return DataArea_Data; }
        }

        /// <summary>
        /// Reading Handle creates the area's window handle if it does not exist yet; the same holds
        /// for the two handles below.
        /// </summary>
        public IntPtr TVListAreaHandle
        {
            get { return DataArea_TV.Handle; }
        }

        public IntPtr RecordListAreaHandle
        {
            get { return DataArea_Record.Handle; }
        }

        public IntPtr DataAreaHandle
        {
            get { return DataArea_Data.Handle; }
        }

        /// <summary>1 - navigation pad, otherwise reload bar.</summary>
        public int NaviPanelType
        {
            get { return _iNaviPanelType; }
            // Only 1 shows the pad. Any other value, including the 2 that ShowPanel uses, shows
            // the reload bar. The value is stored as given.
            set
            {
                _iNaviPanelType = value;
                if (_iNaviPanelType == 1)
                {
                    if (NavigationPanel_Reload != null)
                    {
                        NavigationPanel_Reload.Visible = false;
                    }
                    if (NavigationPanel_Navi != null)
                    {
                        NavigationPanel_Navi.Visible = true;
                    }
                }
                else
                {
                    if (NavigationPanel_Reload != null)
                    {
                        NavigationPanel_Reload.Visible = true;
                    }
                    if (NavigationPanel_Navi != null)
                    {
                        NavigationPanel_Navi.Visible = false;
                    }
                }
            }
        }

        #endregion

        #region Support Functions

        /// <summary>
        /// Must run after all bitmaps and button infos are assigned, because it reads their sizes;
        /// it always returns true. The bars are sized before the pad and the buttons because those
        /// are centred vertically on NavigationPanel_Navi.Height and NavigationPanel_Reload.Height.
        /// </summary>
        public bool RenderGUIResource()
        {
            // Backgrounds
            TabPanel.BackgroundImage = TabBaseBkgndBitmap;
            TabPanel.BackgroundImageLayout = ImageLayout.Tile;
            NavigationPanel.BackgroundImage = NaviBaseBkgndBitmap;
            NavigationPanel.BackgroundImageLayout = ImageLayout.Tile;
            NavigationPanel.Height = NaviBaseBkgndBitmap.Height;
            DataBodyBasePanel.BackgroundImage = DataBodyBaseBkgndBitmap;
            DataBodyBasePanel.BackgroundImageLayout = ImageLayout.Tile;

            // Navigation bars
            NavigationPanel_Navi.Dock = DockStyle.Right;
            NavigationPanel_Navi.BackgroundImage = NaviBar_Base_Out_Bitmap;
            NavigationPanel_Navi.Size = new Size(NaviBar_Base_Out_Bitmap.Width, NaviBar_Base_Out_Bitmap.Height);
            NavigationPanel_Reload.Dock = DockStyle.Right;
            NavigationPanel_Reload.BackgroundImage = NaviBar_Base_In_Bitmap;
            NavigationPanel_Reload.Size = new Size(NaviBar_Base_In_Bitmap.Width, NaviBar_Base_In_Bitmap.Height);
            // Reapplies the stored type so that exactly one bar is visible after the layout
            // changes above.
            NaviPanelType = NaviPanelType;

            // Navigation pad
            NaviBtn_PictureBox.BackgroundImage = NaviBtn_Norm_Bitmap;
            NaviBtn_PictureBox.Width = NaviBtn_Norm_Bitmap.Width;
            NaviBtn_PictureBox.Height = NaviBtn_Norm_Bitmap.Height;
            // Centres the pad vertically: a bar height of 63 and a pad height of 36 give 31 - 18 =
            // 13.
            NaviBtn_PictureBox.Location = new Point(iNaviBtnDistFromLeft, NavigationPanel_Navi.Height / 2 - NaviBtn_PictureBox.Height / 2);

            // Back and reload buttons
            CreateButton(Button_Back, new Point(iBackBtnDistFromLeft, NavigationPanel_Navi.Height / 2 - Button_Back.BtnSize.Height / 2), 0, NavigationPanel_Navi);
            CreateButton(Button_Reload, new Point(iReloadBtnDistFromLeft, NavigationPanel_Reload.Height / 2 - Button_Reload.BtnSize.Height / 2), 0, NavigationPanel_Reload);

            // Tab buttons, stacked vertically
            int tabHeight = TabBtn_TV.BtnSize.Height;
            CreateButton(TabBtn_TV, new Point(0, 0), 0, TabPanel);
            CreateButton(TabBtn_Record, new Point(0, tabHeight), 1, TabPanel);
            CreateButton(TabBtn_Data, new Point(0, tabHeight * 2), 2, TabPanel);

            return true;
        }

        /// <summary>
        /// Builds a new TransButton for the info and stores it in info.BtnCtrl, which CurrViewMode
        /// later reads. The command number goes into Text because Btn_Click reads it from there,
        /// and the button is then added to the given parent.
        /// </summary>
        private void CreateButton(IndvBtnInfo info, Point location, int tabIndex, Control parent)
        {
            info.BtnCtrl = new TransButton.TransButton();
            info.BtnCtrl.NumButtonState = info.iNumBtnState;
            info.BtnCtrl.AdjustImageLocation = new Point(0, 0);
            info.BtnCtrl.BackColor = Color.Transparent;
            info.BtnCtrl.Location = location;
            info.BtnCtrl.Size = info.BtnSize;
            info.BtnCtrl.Text = info.iBtnCmd.ToString();
            info.BtnCtrl.TabIndex = tabIndex;
            info.BtnCtrl.UseVisualStyleBackColor = false;
            info.BtnCtrl.SetBitmap(info.bm_Btn);
            info.BtnCtrl.SetRegion(info.bm_Btn_Mask);
            info.BtnCtrl.Click += new EventHandler(Btn_Click);
            parent.Controls.Add(info.BtnCtrl);
        }

        #endregion
    }

    /// <summary>
    /// The areas the tabs show, in the order the tabs stand.
    /// </summary>
    public enum ViewMode
    {
        ViewMode_None,
        ViewMode_TV,
        ViewMode_Record,
        ViewMode_Data
    }

    /// <summary>
    /// Called with no arguments when the wait message's cancel button is clicked.
    /// </summary>
    public delegate void WaitCancel_delegate();
}
