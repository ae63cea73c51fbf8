using System;
using System.Drawing;
using System.Windows.Forms;

namespace Editor
{
	/// <summary>
	/// Modal box asking for a line number between the bounds given to SetValues.
	/// </summary>
	class GotoDialog : Form
	{
		public GotoDialog()
		{
			this.InitializeComponent();
		}

		public void SetValues(int min, int max)
		{
			_min = min;
			_max = max;
			lineLabel.Text = $"Line number ({min} - {max}):";
		}

		/// <summary>
		/// Null when the box holds no whole number within the bounds.
		/// </summary>
		public int? Line
		{
			get
			{
				if (int.TryParse(lineBox.Text, out int line) && line >= _min && line <= _max)
					return line;
				return null;
			}
		}

		private int _min;
		private int _max;

		#region Designer
		private Label lineLabel;
		private TextBox lineBox;
		private Button okButton;
		private Button cancelButton;

		private void InitializeComponent()
		{
			this.lineLabel = new Label();
			this.lineBox = new TextBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();

			this.lineLabel.Name = "lineLabel";
			this.lineLabel.Location = new Point(12, 9);
			this.lineLabel.Size = new Size(260, 20);

			this.lineBox.Name = "lineBox";
			this.lineBox.Location = new Point(12, 32);
			this.lineBox.Size = new Size(260, 20);
			this.lineBox.TabIndex = 0;

			this.okButton.Name = "okButton";
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(116, 62);
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";

			this.cancelButton.Name = "cancelButton";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(197, 62);
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";

			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(284, 97);
			this.Controls.AddRange(new Control[] { this.lineLabel, this.lineBox, this.okButton, this.cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Goto Line";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
