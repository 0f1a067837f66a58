namespace HT_CheckProcess
{
    partial class Form_CheckProcess
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.txtPKLNo = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPartID = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCustPart = new System.Windows.Forms.TextBox();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.btnClose = new System.Windows.Forms.Button();
            this.cbxOffLine = new System.Windows.Forms.CheckBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(12, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(190, 26);
            this.label2.Text = "Order Customer No.";
            // 
            // txtPKLNo
            // 
            this.txtPKLNo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtPKLNo.Enabled = false;
            this.txtPKLNo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtPKLNo.Location = new System.Drawing.Point(208, 9);
            this.txtPKLNo.Name = "txtPKLNo";
            this.txtPKLNo.ReadOnly = true;
            this.txtPKLNo.Size = new System.Drawing.Size(260, 29);
            this.txtPKLNo.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(12, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 26);
            this.label1.Text = "1-Way / Part ID";
            // 
            // txtPartID
            // 
            this.txtPartID.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtPartID.Enabled = false;
            this.txtPartID.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtPartID.Location = new System.Drawing.Point(208, 44);
            this.txtPartID.Name = "txtPartID";
            this.txtPartID.ReadOnly = true;
            this.txtPartID.Size = new System.Drawing.Size(260, 29);
            this.txtPartID.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(12, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(180, 26);
            this.label3.Text = "KB ลูกค้า / Cust Part";
            // 
            // txtCustPart
            // 
            this.txtCustPart.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtCustPart.Enabled = false;
            this.txtCustPart.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.txtCustPart.Location = new System.Drawing.Point(208, 79);
            this.txtCustPart.Name = "txtCustPart";
            this.txtCustPart.ReadOnly = true;
            this.txtCustPart.Size = new System.Drawing.Size(260, 29);
            this.txtCustPart.TabIndex = 8;
            // 
            // dataGrid
            // 
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dataGrid.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.dataGrid.Location = new System.Drawing.Point(9, 120);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.SelectionBackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGrid.SelectionForeColor = System.Drawing.SystemColors.HotTrack;
            this.dataGrid.Size = new System.Drawing.Size(460, 361);
            this.dataGrid.TabIndex = 9;
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.btnClose.Location = new System.Drawing.Point(341, 487);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(128, 33);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click_1);
            // 
            // cbxOffLine
            // 
            this.cbxOffLine.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.cbxOffLine.Location = new System.Drawing.Point(12, 487);
            this.cbxOffLine.Name = "cbxOffLine";
            this.cbxOffLine.Size = new System.Drawing.Size(153, 33);
            this.cbxOffLine.TabIndex = 17;
            this.cbxOffLine.Text = "Off Line";
            this.cbxOffLine.CheckStateChanged += new System.EventHandler(this.cbxOffLine_CheckStateChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 3600000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form_CheckProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(478, 565);
            this.ControlBox = false;
            this.Controls.Add(this.cbxOffLine);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.txtCustPart);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPartID);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPKLNo);
            this.Controls.Add(this.label2);
            this.Name = "Form_CheckProcess";
            this.Text = "Checking Process";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form_CheckProcess_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPKLNo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPartID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCustPart;
        private System.Windows.Forms.DataGrid dataGrid;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox cbxOffLine;
        private System.Windows.Forms.Timer timer1;
    }
}
