// Test helpers: drawn strips and masks, a shown host form, and calls of the controls' protected
// members, so that the designer's own event wiring runs.
using System;
using System.Drawing;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Gui
{
    public static readonly Color Key = Color.FromArgb(255, 255, 0, 255);

    public static Color Frame(int i) => Color.FromArgb(255, 40 * (i + 1), 100, 10 * i);

    /// <summary>Frames of w x h side by side, frame i filled with Frame(i).</summary>
    public static Bitmap Strip(int w, int h, int frames)
    {
        var bm = new Bitmap(w * frames, h);
        using (var g = Graphics.FromImage(bm))
            for (int i = 0; i < frames; i++)
                using (var b = new SolidBrush(Frame(i)))
                    g.FillRectangle(b, w * i, 0, w, h);
        return bm;
    }

    /// <summary>Each frame keyed on a 3 pixel border, so (2, h-2) and the top-right are key.</summary>
    public static Bitmap Mask(int w, int h, int frames)
    {
        var bm = new Bitmap(w * frames, h);
        for (int x = 0; x < bm.Width; x++)
            for (int y = 0; y < h; y++)
                bm.SetPixel(x, y, x % w < 3 || x % w >= w - 3 || y < 3 || y >= h - 3 ? Key : Color.White);
        return bm;
    }

    public static Form Host(Control c, int width = 0, int height = 0)
    {
        var f = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 50), ClientSize = new Size(700, 500) };
        if (width > 0) c.Size = new Size(width, height);
        f.Controls.Add(c);
        f.Show();
        Application.DoEvents();
        return f;
    }

    /// <summary>A private pointer field's value, read by IL: Mono's reflection can't box one.</summary>
    public static IntPtr PointerField(object o, string name)
    {
        var field = o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        var get = new DynamicMethod("get", typeof(IntPtr), new[] { typeof(object) }, o.GetType(), true);
        var il = get.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, field);
        il.Emit(OpCodes.Ret);
        return (IntPtr)get.Invoke(null, new[] { o });
    }

    public static void Call(Control c, string method, params object[] args) =>
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, args);

    public static MouseEventArgs Mouse(MouseButtons b, int x, int y) => new MouseEventArgs(b, b == MouseButtons.None ? 0 : 1, x, y, 0);

    /// <summary>The colour OnPaint leaves at (x, y) on a bitmap of the control's size.</summary>
    public static Color Painted(Control c, int x, int y)
    {
        using (var bm = new Bitmap(c.Width, c.Height))
        {
            using (var g = Graphics.FromImage(bm))
                Call(c, "OnPaint", new PaintEventArgs(g, c.ClientRectangle));
            return bm.GetPixel(x, y);
        }
    }
}
