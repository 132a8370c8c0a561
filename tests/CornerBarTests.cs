/*
 * Tests the CornerBar title bar. Bar builds either a top bar with five command buttons (commands 1
 * to 5) or a bottom bar with none, and Gui.Host places it in a form. Once RenderGUIResource has
 * run, the tests cover where the buttons go, how that follows a width change and the resize button
 * toggle, the click callback, and dragging the parent form from any part. A last test checks
 * SetRegion's clipping on its own.
 */
using System.Drawing;
using System.Windows.Forms;
using CornerBar;
using Xunit;

public class CornerBarTests
{
    /// <summary>
    /// Every button is 20 by 18 with three frames, and iBtnCmd is the value that the click callback
    /// receives.
    /// </summary>
    static IndvBtnInfo Btn(int cmd) =>
        new IndvBtnInfo { iBtnCmd = cmd, bm_Btn = Gui.Strip(20, 18, 3), bm_Btn_Mask = Gui.Mask(20, 18, 3) };

    static CornerBar.CornerBar Bar(bool top)
    {
        var bar = new CornerBar.CornerBar
        {
            IsTopBar = top,
            LeftBitmap = new Bitmap(20, 30), RightBitmap = new Bitmap(20, 30), CenterBitmap = new Bitmap(10, 30),
            LogoBitmap = new Bitmap(60, 20), LogoBitmapEx = new Bitmap(50, 20),
        };
        // Only a top bar gets buttons; a bottom bar leaves these fields unset.
        if (top)
        {
            bar.HelpBtnInfo = Btn(1); bar.ResizeUpBtnInfo = Btn(2); bar.ResizeDnBtnInfo = Btn(3);
            bar.MinimizeBtnInfo = Btn(4); bar.ExitBtnInfo = Btn(5);
        }
        return bar;
    }

    static Control Part(CornerBar.CornerBar bar, string name) => bar.Controls.Find(name, true)[0];

    [Fact]
    public void TopBarCreatesFramedButtonsAndReplacesThemAfterAResize()
    {
        var bar = Bar(true);
        using (Gui.Host(bar, 312, 30))
        {
            Assert.True(bar.RenderGUIResource());
            var help = bar.HelpBtnInfo.BtnCtrl;
            Assert.Equal(new Size(20, 18), help.Size);
            // Buttons step 22 apart and end at Exit, 252, when the bar is 312 wide. That leaves
            // one slot between Help and Minimize for the resize button.
            Assert.Equal(new Point(186, 6), help.Location);
            Assert.Equal(new Point(252, 6), bar.ExitBtnInfo.BtnCtrl.Location);
            Assert.Equal(new Point(2, 5), Part(bar, "Logo_PixBox").Location);
            // Cut to the mask, and drawn from the first of three frames.
            Assert.False(help.Region.IsVisible(1, 1));
            Assert.True(help.Region.IsVisible(10, 9));
            Assert.Equal(Gui.Frame(0), Gui.Painted(help, 10, 9));

            // Widening by 100 shifts every button by 100, so the buttons stay tied to the right
            // edge.
            bar.Width = 412;
            bar.UpdateGUIResource();
            Assert.Equal(new Point(352, 6), bar.ExitBtnInfo.BtnCtrl.Location);
            Assert.Equal(new Point(286, 6), help.Location);

            // Hiding the resize buttons moves Help into their slot, 308 here, while Minimize stays
            // at 330.
            bar.ShowResizeBtn = false;
            Assert.Equal(bar.ResizeUpBtnInfo.BtnCtrl.Location, help.Location);
            Assert.Equal(new Point(330, 6), bar.MinimizeBtnInfo.BtnCtrl.Location);
            Assert.False(bar.ResizeUpBtnInfo.BtnCtrl.Visible || bar.ResizeDnBtnInfo.BtnCtrl.Visible);
            bar.ShowResizeBtn = true;
            Assert.True(bar.ResizeUpBtnInfo.BtnCtrl.Visible && bar.ResizeDnBtnInfo.BtnCtrl.Visible);
            Assert.Equal(new Point(286, 6), help.Location);
        }
    }

