namespace AudioBot
{
    partial class VampEditorForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VampEditorForm));
            this.btnOk = new cylerel.Controls.cylerelButton();
            this.btnCancel = new cylerel.Controls.cylerelButton();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.btnOk.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.btnOk.ButtonText = "OK";
            this.btnOk.CornerRadius = 4;
            this.btnOk.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.Color.LightGray;
            this.btnOk.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.btnOk.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.btnOk.Location = new System.Drawing.Point(314, 167);
            this.btnOk.Name = "btnOk";
            this.btnOk.Pressed = false;
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 32;
            this.btnOk.Toggle = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.btnCancel.ButtonColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.btnCancel.ButtonText = "Cancel";
            this.btnCancel.CornerRadius = 4;
            this.btnCancel.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForeColor = System.Drawing.Color.LightGray;
            this.btnCancel.HighlightColor1 = System.Drawing.Color.FromArgb(127, 127, 127);
            this.btnCancel.HighlightColor2 = System.Drawing.Color.FromArgb(69, 69, 69);
            this.btnCancel.Location = new System.Drawing.Point(402, 167);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Pressed = false;
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Toggle = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // VampEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(42,42,42);
            this.ClientSize = new System.Drawing.Size(791, 202);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VampEditorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Editor";
            this.Load += new System.EventHandler(this.VampEditorForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private cylerel.Controls.cylerelButton btnOk;
        private cylerel.Controls.cylerelButton btnCancel;
    }
}
