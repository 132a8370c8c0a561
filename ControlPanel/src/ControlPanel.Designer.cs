namespace ControlPanel
{
    partial class ControlPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPanel));
            this.BodyBasePanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.HeaderBasePanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.HeaderPanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.HdrMiddlePanel = new System.Windows.Forms.Panel();
            this.DragBarPanel = new System.Windows.Forms.Panel();
            this.HdrRightPanel = new System.Windows.Forms.Panel();
            this.MaxPlaybackDurationLabel = new System.Windows.Forms.Label();
            this.HdrLeftPanel = new System.Windows.Forms.Panel();
            this.CurrPlaybackDurationLabel = new System.Windows.Forms.Label();
            this.HeaderBasePanel.SuspendLayout();
            this.HeaderPanel.SuspendLayout();
            this.HdrMiddlePanel.SuspendLayout();
            this.HdrRightPanel.SuspendLayout();
            this.HdrLeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BodyBasePanel
            // 
            this.BodyBasePanel.BackColor = System.Drawing.Color.Transparent;
            this.BodyBasePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BodyBasePanel.Location = new System.Drawing.Point(0, 18);
            this.BodyBasePanel.Name = "BodyBasePanel";
            this.BodyBasePanel.Size = new System.Drawing.Size(522, 70);
            this.BodyBasePanel.TabIndex = 1;
            this.BodyBasePanel.Resize += new System.EventHandler(this.BodyBasePanel_Resize);
            // 
            // HeaderBasePanel
            // 
            this.HeaderBasePanel.BackColor = System.Drawing.Color.Transparent;
            this.HeaderBasePanel.Controls.Add(this.HeaderPanel);
            this.HeaderBasePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.HeaderBasePanel.Location = new System.Drawing.Point(0, 0);
            this.HeaderBasePanel.Name = "HeaderBasePanel";
            this.HeaderBasePanel.Size = new System.Drawing.Size(522, 18);
            this.HeaderBasePanel.TabIndex = 0;
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.HeaderPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.HeaderPanel.Controls.Add(this.HdrMiddlePanel);
            this.HeaderPanel.Controls.Add(this.HdrRightPanel);
            this.HeaderPanel.Controls.Add(this.HdrLeftPanel);
            this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.Padding = new System.Windows.Forms.Padding(2);
            this.HeaderPanel.Size = new System.Drawing.Size(522, 18);
            this.HeaderPanel.TabIndex = 0;
            // 
            // HdrMiddlePanel
            // 
            this.HdrMiddlePanel.BackColor = System.Drawing.Color.Black;
            this.HdrMiddlePanel.Controls.Add(this.DragBarPanel);
            this.HdrMiddlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HdrMiddlePanel.Location = new System.Drawing.Point(62, 2);
            this.HdrMiddlePanel.Name = "HdrMiddlePanel";
            this.HdrMiddlePanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.HdrMiddlePanel.Size = new System.Drawing.Size(398, 14);
            this.HdrMiddlePanel.TabIndex = 2;
            this.HdrMiddlePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.HdrMiddlePanel_Paint);
            // 
            // DragBarPanel
            // 
            this.DragBarPanel.BackColor = System.Drawing.Color.DarkGray;
            this.DragBarPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("DragBarPanel.BackgroundImage")));
            this.DragBarPanel.Location = new System.Drawing.Point(0, 0);
            this.DragBarPanel.Name = "DragBarPanel";
            this.DragBarPanel.Size = new System.Drawing.Size(21, 13);
            this.DragBarPanel.TabIndex = 0;
            this.DragBarPanel.MouseLeave += new System.EventHandler(this.DragBarPanel_MouseLeave);
            this.DragBarPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DragBarPanel_MouseDown);
            this.DragBarPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DragBarPanel_MouseMove);
            this.DragBarPanel.MouseEnter += new System.EventHandler(this.DragBarPanel_MouseEnter);
            this.DragBarPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.DragBarPanel_Paint);
            this.DragBarPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DragBarPanel_MouseUp);
            // 
            // HdrRightPanel
            // 
            this.HdrRightPanel.BackColor = System.Drawing.Color.Black;
            this.HdrRightPanel.Controls.Add(this.MaxPlaybackDurationLabel);
            this.HdrRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.HdrRightPanel.Location = new System.Drawing.Point(460, 2);
            this.HdrRightPanel.Name = "HdrRightPanel";
            this.HdrRightPanel.Size = new System.Drawing.Size(60, 14);
            this.HdrRightPanel.TabIndex = 1;
            // 
            // MaxPlaybackDurationLabel
            // 
            this.MaxPlaybackDurationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MaxPlaybackDurationLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.MaxPlaybackDurationLabel.Location = new System.Drawing.Point(0, 0);
            this.MaxPlaybackDurationLabel.Name = "MaxPlaybackDurationLabel";
            this.MaxPlaybackDurationLabel.Size = new System.Drawing.Size(60, 14);
            this.MaxPlaybackDurationLabel.TabIndex = 0;
            this.MaxPlaybackDurationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MaxPlaybackDurationLabel.Visible = false;
            // 
            // HdrLeftPanel
            // 
            this.HdrLeftPanel.BackColor = System.Drawing.Color.Black;
            this.HdrLeftPanel.Controls.Add(this.CurrPlaybackDurationLabel);
            this.HdrLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.HdrLeftPanel.Location = new System.Drawing.Point(2, 2);
            this.HdrLeftPanel.Name = "HdrLeftPanel";
            this.HdrLeftPanel.Size = new System.Drawing.Size(60, 14);
            this.HdrLeftPanel.TabIndex = 0;
            // 
            // CurrPlaybackDurationLabel
            // 
            this.CurrPlaybackDurationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CurrPlaybackDurationLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.CurrPlaybackDurationLabel.Location = new System.Drawing.Point(0, 0);
            this.CurrPlaybackDurationLabel.Name = "CurrPlaybackDurationLabel";
            this.CurrPlaybackDurationLabel.Size = new System.Drawing.Size(60, 14);
            this.CurrPlaybackDurationLabel.TabIndex = 0;
            this.CurrPlaybackDurationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.CurrPlaybackDurationLabel.Visible = false;
            // 
            // ControlPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BodyBasePanel);
            this.Controls.Add(this.HeaderBasePanel);
            this.Name = "ControlPanel";
            this.Size = new System.Drawing.Size(522, 88);
            this.HeaderBasePanel.ResumeLayout(false);
            this.HeaderPanel.ResumeLayout(false);
            this.HdrMiddlePanel.ResumeLayout(false);
            this.HdrRightPanel.ResumeLayout(false);
            this.HdrLeftPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DoubleBufferedPanel.DoubleBufferedPanel HeaderBasePanel;
        private DoubleBufferedPanel.DoubleBufferedPanel BodyBasePanel;
        private DoubleBufferedPanel.DoubleBufferedPanel HeaderPanel;
        private System.Windows.Forms.Panel HdrLeftPanel;
        private System.Windows.Forms.Panel HdrRightPanel;
        private System.Windows.Forms.Panel HdrMiddlePanel;
        private System.Windows.Forms.Label CurrPlaybackDurationLabel;
        private System.Windows.Forms.Label MaxPlaybackDurationLabel;
        private System.Windows.Forms.Panel DragBarPanel;
    }
}