    [Fact]
    public void BottomBarHasNoButtonsAndARightAlignedSecondLogo()
    {
        var bar = Bar(false);
        using (Gui.Host(bar, 312, 30))
        {
            bar.RenderGUIResource();
            // The centre panel holds just two controls; a bottom bar creates no buttons.
            Assert.Equal(2, Part(bar, "CenterPanel").Controls.Count);
            var ex = Part(bar, "Logo_PixBoxEx");
            Assert.True(ex.Visible);
            // 272 is 312 less the two 20-wide side bitmaps. The second logo sits 2 in from that
            // edge, less its own width of 50.
            Assert.Equal(new Point(272 - 2 - 50, 5), ex.Location);
            Assert.Equal(new Point(2, 5), Part(bar, "Logo_PixBox").Location);
        }
    }

    [Fact]
    public void ButtonClickReachesTheHostWithItsCommand()
    {
        var bar = Bar(true);
        using (Gui.Host(bar, 312, 30))
        {
            bar.RenderGUIResource();
            int got = 0;
            // Bar gives Exit command 5 and Help command 1.
            bar.SetBtnClickEvent(cmd => got = cmd);
            bar.ExitBtnInfo.BtnCtrl.PerformClick();
            Assert.Equal(5, got);
            bar.HelpBtnInfo.BtnCtrl.PerformClick();
            Assert.Equal(1, got);
        }
    }

    [Fact]
    public void DraggingAnyPartOfTheBarMovesTheParentForm()
    {
        var bar = Bar(false);
        using (var form = Gui.Host(bar, 312, 30))
        {
            bar.RenderGUIResource();
            foreach (var name in new[] { "LeftPanel", "CenterPanel", "RightPanel", "Logo_PixBox", "Logo_PixBoxEx" })
            {
                var part = Part(bar, name);
                // Without ParentForm nothing moves.
                bar.ParentForm = null;
                Gui.Call(part, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 5, 5));
                Cursor.Position = new Point(400, 300);
                // The form is reset on each pass, so every part starts from 100,100.
                form.Location = new Point(100, 100);
                Gui.Call(part, "OnMouseMove", Gui.Mouse(MouseButtons.Left, 6, 6));
                Assert.Equal(new Point(100, 100), form.Location);

                bar.ParentForm = form;
                // The cursor is at 400,300 at the press and at 430,320 at the move. The form goes
                // from 100,100 to 130,120, the same 30 by 20.
                Gui.Call(part, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 5, 5));
                Cursor.Position = new Point(430, 320);
                Gui.Call(part, "OnMouseMove", Gui.Mouse(MouseButtons.Left, 6, 6));
                Assert.Equal(new Point(130, 120), form.Location);
                // A move without the left button held leaves the window.
                Cursor.Position = new Point(450, 350);
                Gui.Call(part, "OnMouseMove", Gui.Mouse(MouseButtons.None, 6, 6));
                Assert.Equal(new Point(130, 120), form.Location);
            }
        }
    }

    [Fact]
    public void SetRegionClipsAControlToTheNonKeyPixels()
    {
        // A 5 by 2 bitmap: row 0 mixes the key colour with blue, and row 1 is all key colour.
        var bm = new Bitmap(5, 2);
        Color k = Gui.Key, a = Color.Blue;
        Color[] row = { k, a, a, k, a };
        for (int x = 0; x < 5; x++) { bm.SetPixel(x, 0, row[x]); bm.SetPixel(x, 1, k); }
        var panel = new Panel { Size = new Size(5, 2) };
        // With offset 0,0 the bitmap is read from its top-left. Each key-coloured pixel is left
        // out of the region, and every other pixel is kept.
        new CornerBar.CornerBar().SetRegion(panel, bm, new Point(0, 0));
        Assert.False(panel.Region.IsVisible(0, 0));
        Assert.True(panel.Region.IsVisible(1, 0));
        Assert.True(panel.Region.IsVisible(2, 0));
        Assert.False(panel.Region.IsVisible(3, 0));
        Assert.True(panel.Region.IsVisible(4, 0));
        Assert.False(panel.Region.IsVisible(1, 1));
    }
}
