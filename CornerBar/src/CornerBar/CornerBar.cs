/*
 * Builds a window title or footer strip from three docked panels: the outer two are sized to
 * end-piece bitmaps and the middle one tiles a centre bitmap. The host first assigns the bitmaps,
 * IsTopBar and ButtonGap, plus five IndvBtnInfo records for a top bar. It then calls
 * RenderGUIResource once, which sizes the panels, creates the TransButton controls and places the
 * logos. UpdateGUIResource later re-places those same controls from the right edge of CenterPanel,
 * reusing the button size measured into _cBtnSize. Clicks travel from each TransButton to
 * Btn_Click, which passes the command number to the host's delegate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CornerBar
{
    /// <summary>
    /// Callback the host registers through SetBtnClickEvent; its argument is the iBtnCmd of the
    /// clicked button.
    /// </summary>
    public delegate void BtnClicked_delegate(int iBtnCmd);

    /// <summary>
    /// Describes one bar button: the command number reported on click, a horizontal strip of state
    /// frames, a mask bitmap whose key colour marks the cut-away area, and the TransButton that
    /// RenderGUIResource creates from them.
    /// </summary>
    public class IndvBtnInfo
    {
        public int iBtnCmd = 0;
        public Bitmap bm_Btn = null;
        public Bitmap bm_Btn_Mask = null;
        /// <summary>
        /// Left null by the caller; RenderGUIResource fills it, and UpdateGUIResource dereferences
        /// it without a check.
        /// </summary>
        public TransButton.TransButton BtnCtrl = null;
    }
    //####################################################################
    public partial class CornerBar : UserControl
    {
        /// <summary>
        /// Chooses the layout: true builds the five buttons and a left logo, false builds no
        /// buttons and shows a second logo at the right.
        /// </summary>
        bool _bIsTopBar     = true;
        bool _bShowResizeBtn = true;
        /// <summary>
        /// Pixels between neighbouring buttons, and also the margin between a logo and the nearer
        /// edge of CenterPanel.
        /// </summary>
        int _iBtnGap = 2;

        IndvBtnInfo _BtnTopLeft = null;
        IndvBtnInfo _BtnTopRight = null;
        IndvBtnInfo _BtnBtmLeft = null;
        IndvBtnInfo _BtnBtmRight = null;
        IndvBtnInfo _BtnMinimize = null;
        IndvBtnInfo _BtnMaximize = null;
        IndvBtnInfo _BtnResizeUp = null;
        IndvBtnInfo _BtnResizeDn = null;
        IndvBtnInfo _BtnHelp = null;
        IndvBtnInfo _BtnExit = null;

        Bitmap _bm_Left = null;
        Bitmap _bm_Right = null;

        Bitmap _bm_Left_Mask = null;
        Bitmap _bm_Right_Mask = null;
        Bitmap _bm_Center = null;
        Bitmap _bm_Logo = null;
        Bitmap _bm_LogoEx = null;
        /// <summary>
        /// Size of one button face, measured in RenderGUIResource from the last strip it reads and
        /// reused for every button's size and position.
        /// </summary>
        System.Drawing.Size _cBtnSize = new System.Drawing.Size(0, 0);

        public CornerBar()
        {
            InitializeComponent();
        }

        #region Get / Set Methods
        /// <summary>
        /// Read by both RenderGUIResource and UpdateGUIResource, so it must be set before rendering
        /// and left unchanged afterwards.
        /// </summary>
        public bool IsTopBar
        {
            set { _bIsTopBar = value; }
            get { return _bIsTopBar; }
        }

        /// <summary>
        /// Required before RenderGUIResource: its height becomes the height of the whole bar and of
        /// all three panels.
        /// </summary>
        public Bitmap LeftBitmap
        {
            set { _bm_Left = value; }
            get { return _bm_Left;  }
        }

        public Bitmap RightBitmap
        {
            set { _bm_Right = value; }
            get { return _bm_Right; }
        }

        public Bitmap LeftBitmapMask
        {
            set { _bm_Left_Mask = value; }
            get { return _bm_Left_Mask; }
        }

        public Bitmap RightBitmapMask
        {
            set { _bm_Right_Mask = value; }
            get { return _bm_Right_Mask; }
        }
        public Bitmap CenterBitmap
        {
            set { _bm_Center = value; }
            get { return _bm_Center;  }
        }

        public Bitmap LogoBitmap
        {
            set { _bm_Logo = value; }
            get { return _bm_Logo;  }
        }

        public Bitmap LogoBitmapEx
        {
            set { _bm_LogoEx = value; }
            get { return _bm_LogoEx; }
        }

        public int ButtonGap
        {
            set { _iBtnGap = value; }
            get { return _iBtnGap; }
        }

        /// <summary>
        /// The top layout dereferences the Help, ResizeUp, ResizeDn, Minimize and Exit records and
        /// their bm_Btn and bm_Btn_Mask, so each must be assigned before RenderGUIResource when
        /// IsTopBar is true.
        /// </summary>
        public IndvBtnInfo TopLeftBtnInfo
        {
            set { _BtnTopLeft = value; }
            get { return _BtnTopLeft; }
        }
        public IndvBtnInfo TopRightBtnInfo
        {
            set { _BtnTopRight = value; }
            get { return _BtnTopRight; }
        }
        public IndvBtnInfo BtmLeftBtnInfo
        {
            set { _BtnBtmLeft = value; }
            get { return _BtnBtmLeft; }
        }
        public IndvBtnInfo BtmRightBtnInfo
        {
            set { _BtnBtmRight = value; }
            get { return _BtnBtmRight; }
        }
        public IndvBtnInfo MaximizeBtnInfo
        {
            set { _BtnMaximize = value; }
            get { return _BtnMaximize; }
        }
        public IndvBtnInfo MinimizeBtnInfo
        {
            set { _BtnMinimize = value; }
            get { return _BtnMinimize; }
        }
        public IndvBtnInfo ResizeUpBtnInfo
        {
            set { _BtnResizeUp = value; }
            get { return _BtnResizeUp; }
        }
        public IndvBtnInfo ResizeDnBtnInfo
        {
            set { _BtnResizeDn = value; }
            get { return _BtnResizeDn; }
        }

        public IndvBtnInfo HelpBtnInfo
        {
            set { _BtnHelp = value; }
            get { return _BtnHelp; }
        }

        public IndvBtnInfo ExitBtnInfo
        {
            set { _BtnExit = value; }
            get { return _BtnExit; }
        }

        /// <summary>
        /// The setter runs UpdateGUIResource at once, which needs the buttons RenderGUIResource
        /// creates, so assign it after rendering.
        /// </summary>
        public bool ShowResizeBtn
        {
            set { _bShowResizeBtn = value; UpdateGUIResource(); }
            get { return _bShowResizeBtn; }
        }
        
        /// <summary>
        /// Re-places existing controls against the current CenterPanel width; the positions are
        /// plain coordinates, so this must run again after the bar is resized to keep the buttons
        /// at the right edge. In the top layout, slot k from the right (Exit is 0) sits at x =
        /// Width - ((k+1) * button width + k * gap): with CenterPanel 272 wide, 20 pixel buttons
        /// and gap 2, Exit lands at 252, Minimize at 230, the resize pair at 208 and Help at 186.
        /// </summary>
        public void UpdateGUIResource()
        {
            if (this.IsTopBar)
            {
                int iCurBtnCount = 1;
                if (ExitBtnInfo != null)
                {
                    // Flush with the right edge; vertical centring uses integer halves, so a 30
                    // high bar and an 18 high button give y = 15 - 9 = 6.
                    ExitBtnInfo.BtnCtrl.Location = new Point(CenterPanel.Width - _cBtnSize.Width, (this.Height / 2) - _cBtnSize.Height / 2);
                } 

                if (MinimizeBtnInfo != null)
                {
                    MinimizeBtnInfo.BtnCtrl.Location = new Point(CenterPanel.Width - (_cBtnSize.Width * (iCurBtnCount + 1) + (ButtonGap * iCurBtnCount)), (this.Height / 2) - _cBtnSize.Height / 2);
                }

                // The resize pair is hidden with its slot, and shown again with it.
                if (ResizeUpBtnInfo != null)
                {
                    ResizeUpBtnInfo.BtnCtrl.Visible = _bShowResizeBtn;
                }

                if (ResizeDnBtnInfo != null)
                {
                    ResizeDnBtnInfo.BtnCtrl.Visible = _bShowResizeBtn;
                }

                if (_bShowResizeBtn)
                {
                    iCurBtnCount++;
                    if (ResizeUpBtnInfo != null)
                    {
                        // ResizeUp and ResizeDn share slot 2, one placed exactly over the other.
                        ResizeUpBtnInfo.BtnCtrl.Location = new Point(CenterPanel.Width - (_cBtnSize.Width * (iCurBtnCount + 1) + (ButtonGap * iCurBtnCount)), (this.Height / 2) - _cBtnSize.Height / 2);
                    }

                    if (ResizeDnBtnInfo != null)
                    {
                        ResizeDnBtnInfo.BtnCtrl.Location = new Point(CenterPanel.Width - (_cBtnSize.Width * (iCurBtnCount + 1) + (ButtonGap * iCurBtnCount)), (this.Height / 2) - _cBtnSize.Height / 2);
                    }
                }

                // Help takes slot 3 when the resize pair is shown and slot 2 otherwise, moving
                // into the space the pair would use.
                iCurBtnCount++;
                if (HelpBtnInfo != null)
                {
                    HelpBtnInfo.BtnCtrl.Location = new Point(CenterPanel.Width - (_cBtnSize.Width * (iCurBtnCount + 1) + (ButtonGap * iCurBtnCount)), (this.Height / 2) - _cBtnSize.Height / 2);
                }

                Logo_PixBoxEx.Visible = false;
            }
            else
            {
                if (Logo_PixBoxEx != null && LogoBitmapEx != null)
                {
                    // Right-aligned: its right edge ends ButtonGap pixels before the right edge of
                    // CenterPanel.
                    Logo_PixBoxEx.Location = new System.Drawing.Point(CenterPanel.Width - ButtonGap - LogoBitmapEx.Width, (this.Height / 2) - Logo_PixBoxEx.Height / 2);
                }
            }
        }

        /// <summary>
        /// One-time build of the bar from the assigned bitmaps and records; calling it again adds
        /// another set of buttons and click handlers to CenterPanel. LeftBitmap, RightBitmap and,
        /// in the top layout, every button record and bitmap must be non-null, or a
        /// NullReferenceException escapes; on success it always returns true.
        /// </summary>
        public bool RenderGUIResource()
        {
            this.Height = LeftBitmap.Height;

            LeftPanel.Width = LeftBitmap.Width;
            LeftPanel.Height = LeftBitmap.Height;
            LeftPanel.BackgroundImage = LeftBitmap;

            RightPanel.Width = RightBitmap.Width;
            // The right piece takes the left piece's height, so both end bitmaps are expected to
            // be equally tall.
            RightPanel.Height = LeftBitmap.Height;
            RightPanel.BackgroundImage = RightBitmap;


            CenterPanel.Height = LeftBitmap.Height;
            CenterPanel.BackgroundImage = CenterBitmap;
            // Tiling repeats the centre bitmap across whatever width the Fill-docked panel
            // receives.
            CenterPanel.BackgroundImageLayout = ImageLayout.Tile;

            // Tab order follows creation: Help 0, ResizeUp 1, ResizeDn 2, Minimize 3, Exit 4.
            int iTabId = 0;

            if (IsTopBar)
            {
                #region Create Control of Buttons
                HelpBtnInfo.BtnCtrl = new TransButton.TransButton();
                // One face is the strip's width divided by the new button's NumButtonState, at the
                // full strip height; each later measurement overwrites this one.
                this._cBtnSize = new Size(HelpBtnInfo.bm_Btn.Width / HelpBtnInfo.BtnCtrl.NumButtonState, HelpBtnInfo.bm_Btn.Height);

                HelpBtnInfo.BtnCtrl.AdjustImageLocation = new System.Drawing.Point(0, 0);
                HelpBtnInfo.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                // Slot 3 from the right, the same formula UpdateGUIResource uses when the resize
                // pair is shown.
                HelpBtnInfo.BtnCtrl.Location = new System.Drawing.Point(CenterPanel.Width - (_cBtnSize.Width * 4 + ButtonGap * 3), (this.Height / 2) - _cBtnSize.Height / 2);
                HelpBtnInfo.BtnCtrl.Size = _cBtnSize;
                // The command number travels as the button's Text; Btn_Click parses it back, so it
                // must stay a plain integer string.
                HelpBtnInfo.BtnCtrl.Text = HelpBtnInfo.iBtnCmd.ToString();
                HelpBtnInfo.BtnCtrl.TabIndex = iTabId;
                HelpBtnInfo.BtnCtrl.UseVisualStyleBackColor = false;
                HelpBtnInfo.BtnCtrl.SetBitmap(HelpBtnInfo.bm_Btn);
                // Runs after Size is set because TransButton.SetRegion slices the mask into frames
                // of the button's Width and clips the control to the non-key pixels.
                HelpBtnInfo.BtnCtrl.SetRegion(HelpBtnInfo.bm_Btn_Mask);
                HelpBtnInfo.BtnCtrl.Click += new System.EventHandler(this.Btn_Click);
                this.CenterPanel.Controls.Add(HelpBtnInfo.BtnCtrl);
                iTabId++;


                ResizeUpBtnInfo.BtnCtrl = new TransButton.TransButton();
                this._cBtnSize = new Size(ResizeUpBtnInfo.bm_Btn.Width / ResizeUpBtnInfo.BtnCtrl.NumButtonState, ResizeUpBtnInfo.bm_Btn.Height);

                ResizeUpBtnInfo.BtnCtrl.AdjustImageLocation = new System.Drawing.Point(0, 0);
                ResizeUpBtnInfo.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                ResizeUpBtnInfo.BtnCtrl.Location = new System.Drawing.Point(CenterPanel.Width - (_cBtnSize.Width * 3 + ButtonGap * 2), (this.Height / 2) - _cBtnSize.Height / 2);
                ResizeUpBtnInfo.BtnCtrl.Size = _cBtnSize;
                ResizeUpBtnInfo.BtnCtrl.Text = ResizeUpBtnInfo.iBtnCmd.ToString();
                ResizeUpBtnInfo.BtnCtrl.TabIndex = iTabId;
                ResizeUpBtnInfo.BtnCtrl.UseVisualStyleBackColor = false;
                ResizeUpBtnInfo.BtnCtrl.SetBitmap(ResizeUpBtnInfo.bm_Btn);
                ResizeUpBtnInfo.BtnCtrl.SetRegion(ResizeUpBtnInfo.bm_Btn_Mask);
                ResizeUpBtnInfo.BtnCtrl.Click += new System.EventHandler(this.Btn_Click);
                this.CenterPanel.Controls.Add(ResizeUpBtnInfo.BtnCtrl);
                iTabId++;

                
                ResizeDnBtnInfo.BtnCtrl = new TransButton.TransButton();
                this._cBtnSize = new Size(ResizeDnBtnInfo.bm_Btn.Width / ResizeDnBtnInfo.BtnCtrl.NumButtonState, ResizeDnBtnInfo.bm_Btn.Height);
                
                ResizeDnBtnInfo.BtnCtrl.AdjustImageLocation = new System.Drawing.Point(0, 0);
                ResizeDnBtnInfo.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                ResizeDnBtnInfo.BtnCtrl.Location = new System.Drawing.Point(CenterPanel.Width - (_cBtnSize.Width * 3 + ButtonGap * 2), (this.Height / 2) - _cBtnSize.Height / 2);
                ResizeDnBtnInfo.BtnCtrl.Size = _cBtnSize;
                ResizeDnBtnInfo.BtnCtrl.Text = ResizeDnBtnInfo.iBtnCmd.ToString();
                ResizeDnBtnInfo.BtnCtrl.TabIndex = iTabId;
                ResizeDnBtnInfo.BtnCtrl.UseVisualStyleBackColor = false;
                ResizeDnBtnInfo.BtnCtrl.SetBitmap(ResizeDnBtnInfo.bm_Btn);
                ResizeDnBtnInfo.BtnCtrl.SetRegion(ResizeDnBtnInfo.bm_Btn_Mask);
                ResizeDnBtnInfo.BtnCtrl.Click += new System.EventHandler(this.Btn_Click);
                this.CenterPanel.Controls.Add(ResizeDnBtnInfo.BtnCtrl);
                iTabId++;

                // No size is measured for Minimize or Exit: they reuse the face size taken from
                // the ResizeDn strip, so their strips must have the same frame size.
                MinimizeBtnInfo.BtnCtrl = new TransButton.TransButton();

                MinimizeBtnInfo.BtnCtrl.AdjustImageLocation = new System.Drawing.Point(0, 0);
                MinimizeBtnInfo.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                MinimizeBtnInfo.BtnCtrl.Location = new System.Drawing.Point(CenterPanel.Width - (_cBtnSize.Width * 2 + ButtonGap), (this.Height / 2) - _cBtnSize.Height / 2);
                MinimizeBtnInfo.BtnCtrl.Size = _cBtnSize;
                MinimizeBtnInfo.BtnCtrl.Text = MinimizeBtnInfo.iBtnCmd.ToString();
                MinimizeBtnInfo.BtnCtrl.TabIndex = iTabId;
                MinimizeBtnInfo.BtnCtrl.UseVisualStyleBackColor = false;
                MinimizeBtnInfo.BtnCtrl.SetBitmap(MinimizeBtnInfo.bm_Btn);
                MinimizeBtnInfo.BtnCtrl.SetRegion(MinimizeBtnInfo.bm_Btn_Mask);
                MinimizeBtnInfo.BtnCtrl.Click += new System.EventHandler(this.Btn_Click);
                this.CenterPanel.Controls.Add(MinimizeBtnInfo.BtnCtrl);
                iTabId++;


                ExitBtnInfo.BtnCtrl = new TransButton.TransButton();
                ExitBtnInfo.BtnCtrl.AdjustImageLocation = new System.Drawing.Point(0, 0);
                ExitBtnInfo.BtnCtrl.BackColor = System.Drawing.Color.Transparent;
                ExitBtnInfo.BtnCtrl.Location = new System.Drawing.Point(CenterPanel.Width - _cBtnSize.Width, (this.Height / 2) - _cBtnSize.Height / 2);
                ExitBtnInfo.BtnCtrl.Size = _cBtnSize;
                ExitBtnInfo.BtnCtrl.Text = ExitBtnInfo.iBtnCmd.ToString();
                ExitBtnInfo.BtnCtrl.TabIndex = iTabId;
                ExitBtnInfo.BtnCtrl.UseVisualStyleBackColor = false;
                ExitBtnInfo.BtnCtrl.SetBitmap(ExitBtnInfo.bm_Btn);
                ExitBtnInfo.BtnCtrl.SetRegion(ExitBtnInfo.bm_Btn_Mask);
                ExitBtnInfo.BtnCtrl.Click += new System.EventHandler(this.Btn_Click);
                this.CenterPanel.Controls.Add(ExitBtnInfo.BtnCtrl);
                iTabId++;
                #endregion

                if (LogoBitmap != null)
                {
                    Logo_PixBox.Visible = true;
                    Logo_PixBox.BackgroundImage = LogoBitmap;
                    Logo_PixBox.Width = LogoBitmap.Width;
                    Logo_PixBox.Height = LogoBitmap.Height;
                    // Left-aligned ButtonGap pixels in and centred vertically; a 30 high bar and a
                    // 23 high logo give y = 15 - 11 = 4.
                    Logo_PixBox.Location = new System.Drawing.Point(ButtonGap, (this.Height / 2) - Logo_PixBox.Height / 2);
                }
            }

            else
            {
                if (LogoBitmap != null)
                {
                    Logo_PixBox.Visible = true;
                    Logo_PixBox.BackgroundImage = LogoBitmap;
                    Logo_PixBox.Width = LogoBitmap.Width;
                    Logo_PixBox.Height = LogoBitmap.Height;
                    Logo_PixBox.Location = new System.Drawing.Point(ButtonGap, (this.Height / 2) - Logo_PixBox.Height / 2);
                }

                // Only the bottom layout shows the second logo, mirrored against the right edge.
                if (LogoBitmapEx != null)
                {
                    Logo_PixBoxEx.Visible = true;
                    Logo_PixBoxEx.BackgroundImage = LogoBitmapEx;
                    Logo_PixBoxEx.Width = LogoBitmapEx.Width;
                    Logo_PixBoxEx.Height = LogoBitmapEx.Height;
                    Logo_PixBoxEx.Location = new System.Drawing.Point(CenterPanel.Width - ButtonGap - LogoBitmapEx.Width, (this.Height / 2) - Logo_PixBoxEx.Height / 2);
                }
            }

            return true;            
        }
        #endregion


        #region Dispose of auto generated code.

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Clips any control to the pixels of bitmap that differ from the colour sampled at
        /// colorkeyPt. It builds the outline from one-pixel-high rectangles, one for each run of
        /// non-key pixels in each row. Bitmap coordinates map one to one onto the control's client
        /// coordinates.
        /// </summary>
        public void SetRegion(System.Windows.Forms.Control ctrl, Bitmap bitmap, Point colorkeyPt)
        {
            Color keycolor = bitmap.GetPixel(colorkeyPt.X,colorkeyPt.Y);
            
            GraphicsPath gp = new GraphicsPath();
            int start = 0;


            for (int y = 0; y < bitmap.Height; y++)
            {
                start = 0;
                for (int x = 0; x < bitmap.Width; x++)
                {

                    // A non-key pixel starts a run; the inner loop finds where the run ends.
                    if (bitmap.GetPixel(x, y) != keycolor)
                    {
                        start = x;

                        int i = start;
                        for (; i < bitmap.Width; i++)
                        {
                            if (bitmap.GetPixel(i, y) == keycolor)
                            {
                                break;
                            }

                        }
                        // For a row K A A K A with key K, this adds a rectangle at x 1 of width 2,
                        // then one at x 4 of width 1.
                        gp.AddRectangle(new Rectangle(start, y, i - start, 1));
                        // Resumes at the key pixel that ended the run; the loop's x++ then steps
                        // past it, so no pixel of the shape is skipped.
                        x = i;
                    }

                }
            }
            // Pixels outside the region are neither drawn nor hit-tested.
            ctrl.Region = new Region(gp);
            gp.Dispose();
        }
        #endregion
    }
}
