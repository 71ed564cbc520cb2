using System;
using System.Drawing;
using System.Windows.Forms;

namespace SplitProvider2
{
    partial class Form1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.lstProvs = new APS.Forms.Controls.APSListBox();
            this.lblInstructions = new APS.Forms.Controls.APSLabel();
            this.btnGo = new APS.Forms.Controls.APSButton();
            this.txtLog = new APS.Forms.Controls.APSTextBox();
            this.btnClose = new APS.Forms.Controls.APSButton();
            this.pgbLog = new ProgressBar();
            this.bgwGo = new System.ComponentModel.BackgroundWorker();
            this.chkRecreateSequentialIds = new APS.Forms.Controls.APSCheckBox();
            this.chkRemoveLetters = new APS.Forms.Controls.APSCheckBox();
            this.SuspendLayout();
            // 
            // lstProvs
            // 
            this.lstProvs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lstProvs.FormattingEnabled = true;
            this.lstProvs.ItemHeight = 19;
            this.lstProvs.Location = new System.Drawing.Point(19, 19);
            this.lstProvs.Name = "lstProvs";
            this.lstProvs.Size = new System.Drawing.Size(320, 555);
            this.lstProvs.TabIndex = 0;
            // 
            // lblInstructions
            // 
            this.lblInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstructions.Location = new System.Drawing.Point(359, 19);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(622, 287);
            this.lblInstructions.TabIndex = 1;
            this.lblInstructions.Text = resources.GetString("lblInstructions.Text");
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.Location = new System.Drawing.Point(801, 642);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(80, 60);
            this.btnGo.TabIndex = 2;
            this.btnGo.Text = "Go";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // txtLog
            // 
            this.txtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLog.Location = new System.Drawing.Point(363, 326);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ScrollBars = ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(618, 267);
            this.txtLog.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(901, 642);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 60);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pgbLog
            // 
            this.pgbLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbLog.Location = new System.Drawing.Point(363, 606);
            this.pgbLog.Name = "pgbLog";
            this.pgbLog.Size = new System.Drawing.Size(618, 23);
            this.pgbLog.TabIndex = 5;
            // 
            // bgwGo
            // 
            this.bgwGo.WorkerReportsProgress = true;
            this.bgwGo.WorkerSupportsCancellation = true;
            this.bgwGo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwGo_DoWork);
            this.bgwGo.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwGo_ProgressChanged);
            this.bgwGo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwGo_RunWorkerCompleted);
            // 
            // chkRecreateSequentialIds
            // 
            this.chkRecreateSequentialIds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkRecreateSequentialIds.AutoSize = true;
            this.chkRecreateSequentialIds.Location = new System.Drawing.Point(19, 606);
            this.chkRecreateSequentialIds.Name = "chkRecreateSequentialIds";
            this.chkRecreateSequentialIds.Size = new System.Drawing.Size(193, 23);
            this.chkRecreateSequentialIds.TabIndex = 6;
            this.chkRecreateSequentialIds.Text = "Recreate Sequential Ids";
            this.chkRecreateSequentialIds.UseVisualStyleBackColor = true;
            // 
            // chkRemoveLetters
            // 
            this.chkRemoveLetters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkRemoveLetters.AutoSize = true;
            this.chkRemoveLetters.Location = new System.Drawing.Point(19, 649);
            this.chkRemoveLetters.Name = "chkRemoveLetters";
            this.chkRemoveLetters.Size = new System.Drawing.Size(137, 23);
            this.chkRemoveLetters.TabIndex = 7;
            this.chkRemoveLetters.Text = "Remove Letters";
            this.chkRemoveLetters.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 723);
            this.Controls.Add(this.chkRemoveLetters);
            this.Controls.Add(this.chkRecreateSequentialIds);
            this.Controls.Add(this.pgbLog);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lstProvs);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Split Provider Data";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private APS.Forms.Controls.APSListBox lstProvs;
        private APS.Forms.Controls.APSLabel lblInstructions;
        private APS.Forms.Controls.APSButton btnGo;
        private APS.Forms.Controls.APSTextBox txtLog;
        private APS.Forms.Controls.APSButton btnClose;
        private System.Windows.Forms.ProgressBar pgbLog;
        private System.ComponentModel.BackgroundWorker bgwGo;
        private APS.Forms.Controls.APSCheckBox chkRecreateSequentialIds;
        private APS.Forms.Controls.APSCheckBox chkRemoveLetters;
    }
}
