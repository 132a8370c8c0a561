/*
 * Drives a DataPanel.DataPanel through rendering, view-mode switching, button and pad clicks, the
 * wait message and scrolling, checking both its child controls and what they paint. Each test
 * builds the panel with Panel(), shows it in a 206 by 392 host form, and calls RenderGUIResource
 * before looking up child controls by name. Button strips come from Gui.Strip, where every frame
 * has its own colour, so Gui.Painted can tell which frame a button drew. Clicks reach the test
 * through the callback given to SetBtnClickEvent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ControlPanel;
using DataPanel;
using Xunit;

public class DataPanelTests
{
    // Pad mask: Up on top, Down below, Left and Right at the sides, Enter in the middle.
    static readonly Color Up = Color.FromArgb(255, 255, 64, 64), Down = Color.FromArgb(255, 0, 0, 255),
        Left = Color.FromArgb(255, 0, 255, 0), Right = Color.FromArgb(255, 192, 192, 0), Enter = Color.FromArgb(255, 255, 255, 0);
    /// <summary>
    /// Each point lies inside one coloured area of the mask. AtUp (33,3) is in Up's x 25..40, y
    /// 0..9, and AtEnter (33,18) is in Enter's y 12..23. AtNone (20,5) lies left of Up and above
    /// Left's top edge at y 10, so it stays black.
    /// </summary>
    static readonly Point AtUp = new Point(33, 3), AtDown = new Point(33, 32), AtLeft = new Point(5, 18), AtRight = new Point(60, 18), AtEnter = new Point(33, 18), AtNone = new Point(20, 5);

    /// <summary>
    /// Returns a new bitmap cleared to one colour, owned by the caller.
    /// </summary>
    static Bitmap Fill(int w, int h, Color c)
    {
        var bm = new Bitmap(w, h);
        using (var g = Graphics.FromImage(bm)) g.Clear(c);
        return bm;
    }

    /// <summary>
    /// Builds the 66 by 36 hit mask for the pad, the same size as the pad bitmaps. It is black
    /// outside the five coloured parts, so a point off every part matches no command.
    /// </summary>
    static Bitmap PadMask()
    {
        var bm = Fill(66, 36, Color.Black);
        using (var g = Graphics.FromImage(bm))
        {
            g.FillRectangle(new SolidBrush(Up), 25, 0, 16, 10);
            g.FillRectangle(new SolidBrush(Down), 25, 26, 16, 10);
            g.FillRectangle(new SolidBrush(Left), 0, 10, 15, 16);
            g.FillRectangle(new SolidBrush(Right), 51, 10, 15, 16);
            g.FillRectangle(new SolidBrush(Enter), 25, 12, 16, 12);
        }
        return bm;
    }

    /// <summary>
    /// The image is a strip of frames side by side, each w by h, and the mask keys a 3 pixel border
    /// on every frame; tabs get 4 frames and the back and reload buttons 3.
    /// </summary>
    static IndvBtnInfo Btn(int cmd, int w, int h, int frames) =>
        new IndvBtnInfo { iBtnCmd = cmd, iNumBtnState = frames, BtnSize = new Size(w, h), bm_Btn = Gui.Strip(w, h, frames), bm_Btn_Mask = Gui.Mask(w, h, frames) };

    /// <summary>
    /// Plain new bitmaps are enough wherever only size or identity is checked, but the pad mask is
    /// drawn so hit tests can match. NaviBtnCmdArr gives commands 20 to 24, which the pad test
    /// pairs with Enter, Up, Down, Left and Right in that order.
    /// </summary>
    static DataPanel.DataPanel Panel()
    {
        return new DataPanel.DataPanel
        {
            TabBaseBkgndBitmap = new Bitmap(25, 10), NaviBaseBkgndBitmap = new Bitmap(10, 63), DataBodyBaseBkgndBitmap = new Bitmap(10, 10),
            NaviBar_Base_Out_Bitmap = new Bitmap(181, 63), NaviBar_Base_In_Bitmap = new Bitmap(181, 63),
            NaviBtn_Norm_Bitmap = new Bitmap(66, 36), NaviBtn_Mask_Bitmap = PadMask(),
            NaviBtn_EnterPressed_Bitmap = new Bitmap(66, 36), NaviBtn_UpPressed_Bitmap = new Bitmap(66, 36), NaviBtn_DownPressed_Bitmap = new Bitmap(66, 36),
            NaviBtn_LeftPressed_Bitmap = new Bitmap(66, 36), NaviBtn_RightPressed_Bitmap = new Bitmap(66, 36),
            TabBtn_TV = Btn(11, 25, 60, 4), TabBtn_Record = Btn(12, 25, 60, 4), TabBtn_Data = Btn(13, 25, 60, 4),
            Button_Back = Btn(14, 40, 20, 3), Button_Reload = Btn(15, 40, 20, 3),
            NaviBtnCmdArr = new[] { 20, 21, 22, 23, 24 },
        };
    }

    /// <summary>
    /// Searches all descendants by Name; indexing [0] throws when nothing is found, so a missing
    /// control fails the test.
    /// </summary>
    static Control Part(Control c, string name) => c.Controls.Find(name, true)[0];

    [Fact]
    public void RenderLaysOutBarsPadAndButtons()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            Assert.True(dp.RenderGUIResource());
            var pad = Part(dp, "NaviBtn_PictureBox");
            // The pad keeps the 66 by 36 size of its bitmaps.
            Assert.Equal(new Rectangle(40, 13, 66, 36), pad.Bounds);
            Assert.Same(dp.NaviBtn_Norm_Bitmap, pad.BackgroundImage);
            // 63 is the height of the navigation bar base bitmaps.
            Assert.Equal(63, Part(dp, "NavigationPanel").Height);
            Assert.Same(Part(dp, "NavigationPanel_Navi"), dp.Button_Back.BtnCtrl.Parent);
            Assert.Equal(new Point(120, 21), dp.Button_Back.BtnCtrl.Location);
            Assert.Same(Part(dp, "NavigationPanel_Reload"), dp.Button_Reload.BtnCtrl.Parent);
            // 120 equals two 60 pixel tab heights.
            Assert.Equal(new Point(0, 120), dp.TabBtn_Data.BtnCtrl.Location);
            Assert.Same(Part(dp, "TabPanel"), dp.TabBtn_Data.BtnCtrl.Parent);
            // The pad shows first, the reload bar not.
            Assert.True(Part(dp, "NavigationPanel_Navi").Visible);
            Assert.False(Part(dp, "NavigationPanel_Reload").Visible);
        }
    }

    [Fact]
    public void ViewModeSelectsItsTabShowsItsAreaAndSwitchesTheBottomBar()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            dp.RenderGUIResource();
            dp.CurrViewMode = ViewMode.ViewMode_TV;
            // (12,30) lies inside the 3 pixel key border of a 25 by 60 frame, so the colour read
            // there names the painted frame: Frame(3) for the selected tab, Frame(0) for an idle
            // one.
            Assert.Equal(Gui.Frame(3), Gui.Painted(dp.TabBtn_TV.BtnCtrl, 12, 30));
            Assert.Equal(Gui.Frame(0), Gui.Painted(dp.TabBtn_Data.BtnCtrl, 12, 30));
            Assert.True(dp.TVListAreaPanelCtrl.Visible);
            Assert.False(dp.DataAreaPanelCtrl.Visible || dp.RecordListAreaPanelCtrl.Visible);
            Assert.True(Part(dp, "NavigationPanel_Reload").Visible);
            Assert.False(Part(dp, "NavigationPanel_Navi").Visible);
            // The selected tab keeps its frame under the mouse.
            Gui.Call(dp.TabBtn_TV.BtnCtrl, "OnMouseMove", Gui.Mouse(MouseButtons.None, 12, 30));
            Gui.Call(dp.TabBtn_TV.BtnCtrl, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 12, 30));
            Gui.Call(dp.TabBtn_TV.BtnCtrl, "OnMouseUp", Gui.Mouse(MouseButtons.Left, 12, 30));
            Gui.Call(dp.TabBtn_TV.BtnCtrl, "OnMouseLeave", System.EventArgs.Empty);
            Assert.Equal(Gui.Frame(3), Gui.Painted(dp.TabBtn_TV.BtnCtrl, 12, 30));

            dp.CurrViewMode = ViewMode.ViewMode_Data;
            Assert.Equal(ViewMode.ViewMode_Data, dp.CurrViewMode);
            Assert.Equal(Gui.Frame(0), Gui.Painted(dp.TabBtn_TV.BtnCtrl, 12, 30));
            Assert.Equal(Gui.Frame(3), Gui.Painted(dp.TabBtn_Data.BtnCtrl, 12, 30));
            Assert.True(dp.DataAreaPanelCtrl.Visible);
            Assert.False(dp.TVListAreaPanelCtrl.Visible);
            Assert.True(Part(dp, "NavigationPanel_Navi").Visible);
            Assert.False(Part(dp, "NavigationPanel_Reload").Visible);
            // Back to the mouse states once deselected.
            Gui.Call(dp.TabBtn_TV.BtnCtrl, "OnMouseMove", Gui.Mouse(MouseButtons.None, 12, 30));
            // Once the tab is deselected, a hover paints frame 1, so the selection was what had
            // held frame 3 before.
            Assert.Equal(Gui.Frame(1), Gui.Painted(dp.TabBtn_TV.BtnCtrl, 12, 30));

            // With no mode, every area is hidden and the bottom bar falls back to the reload bar,
            // as it does for the TV mode.
            dp.CurrViewMode = ViewMode.ViewMode_None;
            Assert.False(dp.TVListAreaPanelCtrl.Visible || dp.DataAreaPanelCtrl.Visible || dp.RecordListAreaPanelCtrl.Visible);
            Assert.True(Part(dp, "NavigationPanel_Reload").Visible);
        }
    }

    [Fact]
    public void AModeChangeWithoutTabInfosKeepsTheOldMode()
    {
        // Without RenderGUIResource there are no tab button infos, so setting a mode is ignored
        // and CurrViewMode stays at None.
        var dp = new DataPanel.DataPanel();
        dp.CurrViewMode = ViewMode.ViewMode_Record;
        Assert.Equal(ViewMode.ViewMode_None, dp.CurrViewMode);
    }

    [Fact]
    public void TabBackAndReloadClicksReachTheHost()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            dp.RenderGUIResource();
            int got = 0;
            // The callback receives the command number of whichever button was clicked.
            dp.SetBtnClickEvent(c => got = c);
            // NaviPanelType picks the bottom bar before its button is clicked: 2 for the reload
            // bar, and 1 later for the pad bar that holds the back button.
            dp.NaviPanelType = 2;
            foreach (var info in new[] { dp.TabBtn_TV, dp.TabBtn_Record, dp.TabBtn_Data, dp.Button_Reload })
            {
                info.BtnCtrl.PerformClick();
                Assert.Equal(info.iBtnCmd, got);
            }
            dp.NaviPanelType = 1;
            dp.Button_Back.BtnCtrl.PerformClick();
            // 14 is the command given to Button_Back in Panel().
            Assert.Equal(14, got);
        }
    }

    [Fact]
    public void PadShowsThePressedPartAndSendsThePartUnderTheRelease()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            dp.RenderGUIResource();
            var pad = (PictureBox)Part(dp, "NaviBtn_PictureBox");
            int got = -1;
            dp.SetBtnClickEvent(c => got = c);
            // Each tuple pairs a point inside one mask part with the bitmap shown while that part
            // is held and the command sent on release.
            var parts = new[] { (AtEnter, dp.NaviBtn_EnterPressed_Bitmap, 20), (AtUp, dp.NaviBtn_UpPressed_Bitmap, 21),
                (AtDown, dp.NaviBtn_DownPressed_Bitmap, 22), (AtLeft, dp.NaviBtn_LeftPressed_Bitmap, 23), (AtRight, dp.NaviBtn_RightPressed_Bitmap, 24) };
            foreach (var (at, pressed, command) in parts)
            {
                Gui.Call(pad, "OnMouseDown", Gui.Mouse(MouseButtons.Left, at.X, at.Y));
                Assert.Same(pressed, pad.BackgroundImage);
                Gui.Call(pad, "OnMouseUp", Gui.Mouse(MouseButtons.Left, at.X, at.Y));
                Assert.Same(dp.NaviBtn_Norm_Bitmap, pad.BackgroundImage);
                Assert.Equal(command, got);
            }
        }
    }

    [Fact]
    public void PadReleaseOutsideOrOnNoPartSendsNothingAndOnAnotherPartSendsThatPart()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            dp.RenderGUIResource();
            var pad = Part(dp, "NaviBtn_PictureBox");
            int got = -1;
            dp.SetBtnClickEvent(c => got = c);
            // A press on Up released off the pad, then a press on Up released over a black mask
            // pixel, both send nothing; a press on black does not even change the image.
            Gui.Call(pad, "OnMouseDown", Gui.Mouse(MouseButtons.Left, AtUp.X, AtUp.Y));
            Gui.Call(pad, "OnMouseUp", Gui.Mouse(MouseButtons.Left, -5, 80));
            Gui.Call(pad, "OnMouseDown", Gui.Mouse(MouseButtons.Left, AtUp.X, AtUp.Y));
            Gui.Call(pad, "OnMouseUp", Gui.Mouse(MouseButtons.Left, AtNone.X, AtNone.Y));
            Gui.Call(pad, "OnMouseDown", Gui.Mouse(MouseButtons.Left, AtNone.X, AtNone.Y));
            Assert.Same(dp.NaviBtn_Norm_Bitmap, pad.BackgroundImage);
            Assert.Equal(-1, got);

            // When press and release land on different parts, the part under the release is sent,
            // here Left's 23 rather than Up's 21.
            Gui.Call(pad, "OnMouseDown", Gui.Mouse(MouseButtons.Left, AtUp.X, AtUp.Y));
            Gui.Call(pad, "OnMouseUp", Gui.Mouse(MouseButtons.Left, AtLeft.X, AtLeft.Y));
            Assert.Equal(23, got);
        }
    }

    [Fact]
    public void WaitMessageShowsCentredOnTheTVAreaAndCancelReachesTheHost()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            dp.RenderGUIResource();
            dp.CurrViewMode = ViewMode.ViewMode_TV;
            Control label = Part(dp, "WaitMsgLabel"), bar = Part(dp, "WaitProgressBar"), cancel = Part(dp, "CancelWaitButton");
            Assert.False(dp.ShowWaitMessage);
            dp.ShowWaitMessage = true;
            Assert.True(dp.ShowWaitMessage && label.Visible && bar.Visible && cancel.Visible);
            // The bar and the cancel button are each centred on the TV area's client width, and
            // the label shares the bar's left edge.
            int mid = dp.TVListAreaPanelCtrl.ClientSize.Width / 2;
            Assert.Equal(mid - bar.Width / 2, bar.Left);
            Assert.Equal(bar.Left, label.Left);
            Assert.Equal(mid - cancel.Width / 2, cancel.Left);

            // WaitProgressLevel is passed straight to the progress bar's Value.
            dp.WaitProgressLevel = 40;
            Assert.Equal(40, ((ProgressBar)bar).Value);
            bool cancelled = false;
            // The callback set here runs when the cancel button is clicked.
            dp.SetWaitCancelEvent(() => cancelled = true);
            ((Button)cancel).PerformClick();
            Assert.True(cancelled);

            dp.ShowWaitMessage = false;
            Assert.False(label.Visible || bar.Visible || cancel.Visible);
        }
    }

    [Fact]
    public void ScrollDataPanelScrollsTheChosenAreaOverItsContent()
    {
        var dp = Panel();
        using (Gui.Host(dp, 206, 392))
        {
            dp.RenderGUIResource();
            dp.CurrViewMode = ViewMode.ViewMode_TV;
            var tv = dp.TVListAreaPanelCtrl;
            // TVListAreaHandle is the TV area's own window handle.
            Assert.Equal(tv.Handle, dp.TVListAreaHandle);
            // A 1000 pixel tall label gives the area content to scroll; DoEvents lets pending
            // layout messages run before the scroll range is read.
            tv.Controls.Add(new Label { Location = new Point(0, 0), Size = new Size(100, 1000) });
            Application.DoEvents();
            // page is the visible height and end the furthest scroll position, 1000 minus page.
            int page = tv.ClientSize.Height, end = 1000 - page;

            dp.ScrollDataPanel(ViewMode.ViewMode_TV, ScrollEventType.SmallIncrement);
            // A small step moves by some positive line amount of the panel's choosing, and the
            // later steps are checked against it.
            int line = tv.AutoScrollVPos;
            Assert.True(line > 0);
            // A large step adds one page, Last goes to end, another large step stays clamped at
            // end, a small decrement goes back one line, and First returns to 0.
            dp.ScrollDataPanel(ViewMode.ViewMode_TV, ScrollEventType.LargeIncrement);
            Assert.Equal(line + page, tv.AutoScrollVPos);
            dp.ScrollDataPanel(ViewMode.ViewMode_TV, ScrollEventType.Last);
            Assert.Equal(end, tv.AutoScrollVPos);
            dp.ScrollDataPanel(ViewMode.ViewMode_TV, ScrollEventType.LargeIncrement);
            Assert.Equal(end, tv.AutoScrollVPos);
            dp.ScrollDataPanel(ViewMode.ViewMode_TV, ScrollEventType.SmallDecrement);
            Assert.Equal(end - line, tv.AutoScrollVPos);
            dp.ScrollDataPanel(ViewMode.ViewMode_TV, ScrollEventType.First);
            Assert.Equal(0, tv.AutoScrollVPos);
            // Another area is left alone.
            dp.ScrollDataPanel(ViewMode.ViewMode_Record, ScrollEventType.Last);
            Assert.Equal(0, tv.AutoScrollVPos);
        }
    }
}
