/*
 * A short host of the parts, the way a viewer program drives them: a top CornerBar that drags the
 * window and closes it, a DataPanel whose TV area lists the tuner's channels, and a ControlPanel.
 * Every strip and mask is a placeholder drawn in code. Tab commands switch the DataPanel's view;
 * any other command shows its number in the title.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlPanel;
using DataPanel;
using NativeWin32API;
using NS_ManagedEagleDTV;

/// <summary>
/// The form owns every part and all the data they share: the tuner wrapper, the native-call block,
/// the DataPanel and the channel list. Each command from the bar, the strip and the DataPanel ends
/// in OnCommand.
/// </summary>
class ExampleForm : Form
{
    /// <summary>
    /// Tab command numbers that OnCommand turns into view modes. They differ from the bar's 1 to 5,
    /// the pad's 110 to 114, Back and Reload at 104 and 105, and the strip's 201 upward, so each
    /// click maps to one case.
    /// </summary>
    const int CmdTabTV = 101, CmdTabRecord = 102, CmdTabData = 103;
    const uint WM_CLOSE = 0x0010;

    /// <summary>
    /// Holds a native block until Dispose frees it. The FormClosed handler disposes it, and it must
    /// not be used after that.
    /// </summary>
    readonly NativeWin32Calls win32 = new NativeWin32Calls();
    readonly ManagedEagleDTV dtv = new ManagedEagleDTV();
    readonly DataPanel.DataPanel data = new DataPanel.DataPanel { Dock = DockStyle.Right };
    readonly ListBox channels = new ListBox { Dock = DockStyle.Fill };

    /// <summary>Frames of one colour, lighter with each mouse state, with a dark edge.</summary>
    static Bitmap Strip(int w, int h, int frames, Color c)
    {
        // The frames sit side by side, so 18-pixel frames times 3 give a 54 by 18 bitmap.
        var bm = new Bitmap(w * frames, h);
        using (var g = Graphics.FromImage(bm))
            for (int i = 0; i < frames; i++)
            {
                // The lightening factor rises by a third per frame: frame 0 keeps the colour, and
                // frames 1 and 2 are a third and two thirds lighter.
                g.FillRectangle(new SolidBrush(ControlPaint.Light(c, i / 3f)), w * i, 0, w, h);
                // Width and height less one keep the edge inside its own frame rather than on the
                // next one.
                g.DrawRectangle(Pens.Black, w * i, 0, w - 1, h - 1);
            }
        return bm;
    }

    /// <summary>Magenta key round an ellipse in each frame.</summary>
    static Bitmap Mask(int w, int h, int frames)
    {
        var bm = new Bitmap(w * frames, h);
        using (var g = Graphics.FromImage(bm))
        {
            // Everything outside the white ellipses stays magenta.
            g.Clear(Color.Magenta);
            for (int i = 0; i < frames; i++)
                g.FillEllipse(Brushes.White, w * i, 0, w, h);
        }
        return bm;
    }

    /// <summary>
    /// The strip and the mask are built with the same size and frame count, so their frames line
    /// up. The count defaults to 3, and the tabs pass 4.
    /// </summary>
    static IndvBtnInfo Btn(int cmd, int w, int h, Color c, int frames = 3) =>
        new IndvBtnInfo { iBtnCmd = cmd, iNumBtnState = frames, BtnSize = new Size(w, h), bm_Btn = Strip(w, h, frames, c), bm_Btn_Mask = Mask(w, h, frames) };

    /// <summary>
    /// Bar buttons get 18 by 18 pixel, three-frame images and set only a command and bitmaps.
    /// </summary>
    static CornerBar.IndvBtnInfo BarBtn(int cmd) =>
        new CornerBar.IndvBtnInfo { iBtnCmd = cmd, bm_Btn = Strip(18, 18, 3, Color.SteelBlue), bm_Btn_Mask = Mask(18, 18, 3) };

    /// <summary>The pad: Up, Down, Left, Right and Enter, in key colours for the mask.</summary>
    static Bitmap Pad(Color[] parts)
    {
        var bm = new Bitmap(66, 36);
        using (var g = Graphics.FromImage(bm))
        {
            g.Clear(Color.Black);
            // The five rectangles are Up, Down, Left, Right and Enter, in the same order as the
            // colours in parts. The black left between them belongs to none of them.
            var rects = new[] { new Rectangle(25, 0, 16, 11), new Rectangle(25, 25, 16, 11), new Rectangle(0, 11, 24, 14), new Rectangle(42, 11, 24, 14), new Rectangle(25, 12, 16, 12) };
            for (int i = 0; i < 5; i++)
                g.FillRectangle(new SolidBrush(parts[i]), rects[i]);
        }
        return bm;
    }

    /// <summary>
    /// With a part of -1 no index matches, so the pad is all gray; this is the normal image. With
    /// 0, only Up is white.
    /// </summary>
    static Bitmap Pressed(int part) =>
        Pad(Enumerable.Range(0, 5).Select(i => i == part ? Color.White : Color.Gray).ToArray());

    ExampleForm()
    {
        FormBorderStyle = FormBorderStyle.None;
        ClientSize = new Size(728, 500);
        Text = "Example";

        var bar = new CornerBar.CornerBar
        {
            Dock = DockStyle.Top, LeftBitmap = Strip(12, 30, 1, Color.Navy), RightBitmap = Strip(12, 30, 1, Color.Navy),
            CenterBitmap = Strip(8, 30, 1, Color.MidnightBlue), LogoBitmap = Strip(60, 20, 1, Color.Goldenrod),
            HelpBtnInfo = BarBtn(1), ResizeUpBtnInfo = BarBtn(2), ResizeDnBtnInfo = BarBtn(3), MinimizeBtnInfo = BarBtn(4), ExitBtnInfo = BarBtn(5),
        };
        // Without this the bar's drag handlers leave the window where it is, and the borderless
        // form would have no way to be moved.
        bar.ParentForm = this;

        var strip = new ControlPanel.ControlPanel
        {
            Dock = DockStyle.Bottom, BodyBkgndBitmap = Strip(10, 66, 1, Color.DimGray),
            BtnSkipFront = Btn(201, 30, 24, Color.SeaGreen), BtnStop = Btn(202, 30, 24, Color.SeaGreen), BtnPause = Btn(203, 30, 24, Color.SeaGreen),
            BtnPlay = Btn(204, 30, 24, Color.SeaGreen), BtnFFwd = Btn(205, 30, 24, Color.SeaGreen), BtnRecord = Btn(206, 30, 24, Color.Firebrick),
            BtnVolDn = Btn(207, 20, 20, Color.Teal), BtnVolUp = Btn(208, 20, 20, Color.Teal),
            BtnVolLevels = Enumerable.Range(0, 7).Select(i => Btn(220 + i, 20, 20, Color.FromArgb(30 * i, 120, 120))).ToArray(),
            BtnAudioMode = Btn(209, 30, 20, Color.Peru), BtnSetting = Btn(210, 30, 20, Color.Peru), BtnGuide = Btn(211, 30, 20, Color.Peru),
            BtnAudioModeLong = Btn(209, 30, 20, Color.Peru), BtnSettingLong = Btn(210, 30, 20, Color.Peru), BtnGuideLong = Btn(211, 30, 20, Color.Peru),
            BtnSrcTV = Btn(212, 30, 20, Color.Olive), BtnSrcRD = Btn(213, 30, 20, Color.Olive),
            BtnChnDn = Btn(214, 20, 20, Color.Teal), BtnChn = Btn(215, 20, 20, Color.Teal), BtnChnUp = Btn(216, 20, 20, Color.Teal),
            BtnDragBar = new DragBtnInfo { iNumBtnState = 4, BtnSize = new Size(21, 13), bm_Btn = Strip(21, 13, 4, Color.Silver), iMaxVal = 1000 },
            DisplayFFRWBtn = true,
        };

        // One key colour for each pad part, in the order Pad draws them.
        var key = new[] { Color.FromArgb(255, 64, 64), Color.FromArgb(0, 0, 255), Color.FromArgb(0, 255, 0), Color.FromArgb(192, 192, 0), Color.FromArgb(255, 255, 0) };
        data.TabBaseBkgndBitmap = Strip(25, 10, 1, Color.DarkSlateGray);
        data.NaviBaseBkgndBitmap = Strip(10, 63, 1, Color.DarkSlateGray);
        data.DataBodyBaseBkgndBitmap = Strip(10, 10, 1, Color.Black);
        data.NaviBar_Base_Out_Bitmap = Strip(181, 63, 1, Color.SlateGray);
        data.NaviBar_Base_In_Bitmap = Strip(181, 63, 1, Color.LightSlateGray);
        data.NaviBtn_Norm_Bitmap = Pressed(-1);
        data.NaviBtn_Mask_Bitmap = Pad(key);
        data.NaviBtn_UpPressed_Bitmap = Pressed(0);
        data.NaviBtn_DownPressed_Bitmap = Pressed(1);
        data.NaviBtn_LeftPressed_Bitmap = Pressed(2);
        data.NaviBtn_RightPressed_Bitmap = Pressed(3);
        data.NaviBtn_EnterPressed_Bitmap = Pressed(4);
        data.NaviBtnCmdArr = new[] { 110, 111, 112, 113, 114 };
        data.TabBtn_TV = Btn(CmdTabTV, 25, 80, Color.CadetBlue, 4);
        data.TabBtn_Record = Btn(CmdTabRecord, 25, 80, Color.IndianRed, 4);
        data.TabBtn_Data = Btn(CmdTabData, 25, 80, Color.DarkKhaki, 4);
        data.Button_Back = Btn(104, 40, 24, Color.Gray);
        data.Button_Reload = Btn(105, 40, 24, Color.Gray);

        // WinForms docks the controls added last first. The bar and strip take the top and bottom,
        // the DataPanel the right, and the Fill panel, added first, what is left.
        Controls.Add(new Panel { Dock = DockStyle.Fill, BackColor = Color.Black });
        Controls.Add(data);
        Controls.Add(strip);
        Controls.Add(bar);

        // Each RenderGUIResource call comes after all that control's bitmaps and button infos have
        // been assigned.
        bar.RenderGUIResource();
        strip.RenderGUIResource();
        strip.DragBarPosition = 0;
        strip.VolLevel = 3;
        data.RenderGUIResource();
        data.TVListAreaPanelCtrl.Controls.Add(channels);
        data.CurrViewMode = ViewMode.ViewMode_TV;
        data.ShowWaitMessage = false;

        // Each call replaces any earlier callback on that control.
        bar.SetBtnClickEvent(OnCommand);
        strip.SetBtnClickEvent(OnCommand);
        data.SetBtnClickEvent(OnCommand);

        // The library is loaded before the device, and reading Handle makes sure the window handle
        // exists.
        dtv.LoadEagleDTVLib();
        dtv.LoadEagleDTVDev(Handle);
        // The callback runs once per channel record and adds "number  name" to the list.
        dtv.SetUpdateSDTNotification(ch => channels.Items.Add(ch.iRemokonChnNum + "  " + ch.name));
        dtv.ForceUpdateSDT();

        FormClosed += (s, e) => { dtv.Dispose(); win32.Dispose(); };
    }

    void OnCommand(int cmd)
    {
        // Command 5 is the exit button. Posting WM_CLOSE queues the close, so the click handler
        // returns before the form shuts down.
        if (cmd == 5)
            win32.Call_PostMessage(Handle, WM_CLOSE, 0, 0);
        else if (cmd == CmdTabTV || cmd == CmdTabRecord || cmd == CmdTabData)
            data.CurrViewMode = cmd == CmdTabTV ? ViewMode.ViewMode_TV : cmd == CmdTabRecord ? ViewMode.ViewMode_Record : ViewMode.ViewMode_Data;
        else
            Text = "Command " + cmd;
    }

    /// <summary>
    /// Windows Forms needs the UI thread to be a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.Run(new ExampleForm());
    }
}
