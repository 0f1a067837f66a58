namespace HT_CheckProcess
{
    partial class Form_Warning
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.txtScanLeader = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 100F, System.Drawing.FontStyle.Regular);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(138, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(238, 169);
            this.label2.Text = "NG";
            // 
            // lblWarning
            // 
            this.lblWarning.Font = new System.Drawing.Font("Tahoma", 22F, System.Drawing.FontStyle.Regular);
            this.lblWarning.ForeColor = System.Drawing.Color.White;
            this.lblWarning.Location = new System.Drawing.Point(47, 205);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(374, 88);
            this.lblWarning.Text = "Scan Part ID incorrect";
            // 
            // txtScanLeader
            // 
            this.txtScanLeader.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtScanLeader.Enabled = false;
            this.txtScanLeader.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtScanLeader.Location = new System.Drawing.Point(47, 331);
            this.txtScanLeader.Name = "txtScanLeader";
            this.txtScanLeader.ReadOnly = true;
            this.txtScanLeader.Size = new System.Drawing.Size(374, 32);
            this.txtScanLeader.TabIndex = 4;
            // 
            // Form_Warning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Red;
            this.ClientSize = new System.Drawing.Size(478, 565);
            this.ControlBox = false;
            this.Controls.Add(this.txtScanLeader);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.label2);
            this.Name = "Form_Warning";
            this.Text = "Checking Process";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form_Warning_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.TextBox txtScanLeader;


    }
}
