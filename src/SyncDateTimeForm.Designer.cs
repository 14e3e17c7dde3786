namespace SyncDateTime
{
    partial class SyncDateTimeForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncDateTimeForm));
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBoxPC = new System.Windows.Forms.GroupBox();
            this.textBoxPCTime = new System.Windows.Forms.TextBox();
            this.textBoxPCDate = new System.Windows.Forms.TextBox();
            this.groupBoxCamera = new System.Windows.Forms.GroupBox();
            this.textBoxCameraTime = new System.Windows.Forms.TextBox();
            this.textBoxCameraDate = new System.Windows.Forms.TextBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.firmwareVersionLabel = new System.Windows.Forms.Label();
            this.appVersionlabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.buttonSet = new System.Windows.Forms.Button();
            this.ixmevoLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.groupBoxPC.SuspendLayout();
            this.groupBoxCamera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxPC
            // 
            this.groupBoxPC.Controls.Add(this.textBoxPCTime);
            this.groupBoxPC.Controls.Add(this.textBoxPCDate);
            this.groupBoxPC.Location = new System.Drawing.Point(49, 189);
            this.groupBoxPC.Name = "groupBoxPC";
            this.groupBoxPC.Size = new System.Drawing.Size(243, 124);
            this.groupBoxPC.TabIndex = 0;
            this.groupBoxPC.TabStop = false;
            this.groupBoxPC.Text = "PC";
            // 
            // textBoxPCTime
            // 
            this.textBoxPCTime.Location = new System.Drawing.Point(21, 72);
            this.textBoxPCTime.Name = "textBoxPCTime";
            this.textBoxPCTime.ReadOnly = true;
            this.textBoxPCTime.Size = new System.Drawing.Size(198, 28);
            this.textBoxPCTime.TabIndex = 1;
            this.textBoxPCTime.TabStop = false;
            this.textBoxPCTime.Text = "00:00:00";
            this.textBoxPCTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxPCDate
            // 
            this.textBoxPCDate.Location = new System.Drawing.Point(21, 27);
            this.textBoxPCDate.Name = "textBoxPCDate";
            this.textBoxPCDate.ReadOnly = true;
            this.textBoxPCDate.Size = new System.Drawing.Size(198, 28);
            this.textBoxPCDate.TabIndex = 0;
            this.textBoxPCDate.TabStop = false;
            this.textBoxPCDate.Text = "2023-01-01";
            this.textBoxPCDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBoxCamera
            // 
            this.groupBoxCamera.Controls.Add(this.textBoxCameraTime);
            this.groupBoxCamera.Controls.Add(this.textBoxCameraDate);
            this.groupBoxCamera.Location = new System.Drawing.Point(505, 189);
            this.groupBoxCamera.Name = "groupBoxCamera";
            this.groupBoxCamera.Size = new System.Drawing.Size(243, 124);
            this.groupBoxCamera.TabIndex = 2;
            this.groupBoxCamera.TabStop = false;
            this.groupBoxCamera.Text = "CAMERA";
            // 
            // textBoxCameraTime
            // 
            this.textBoxCameraTime.Location = new System.Drawing.Point(21, 72);
            this.textBoxCameraTime.Name = "textBoxCameraTime";
            this.textBoxCameraTime.ReadOnly = true;
            this.textBoxCameraTime.Size = new System.Drawing.Size(198, 28);
            this.textBoxCameraTime.TabIndex = 1;
            this.textBoxCameraTime.TabStop = false;
            this.textBoxCameraTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxCameraDate
            // 
            this.textBoxCameraDate.Location = new System.Drawing.Point(21, 27);
            this.textBoxCameraDate.Name = "textBoxCameraDate";
            this.textBoxCameraDate.ReadOnly = true;
            this.textBoxCameraDate.Size = new System.Drawing.Size(198, 28);
            this.textBoxCameraDate.TabIndex = 0;
            this.textBoxCameraDate.TabStop = false;
            this.textBoxCameraDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 341);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(161, 18);
            this.label1.TabIndex = 8;
            this.label1.Text = "Firmware Version:";
            // 
            // firmwareVersionLabel
            // 
            this.firmwareVersionLabel.AutoSize = true;
            this.firmwareVersionLabel.Location = new System.Drawing.Point(203, 341);
            this.firmwareVersionLabel.Name = "firmwareVersionLabel";
            this.firmwareVersionLabel.Size = new System.Drawing.Size(0, 18);
            this.firmwareVersionLabel.TabIndex = 9;
            // 
            // appVersionlabel
            // 
            this.appVersionlabel.AutoSize = true;
            this.appVersionlabel.Location = new System.Drawing.Point(483, 341);
            this.appVersionlabel.Name = "appVersionlabel";
            this.appVersionlabel.Size = new System.Drawing.Size(116, 18);
            this.appVersionlabel.TabIndex = 10;
            this.appVersionlabel.Text = "App Version:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(605, 341);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(143, 18);
            this.label2.TabIndex = 11;
            this.label2.Text = "V0.3.2022.09.08";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.ErrorImage = null;
            this.pictureBoxLogo.Image = global::SyncDateTime.Properties.Resources.logo;
            this.pictureBoxLogo.Location = new System.Drawing.Point(294, 33);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxLogo.TabIndex = 4;
            this.pictureBoxLogo.TabStop = false;
            // 
            // buttonSet
            // 
            this.buttonSet.BackColor = System.Drawing.Color.White;
            this.buttonSet.Image = global::SyncDateTime.Properties.Resources.NotSync_64x32;
            this.buttonSet.Location = new System.Drawing.Point(319, 225);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(165, 55);
            this.buttonSet.TabIndex = 3;
            this.buttonSet.UseVisualStyleBackColor = false;
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // ixmevoLabel
            // 
            this.ixmevoLabel.AutoSize = true;
            this.ixmevoLabel.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ixmevoLabel.Location = new System.Drawing.Point(368, 45);
            this.ixmevoLabel.Name = "ixmevoLabel";
            this.ixmevoLabel.Size = new System.Drawing.Size(159, 36);
            this.ixmevoLabel.TabIndex = 12;
            this.ixmevoLabel.Text = "Ixmevo";
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.titleLabel.Location = new System.Drawing.Point(149, 109);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(500, 48);
            this.titleLabel.TabIndex = 13;
            this.titleLabel.Text = "時計設定 ● TIME SET";
            // 
            // SyncDateTimeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(804, 390);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.ixmevoLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.appVersionlabel);
            this.Controls.Add(this.firmwareVersionLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.groupBoxCamera);
            this.Controls.Add(this.groupBoxPC);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncDateTimeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SyncDateTime";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SyncDateTime_FormClosing);
            this.Load += new System.EventHandler(this.SyncDateTime_Load);
            this.groupBoxPC.ResumeLayout(false);
            this.groupBoxPC.PerformLayout();
            this.groupBoxCamera.ResumeLayout(false);
            this.groupBoxCamera.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.GroupBox groupBoxPC;
        private System.Windows.Forms.TextBox textBoxPCTime;
        private System.Windows.Forms.TextBox textBoxPCDate;
        private System.Windows.Forms.GroupBox groupBoxCamera;
        private System.Windows.Forms.TextBox textBoxCameraTime;
        private System.Windows.Forms.TextBox textBoxCameraDate;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label firmwareVersionLabel;
        private System.Windows.Forms.Label appVersionlabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label ixmevoLabel;
        private System.Windows.Forms.Label titleLabel;
    }
}
