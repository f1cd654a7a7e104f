namespace Jalbevel {
    partial class frmValueVend {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TDBGProdPair;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmValueVend));
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.c1TDBGProdPair = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();

            ((System.ComponentModel.ISupportInitialize)(this.c1TDBGProdPair)).BeginInit();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(540, 25);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(540, 54);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // c1TDBGProdPair
            // 
            this.c1TDBGProdPair.AllowColMove = false;
            this.c1TDBGProdPair.AllowColSelect = false;
            this.c1TDBGProdPair.AllowRowSelect = false;
            this.c1TDBGProdPair.AllowSort = false;
            this.c1TDBGProdPair.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.c1TDBGProdPair.GroupByCaption = "Drag a column header here to group by that column";
            this.c1TDBGProdPair.Images.Add(((System.Drawing.Image)(resources.GetObject("c1TDBGProdPair.Images"))));
            this.c1TDBGProdPair.Location = new System.Drawing.Point(12, 25);
            this.c1TDBGProdPair.Name = "c1TDBGProdPair";
            this.c1TDBGProdPair.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1TDBGProdPair.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1TDBGProdPair.PreviewInfo.ZoomFactor = 75;
            this.c1TDBGProdPair.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1TDBGProdPair.PrintInfo.PageSettings")));
            this.c1TDBGProdPair.Size = new System.Drawing.Size(510, 278);
            this.c1TDBGProdPair.TabIndex = 3;
            this.c1TDBGProdPair.Text = "c1TrueDBGrid1";
            this.c1TDBGProdPair.PropBag = resources.GetString("c1TDBGProdPair.PropBag");
            this.c1TDBGProdPair.BeforeColUpdate += new C1.Win.C1TrueDBGrid.BeforeColUpdateEventHandler(this.c1TDBGProdPair_BeforeColUpdate);
            this.c1TDBGProdPair.AfterColUpdate += new C1.Win.C1TrueDBGrid.ColEventHandler(this.c1TDBGProdPair_AfterColUpdate);

            // 
            // frmValueVend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 320);
            this.Controls.Add(this.c1TDBGProdPair);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Name = "frmValueVend";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmValueVend";
            this.Load += new System.EventHandler(this.frmValueVend_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1TDBGProdPair)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
