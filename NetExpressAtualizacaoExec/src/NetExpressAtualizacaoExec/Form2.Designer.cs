namespace NetExpressAtualizacaoExec
{
    partial class Form2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ProgressBar pbUpdate;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Label lblPercent;

        public delegate void AlterarProgressoCallback(NetExpressUpdaterUtil.Comm.Data.ProgressoObj progresso);
        public delegate void SetErrorCallback(string texto, System.Drawing.Color cor);

        #region Código gerado pelo Windows Form Designer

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
			this.pbUpdate = new System.Windows.Forms.ProgressBar();
			this.lblError = new System.Windows.Forms.Label();
			this.lblPercent = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pbUpdate
			// 
			this.pbUpdate.Location = new System.Drawing.Point(12, 37);
			this.pbUpdate.Name = "pbUpdate";
			this.pbUpdate.Size = new System.Drawing.Size(583, 23);
			this.pbUpdate.TabIndex = 0;
			// 
			// lblError
			// 
			this.lblError.AutoSize = true;
			this.lblError.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblError.Location = new System.Drawing.Point(219, 75);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(0, 20);
			this.lblError.TabIndex = 1;
			this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPercent
			// 
			this.lblPercent.AutoSize = true;
			this.lblPercent.BackColor = System.Drawing.Color.Transparent;
			this.lblPercent.Location = new System.Drawing.Point(289, 21);
			this.lblPercent.Name = "lblPercent";
			this.lblPercent.Size = new System.Drawing.Size(0, 13);
			this.lblPercent.TabIndex = 2;
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(607, 107);
			this.Controls.Add(this.lblPercent);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.pbUpdate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form2";
			this.Text = "Atualização";
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
