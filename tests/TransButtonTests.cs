/*
 * Checks that a TransButton fed a frame strip and a mask clips its region to the mask, paints the
 * frame for its mouse state, and keys its region at a chosen point. Mouse handlers are called
 * directly through Gui.Call, and the pixel painted at (10, 9) is compared against each frame.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class TransButtonTests
{
    static TransButton.TransButton Button(int frames)
    {
        // NumButtonState is set to the same frame count the strip and mask are built with.
        var b = new TransButton.TransButton { Size = new Size(20, 18), NumButtonState = frames };
        b.SetBitmap(Gui.Strip(20, 18, frames));
        b.SetRegion(Gui.Mask(20, 18, frames));
        return b;
    }

    [Fact]
    public void DrawsTheFrameOfItsMouseStateCutToItsMask()
    {
        var b = Button(3);
        // Point (2, 16) lies outside the masked region, while the centre (10, 9) lies inside.
        Assert.False(b.Region.IsVisible(2, 16));
        Assert.True(b.Region.IsVisible(10, 9));
        // The idle frame is 0, hover is 1, a left press is 2, release returns to 1 and leaving
        // returns to 0.
        Assert.Equal(Gui.Frame(0), Gui.Painted(b, 10, 9));
        Gui.Call(b, "OnMouseMove", Gui.Mouse(MouseButtons.None, 10, 9));
        Assert.Equal(Gui.Frame(1), Gui.Painted(b, 10, 9));
        Gui.Call(b, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 10, 9));
        Assert.Equal(Gui.Frame(2), Gui.Painted(b, 10, 9));
        Gui.Call(b, "OnMouseUp", Gui.Mouse(MouseButtons.Left, 10, 9));
        Assert.Equal(Gui.Frame(1), Gui.Painted(b, 10, 9));
        Gui.Call(b, "OnMouseLeave", System.EventArgs.Empty);
        Assert.Equal(Gui.Frame(0), Gui.Painted(b, 10, 9));
    }

    [Fact]
    public void PressingWithAnotherButtonOrMovingWithAButtonHeldShowsNoHoverOrPress()
    {
        var b = Button(3);
        // A right-button press leaves the idle frame.
        Gui.Call(b, "OnMouseDown", Gui.Mouse(MouseButtons.Right, 10, 9));
        Assert.Equal(Gui.Frame(0), Gui.Painted(b, 10, 9));
        // Moving with the left button held gives no hover either.
        Gui.Call(b, "OnMouseMove", Gui.Mouse(MouseButtons.Left, 10, 9));
        Assert.Equal(Gui.Frame(0), Gui.Painted(b, 10, 9));
    }

    [Fact]
    public void AStripWithFewerFramesThanTheStateDrawsNothingForIt()
    {
        var b = Button(2);
        Gui.Call(b, "OnMouseDown", Gui.Mouse(MouseButtons.Left, 10, 9));
        // The pressed state needs frame 2, which a two-frame strip lacks, so the painted pixel has
        // alpha 0.
        Assert.Equal(0, Gui.Painted(b, 10, 9).A);
    }

    [Fact]
    public void SetRegionTakesTheKeyAtTheGivenPoint()
    {
        // The mask's inside colour sits at (2, h-2): keyed there, the outline is the border.
        var b = new TransButton.TransButton { Size = new Size(20, 18), NumButtonState = 1 };
        var mask = Gui.Mask(20, 18, 1);
        mask.SetPixel(2, 16, Color.White);
        // Keying at (19, 0) leaves that corner outside the region while the centre stays inside.
        b.SetRegion(mask, new Point(19, 0));
        Assert.True(b.Region.IsVisible(10, 9));
        Assert.False(b.Region.IsVisible(19, 0));
    }
}
