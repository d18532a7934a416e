namespace DalraVan
{
    partial class FrmDodger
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

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrFrame = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrFrame
            // 
            this.tmrFrame.Interval = 20;
            this.tmrFrame.Tick += new System.EventHandler(this.tmrFrame_Tick);
            // 
            // FrmDodger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmDodger";
            this.Text = "Dodger";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmDodger_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FrmDodger_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmDodger_MouseMove);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Timer tmrFrame;
    }
}
