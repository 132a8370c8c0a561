/*
 * Tests the ControlPanel control inside a form from Gui.Host. Each test builds a panel with Panel,
 * which fills every button slot through Btn, and most then call RenderGUIResource before checking
 * layout, clicks, the seek bar, the time labels or the volume level. Mouse input and painting go
 * through Gui.Call, Gui.Mouse and Gui.Painted, so each result depends only on the coordinates
 * passed in. Btn numbers the buttons from the shared counter cmd, and Panel resets it, so every
 * test sees the same commands.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlPanel;
using Xunit;

public class ControlPanelTests
{
    /// <summary>
    /// Btn increments this before using it, so the first button built after a reset gets command 1.
    /// </summary>
    static int cmd = 0;

    /// <summary>
    /// Each button has three states, with a strip and a mask of three frames at its size. The
    /// default width of 24 is the width that the tests' layout arithmetic assumes.
    /// </summary>
    static IndvBtnInfo Btn(int w = 24, int h = 20) =>
        new IndvBtnInfo { iBtnCmd = ++cmd, iNumBtnState = 3, BtnSize = new Size(w, h), bm_Btn = Gui.Strip(w, h, 3), bm_Btn_Mask = Gui.Mask(w, h, 3) };

    static ControlPanel.ControlPanel Panel(bool ff)
    {
        // Without this reset, the command numbers would depend on which test ran before.
        cmd = 0;
        // Initializer order fixes the commands: SkipFront 1, Stop 2, Pause 3, Play 4, FFwd 5, on
        // through ChnUp 19, then the seven volume levels. The drag bar has four frames and a
        // maximum value of 1000, which the seek bar tests scale against.
        var cp = new ControlPanel.ControlPanel
        {
            BodyBkgndBitmap = new Bitmap(10, 66),
            BtnSkipFront = Btn(), BtnStop = Btn(), BtnPause = Btn(), BtnPlay = Btn(), BtnFFwd = Btn(), BtnRecord = Btn(),
            BtnVolDn = Btn(), BtnVolUp = Btn(), BtnAudioMode = Btn(), BtnSetting = Btn(), BtnGuide = Btn(),
            BtnAudioModeLong = Btn(40), BtnSettingLong = Btn(40), BtnGuideLong = Btn(40),
            BtnSrcTV = Btn(), BtnSrcRD = Btn(), BtnChnDn = Btn(), BtnChn = Btn(), BtnChnUp = Btn(),
            BtnVolLevels = Enumerable.Range(0, 7).Select(i => Btn()).ToArray(),
            BtnDragBar = new DragBtnInfo { iNumBtnState = 4, BtnSize = new Size(21, 13), bm_Btn = Gui.Strip(21, 13, 4), iMaxVal = 1000 },
            DisplayFFRWBtn = ff,
        };
        return cp;
    }

    /// <summary>
    /// Searches the whole subtree of c; if no control has that name, the [0] throws and the test
    /// fails.
    /// </summary>
    static Control Part(Control c, string name) => c.Controls.Find(name, true)[0];

    [Fact]
    public void LaysTheStripOutInTwoCentredRowsAndRecentresAfterAResize()
    {
        var cp = Panel(false);
        using (Gui.Host(cp, 522, 88))
        {
            Assert.True(cp.RenderGUIResource());
            Assert.Equal(17 + 66, cp.Height);
            // With fast forward off, that button gets no control at all.
            Assert.Null(cp.BtnFFwd.BtnCtrl);
            // Area at x 101; five 24 wide buttons with 2 pixel gaps make 130: 101 + 160 - 65.
            Assert.Equal(new Point(196, 10), cp.BtnSkipFront.BtnCtrl.Location);
            // Each top row button sits 26 to the right of the one before it: 24 wide plus a 2
            // pixel gap, so Stop is at 196 + 26.
            Assert.Equal(new Point(222, 10), cp.BtnStop.BtnCtrl.Location);
            // Record is the fifth of five buttons: 196 + 4 * 26 = 300.
            Assert.Equal(new Point(300, 10), cp.BtnRecord.BtnCtrl.Location);
            Assert.Equal(new Point(196, 37), cp.BtnVolDn.BtnCtrl.Location);
            // All seven volume levels share one spot, because only one of them is shown at a time.
            Assert.All(cp.BtnVolLevels, l => Assert.Equal(new Point(220, 37), l.BtnCtrl.Location));
            // The volume buttons abut with no gap: 196 + 24 = 220, and 220 + 24 = 244.
            Assert.Equal(new Point(244, 37), cp.BtnVolUp.BtnCtrl.Location);
            // After volume up the gap returns: 244 + 24 + 2 = 270.
            Assert.Equal(new Point(270, 37), cp.BtnAudioModeLong.BtnCtrl.Location);
            Assert.Equal(new Point(296, 37), cp.BtnSetting.BtnCtrl.Location);
            Assert.Equal(new Point(312, 37), cp.BtnSettingLong.BtnCtrl.Location);
            Assert.Equal(new Point(348, 37), cp.BtnSrcRD.BtnCtrl.Location);
            Assert.Equal(new Point(422, 37), cp.BtnChnUp.BtnCtrl.Location);
            // The volume-up and channel-up masks are keyed at their top-right pixel.
            Assert.False(cp.BtnVolUp.BtnCtrl.Region.IsVisible(23, 0));
            Assert.True(cp.BtnChnUp.BtnCtrl.Region.IsVisible(12, 10));

            // Widening by 100 moves the centred rows by half of that: 196 + 50 = 246.
            cp.Width = 622;
            cp.UpdateGUIResource();
            Assert.Equal(new Point(246, 10), cp.BtnSkipFront.BtnCtrl.Location);
        }
    }

    [Fact]
    public void FastForwardTakesItsPlaceInTheTopRow()
    {
        var cp = Panel(true);
        using (Gui.Host(cp, 522, 88))
        {
            cp.RenderGUIResource();
            // Six buttons make 156: 101 + 160 - 78.
            Assert.Equal(new Point(183, 10), cp.BtnSkipFront.BtnCtrl.Location);
            // Fast forward is the fifth of six, right after Play: 183 + 4 * 26 = 287.
            Assert.Equal(new Point(287, 10), cp.BtnFFwd.BtnCtrl.Location);
            Assert.Equal(new Point(313, 10), cp.BtnRecord.BtnCtrl.Location);
            // Fast forward also follows Play in the tab order, not only on screen.
            Assert.Equal(cp.BtnPlay.BtnCtrl.TabIndex + 1, cp.BtnFFwd.BtnCtrl.TabIndex);
        }
    }

    [Fact]
    public void ButtonClickReachesTheHostWithItsCommand()
    {
        var cp = Panel(false);
        using (Gui.Host(cp, 522, 88))
        {
            cp.RenderGUIResource();
            int got = 0;
            // The callback keeps only the last command, so each assert sees just the click before
            // it.
            cp.SetBtnClickEvent(c => got = c);
            cp.BtnPlay.BtnCtrl.PerformClick();
            // Play carries command 4 and ChnUp carries 19, from Btn's counter in the initializer's
            // order.
            Assert.Equal(cp.BtnPlay.iBtnCmd, got);
            cp.BtnChnUp.BtnCtrl.PerformClick();
            Assert.Equal(cp.BtnChnUp.iBtnCmd, got);
        }
    }

    [Fact]
    public void SeekBarReportsTheDraggedValueAndFollowsTheHost()
    {
        var cp = Panel(false);
        using (Gui.Host(cp, 522, 88))
        {
            cp.RenderGUIResource();
            var thumb = Part(cp, "DragBarPanel");
            int reported = -1;
            cp.SetDragBarPosChangedEvent(v => { reported = v; return true; });

            // The track runs from 3 to the middle panel's width less 4, the thumb's 21 and 1.
            int max = Part(cp, "HdrMiddlePanel").Width - 26, range = max - 3;
            // A drag before the host sets any position; the host's update mid-drag leaves the
            // thumb under the pointer.
            Gui.Call(thumb, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 10, 5));
            // The move is 185 pixels to the right of the press at x 10.
            Gui.Call(thumb, "OnMouseMove", Gui.Mouse(MouseButtons.Left, 195, 5));
            cp.DragBarPosition = 0;
            // While the drag is on, the thumb stays at 3 + 185 = 188, even though the host set 0.
            Assert.Equal(3 + 185, thumb.Left);
            Gui.Call(thumb, "OnMouseUp", Gui.Mouse(MouseButtons.Left, 195, 5));
            // On release the offset is scaled to 0 to 1000 with integer division.
            Assert.Equal(185 * 1000 / range, reported);
            Assert.Equal(reported, cp.DragBarPosition);
            // The thumb then snaps to the reported value mapped back to pixels, which can differ
            // from 188 through rounding.
            Assert.Equal(3 + range * reported / 1000, thumb.Left);

            reported = -1;
            // A position set by the host moves the thumb but does not call the callback, so
            // reported stays -1.
            cp.DragBarPosition = 500;
            Assert.Equal(3 + range * 500 / 1000, thumb.Left);
            Assert.Equal(-1, reported);

            // Past the end it stops at the maximum.
            Gui.Call(thumb, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 10, 5));
            // A move of 890 pixels overshoots the track. The value stops at 1000, the iMaxVal set
            // in Panel.
            Gui.Call(thumb, "OnMouseMove", Gui.Mouse(MouseButtons.Left, 900, 5));
            Gui.Call(thumb, "OnMouseUp", Gui.Mouse(MouseButtons.Left, 900, 5));
            Assert.Equal(1000, reported);
            Assert.Equal(max, thumb.Left);
        }
    }

    [Fact]
    public void DisabledSeekBarIsFrozenAndShowsItsDisabledFrameAndHoverShowsItsOwn()
    {
        var cp = Panel(false);
        using (Gui.Host(cp, 522, 88))
        {
            cp.RenderGUIResource();
            var thumb = Part(cp, "DragBarPanel");
            cp.DragBarPosition = 0;
            // Frame 0 is the normal look; hover uses frame 2 and disabled uses frame 3 of the
            // four-frame strip.
            Assert.Equal(Gui.Frame(0), Gui.Painted(thumb, 10, 6));
            Gui.Call(thumb, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(Gui.Frame(2), Gui.Painted(thumb, 10, 6));
            Gui.Call(thumb, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(Gui.Frame(0), Gui.Painted(thumb, 10, 6));

            int reported = -1;
            cp.SetDragBarPosChangedEvent(v => { reported = v; return true; });
            cp.EnableBtnDragBar = false;
            Assert.Equal(Gui.Frame(3), Gui.Painted(thumb, 10, 6));
            // While disabled, press, move and release do nothing: nothing is reported, the thumb
            // stays at 3 and the disabled frame stays.
            Gui.Call(thumb, "OnMouseEnter", EventArgs.Empty);
            Gui.Call(thumb, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 10, 5));
            Gui.Call(thumb, "OnMouseMove", Gui.Mouse(MouseButtons.Left, 195, 5));
            Gui.Call(thumb, "OnMouseUp", Gui.Mouse(MouseButtons.Left, 195, 5));
            Assert.Equal(-1, reported);
            Assert.Equal(3, thumb.Left);
            Assert.Equal(Gui.Frame(3), Gui.Painted(thumb, 10, 6));

            // Re-enabling shows frame 0, not the hover frame, even though the last event was a
            // mouse enter.
            cp.EnableBtnDragBar = true;
            Assert.Equal(Gui.Frame(0), Gui.Painted(thumb, 10, 6));
        }
    }

    [Fact]
    public void TimeLabelsShowHoursMinutesAndSecondsWithThreeHourDigitsPast99()
    {
        var cp = Panel(false);
        using (Gui.Host(cp, 522, 88))
        {
            // This test never calls RenderGUIResource; the labels exist and take text without it.
            var cur = Part(cp, "CurrPlaybackDurationLabel");
            var max = Part(cp, "MaxPlaybackDurationLabel");
            // 1 h 5 min 9 s shows as 01:05:09, with two digits in each field.
            cp.CurrPlaybackTimeDuration = new TimeSpan(1, 5, 9);
            cp.MaxPlaybackTimeDuration = new TimeSpan(2, 0, 30);
            Assert.Equal("01:05:09", cur.Text);
            Assert.Equal("02:00:30", max.Text);
            // Labels stay hidden until their Display flag is set.
            Assert.False(cur.Visible);
            cp.DisplayCurrPlaybackTimeDuration = true;
            cp.DisplayMaxPlaybackTimeDuration = true;
            Assert.True(cur.Visible && max.Visible);
            cp.DisplayMaxPlaybackTimeDuration = false;
            Assert.False(max.Visible);

            // The label shows total hours, not the hour field: 30 h (a day and 6 h) shows as 30,
            // and 123 h (5 days and 3 h) shows as 123, with three digits.
            cp.CurrPlaybackTimeDuration = new TimeSpan(30, 1, 2);
            cp.MaxPlaybackTimeDuration = new TimeSpan(0, 123, 30, 0);
            Assert.Equal("30:01:02", cur.Text);
            Assert.Equal("123:30:00", max.Text);
        }
    }

    [Fact]
    public void VolumeLevelShowsOneClampedLevelButtonAndEnablesOnlyThatOne()
    {
        var cp = Panel(false);
        using (Gui.Host(cp, 522, 88))
        {
            cp.RenderGUIResource();
            // Indices of the level buttons that are visible now.
            Func<int[]> shown = () => Enumerable.Range(0, 7).Where(i => cp.BtnVolLevels[i].BtnCtrl.Visible).ToArray();
            cp.VolLevel = 3;
            Assert.Equal(new[] { 3 }, shown());
            // Out-of-range values are clamped: 9 becomes 6, the last of seven, and -3 becomes 0.
            cp.VolLevel = 9;
            Assert.Equal(new[] { 6 }, shown());
            cp.VolLevel = -3;
            Assert.Equal(new[] { 0 }, shown());

            cp.VolLevel = 4;
            // Disabling affects only the shown level, 4; hidden level 3 keeps Enabled true.
            cp.EnableVolumeBtn = false;
            Assert.False(cp.BtnVolLevels[4].BtnCtrl.Enabled);
            Assert.True(cp.BtnVolLevels[3].BtnCtrl.Enabled);
            cp.EnableVolumeBtn = true;
            Assert.True(cp.BtnVolLevels[4].BtnCtrl.Enabled);
        }
    }
}
