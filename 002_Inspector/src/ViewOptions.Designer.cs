namespace Inspector
{
    partial class ViewOptions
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewOptions));
			this.debugClippingDisabled = new System.Windows.Forms.CheckBox();
			this.debugDrawTextFragments = new System.Windows.Forms.CheckBox();
			this.debugDrawRuler = new System.Windows.Forms.CheckBox();
			this.debugShowBlankPages = new System.Windows.Forms.CheckBox();
			this.debugRenderMarginMarks = new System.Windows.Forms.CheckBox();
			this.debugDrawDocumentGrids = new System.Windows.Forms.CheckBox();
			this.debugFillMarkedSpace = new System.Windows.Forms.CheckBox();
			this.showFormattingSymbols = new System.Windows.Forms.CheckBox();
			this.debugViewTypes = new System.Windows.Forms.CheckedListBox();
			this.keepOnSamePage = new System.Windows.Forms.CheckBox();
			this.debugBreakOnFail = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.debugClippingOutlines = new System.Windows.Forms.CheckBox();
			this.showSignatures = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// debugClippingDisabled
			// 
			this.debugClippingDisabled.AutoSize = true;
			this.debugClippingDisabled.Location = new System.Drawing.Point(9, 144);
			this.debugClippingDisabled.Name = "debugClippingDisabled";
			this.debugClippingDisabled.Size = new System.Drawing.Size(107, 17);
			this.debugClippingDisabled.TabIndex = 12;
			this.debugClippingDisabled.Text = "Clipping Disabled";
			this.debugClippingDisabled.UseVisualStyleBackColor = true;
			this.debugClippingDisabled.CheckedChanged += new System.EventHandler(this.DebugClippingDisabled_CheckedChanged);
			// 
			// debugDrawTextFragments
			// 
			this.debugDrawTextFragments.AutoSize = true;
			this.debugDrawTextFragments.Location = new System.Drawing.Point(9, 190);
			this.debugDrawTextFragments.Name = "debugDrawTextFragments";
			this.debugDrawTextFragments.Size = new System.Drawing.Size(135, 17);
			this.debugDrawTextFragments.TabIndex = 11;
			this.debugDrawTextFragments.Text = "Outline Text Fragments";
			this.debugDrawTextFragments.UseVisualStyleBackColor = true;
			this.debugDrawTextFragments.CheckedChanged += new System.EventHandler(this.DebugDrawTextFragments_CheckedChanged);
			// 
			// debugDrawRuler
			// 
			this.debugDrawRuler.AutoSize = true;
			this.debugDrawRuler.Location = new System.Drawing.Point(9, 55);
			this.debugDrawRuler.Name = "debugDrawRuler";
			this.debugDrawRuler.Size = new System.Drawing.Size(126, 17);
			this.debugDrawRuler.TabIndex = 10;
			this.debugDrawRuler.Text = "Display Vertical Ruler";
			this.debugDrawRuler.UseVisualStyleBackColor = true;
			this.debugDrawRuler.CheckedChanged += new System.EventHandler(this.DebugDrawRuler_CheckedChanged);
			// 
			// debugShowBlankPages
			// 
			this.debugShowBlankPages.AutoSize = true;
			this.debugShowBlankPages.Location = new System.Drawing.Point(9, 122);
			this.debugShowBlankPages.Name = "debugShowBlankPages";
			this.debugShowBlankPages.Size = new System.Drawing.Size(116, 17);
			this.debugShowBlankPages.TabIndex = 17;
			this.debugShowBlankPages.Text = "Show Blank Pages";
			this.debugShowBlankPages.UseVisualStyleBackColor = true;
			this.debugShowBlankPages.CheckedChanged += new System.EventHandler(this.DebugShowBlankPages_CheckedChanged);
			// 
			// debugRenderMarginMarks
			// 
			this.debugRenderMarginMarks.AutoSize = true;
			this.debugRenderMarginMarks.Location = new System.Drawing.Point(9, 77);
			this.debugRenderMarginMarks.Name = "debugRenderMarginMarks";
			this.debugRenderMarginMarks.Size = new System.Drawing.Size(100, 17);
			this.debugRenderMarginMarks.TabIndex = 16;
			this.debugRenderMarginMarks.Text = "Display Margins";
			this.debugRenderMarginMarks.UseVisualStyleBackColor = true;
			this.debugRenderMarginMarks.CheckedChanged += new System.EventHandler(this.DebugRenderMarginMarks_CheckedChanged);
			// 
			// debugDrawDocumentGrids
			// 
			this.debugDrawDocumentGrids.AutoSize = true;
			this.debugDrawDocumentGrids.Location = new System.Drawing.Point(9, 99);
			this.debugDrawDocumentGrids.Name = "debugDrawDocumentGrids";
			this.debugDrawDocumentGrids.Size = new System.Drawing.Size(134, 17);
			this.debugDrawDocumentGrids.TabIndex = 15;
			this.debugDrawDocumentGrids.Text = "Display Document Grid";
			this.debugDrawDocumentGrids.UseVisualStyleBackColor = true;
			this.debugDrawDocumentGrids.CheckedChanged += new System.EventHandler(this.DebugDrawDocumentGrids_CheckedChanged);
			// 
			// debugFillMarkedSpace
			// 
			this.debugFillMarkedSpace.AutoSize = true;
			this.debugFillMarkedSpace.Location = new System.Drawing.Point(9, 31);
			this.debugFillMarkedSpace.Name = "debugFillMarkedSpace";
			this.debugFillMarkedSpace.Size = new System.Drawing.Size(127, 17);
			this.debugFillMarkedSpace.TabIndex = 14;
			this.debugFillMarkedSpace.Text = "Show Floating Space";
			this.debugFillMarkedSpace.UseVisualStyleBackColor = true;
			this.debugFillMarkedSpace.CheckedChanged += new System.EventHandler(this.DebugFillMarkedSpace_CheckedChanged);
			// 
			// showFormattingSymbols
			// 
			this.showFormattingSymbols.AutoSize = true;
			this.showFormattingSymbols.Location = new System.Drawing.Point(9, 9);
			this.showFormattingSymbols.Name = "showFormattingSymbols";
			this.showFormattingSymbols.Size = new System.Drawing.Size(147, 17);
			this.showFormattingSymbols.TabIndex = 13;
			this.showFormattingSymbols.Text = "Show Formatting Symbols";
			this.showFormattingSymbols.UseVisualStyleBackColor = true;
			this.showFormattingSymbols.CheckedChanged += new System.EventHandler(this.DebugDrawPilcrows_CheckedChanged);
			// 
			// debugViewTypes
			// 
			this.debugViewTypes.FormattingEnabled = true;
			this.debugViewTypes.Items.AddRange(new object[] {
            "BookmarkFrame",
            "BoxFrame",
            "ClosureFrame",
            "ColumnFrame",
            "DocumentFrame",
            "DrawingFrame",
            "HorizontalRuleFrame",
            "LineFrame",
            "NullFrame",
            "PageFrame",
            "ParagraphFrame",
            "SectionFrame",
            "TabFrame",
            "TableFrame",
            "TableRowFrame",
            "TableCellFrame",
            "TextRunFrame"});
			this.debugViewTypes.Location = new System.Drawing.Point(180, 22);
			this.debugViewTypes.Name = "debugViewTypes";
			this.debugViewTypes.Size = new System.Drawing.Size(233, 259);
			this.debugViewTypes.TabIndex = 19;
			this.debugViewTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.DebugViewTypes_ItemCheck);
			// 
			// keepOnSamePage
			// 
			this.keepOnSamePage.AutoSize = true;
			this.keepOnSamePage.Location = new System.Drawing.Point(9, 264);
			this.keepOnSamePage.Name = "keepOnSamePage";
			this.keepOnSamePage.Size = new System.Drawing.Size(124, 17);
			this.keepOnSamePage.TabIndex = 21;
			this.keepOnSamePage.Text = "Keep on Same Page";
			this.keepOnSamePage.UseVisualStyleBackColor = true;
			this.keepOnSamePage.CheckedChanged += new System.EventHandler(this.KeepOnSamePage_CheckedChanged);
			// 
			// debugBreakOnFail
			// 
			this.debugBreakOnFail.AutoSize = true;
			this.debugBreakOnFail.Location = new System.Drawing.Point(9, 241);
			this.debugBreakOnFail.Name = "debugBreakOnFail";
			this.debugBreakOnFail.Size = new System.Drawing.Size(149, 17);
			this.debugBreakOnFail.TabIndex = 20;
			this.debugBreakOnFail.Text = "Break on Assertion Failure";
			this.debugBreakOnFail.UseVisualStyleBackColor = true;
			this.debugBreakOnFail.CheckedChanged += new System.EventHandler(this.DebugBreakOnFail_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(177, 6);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 13);
			this.label1.TabIndex = 22;
			this.label1.Text = "Annotate Frames by Type";
			// 
			// debugClippingOutlines
			// 
			this.debugClippingOutlines.AutoSize = true;
			this.debugClippingOutlines.Location = new System.Drawing.Point(9, 167);
			this.debugClippingOutlines.Name = "debugClippingOutlines";
			this.debugClippingOutlines.Size = new System.Drawing.Size(104, 17);
			this.debugClippingOutlines.TabIndex = 23;
			this.debugClippingOutlines.Text = "Clipping Outlines";
			this.debugClippingOutlines.UseVisualStyleBackColor = true;
			this.debugClippingOutlines.CheckedChanged += new System.EventHandler(this.DebugClippingOutlines_CheckedChanged);
			// 
			// showSignatures
			// 
			this.showSignatures.AutoSize = true;
			this.showSignatures.Location = new System.Drawing.Point(9, 213);
			this.showSignatures.Name = "showSignatures";
			this.showSignatures.Size = new System.Drawing.Size(106, 17);
			this.showSignatures.TabIndex = 24;
			this.showSignatures.Text = "Show Signatures";
			this.showSignatures.UseVisualStyleBackColor = true;
			this.showSignatures.CheckedChanged += new System.EventHandler(this.showSignatures_CheckedChanged);
			// 
			// ViewOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(421, 317);
			this.Controls.Add(this.showSignatures);
			this.Controls.Add(this.debugClippingOutlines);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.keepOnSamePage);
			this.Controls.Add(this.debugBreakOnFail);
			this.Controls.Add(this.debugViewTypes);
			this.Controls.Add(this.debugShowBlankPages);
			this.Controls.Add(this.debugRenderMarginMarks);
			this.Controls.Add(this.debugDrawDocumentGrids);
			this.Controls.Add(this.debugFillMarkedSpace);
			this.Controls.Add(this.showFormattingSymbols);
			this.Controls.Add(this.debugClippingDisabled);
			this.Controls.Add(this.debugDrawTextFragments);
			this.Controls.Add(this.debugDrawRuler);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewOptions";
			this.Text = "Options";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ViewOptions_FormClosed);
			this.Load += new System.EventHandler(this.ViewOptions_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox debugClippingDisabled;
        private System.Windows.Forms.CheckBox debugDrawTextFragments;
        private System.Windows.Forms.CheckBox debugDrawRuler;
        private System.Windows.Forms.CheckBox debugShowBlankPages;
        private System.Windows.Forms.CheckBox debugRenderMarginMarks;
        private System.Windows.Forms.CheckBox debugDrawDocumentGrids;
        private System.Windows.Forms.CheckBox debugFillMarkedSpace;
        private System.Windows.Forms.CheckBox showFormattingSymbols;
        private System.Windows.Forms.CheckedListBox debugViewTypes;
        private System.Windows.Forms.CheckBox keepOnSamePage;
        private System.Windows.Forms.CheckBox debugBreakOnFail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox debugClippingOutlines;
		private System.Windows.Forms.CheckBox showSignatures;
	}
}
