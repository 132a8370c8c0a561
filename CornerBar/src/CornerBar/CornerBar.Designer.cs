namespace CornerBar
{
    partial class CornerBar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DoubleBufferedPanel.DoubleBufferedPanel LeftPanel;
        private DoubleBufferedPanel.DoubleBufferedPanel RightPanel;
        private DoubleBufferedPanel.DoubleBufferedPanel CenterPanel;
        private System.Windows.Forms.PictureBox Logo_PixBox;
        private System.Windows.Forms.PictureBox Logo_PixBoxEx;
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LeftPanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.RightPanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.CenterPanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.Logo_PixBoxEx = new System.Windows.Forms.PictureBox();
            this.Logo_PixBox = new System.Windows.Forms.PictureBox();
            this.CenterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo_PixBoxEx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo_PixBox)).BeginInit();
            this.SuspendLayout();
            // 
            // LeftPanel
            // 
            this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(20, 30);
            this.LeftPanel.TabIndex = 0;
            this.LeftPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LeftPanel_MouseDown);
            this.LeftPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LeftPanel_MouseMove);
            // 
            // RightPanel
            // 
            this.RightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightPanel.Location = new System.Drawing.Point(292, 0);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(20, 30);
            this.RightPanel.TabIndex = 1;
            this.RightPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RightPanel_MouseDown);
            this.RightPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RightPanel_MouseMove);
            // 
            // CenterPanel
            // 
            this.CenterPanel.Controls.Add(this.Logo_PixBoxEx);
            this.CenterPanel.Controls.Add(this.Logo_PixBox);
            this.CenterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CenterPanel.Location = new System.Drawing.Point(20, 0);
            this.CenterPanel.Name = "CenterPanel";
            this.CenterPanel.Size = new System.Drawing.Size(272, 30);
            this.CenterPanel.TabIndex = 2;
            this.CenterPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CenterPanel_MouseDown);
            this.CenterPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CenterPanel_MouseMove);
            // 
            // Logo_PixBoxEx
            // 
            this.Logo_PixBoxEx.Location = new System.Drawing.Point(166, 4);
            this.Logo_PixBoxEx.Name = "Logo_PixBoxEx";
            this.Logo_PixBoxEx.Size = new System.Drawing.Size(100, 23);
            this.Logo_PixBoxEx.TabIndex = 1;
            this.Logo_PixBoxEx.TabStop = false;
            this.Logo_PixBoxEx.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Logo_PixBoxEx_MouseDown);
            this.Logo_PixBoxEx.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Logo_PixBoxEx_MouseMove);
            // 
            // Logo_PixBox
            // 
            this.Logo_PixBox.Location = new System.Drawing.Point(7, 4);
            this.Logo_PixBox.Name = "Logo_PixBox";
            this.Logo_PixBox.Size = new System.Drawing.Size(100, 23);
            this.Logo_PixBox.TabIndex = 0;
            this.Logo_PixBox.TabStop = false;
            this.Logo_PixBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Logo_PixBox_MouseDown);
            this.Logo_PixBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Logo_PixBox_MouseMove);
            // 
            // CornerBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.CenterPanel);
            this.Controls.Add(this.RightPanel);
            this.Controls.Add(this.LeftPanel);
            this.Name = "CornerBar";
            this.Size = new System.Drawing.Size(312, 30);
            this.CenterPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo_PixBoxEx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Logo_PixBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
