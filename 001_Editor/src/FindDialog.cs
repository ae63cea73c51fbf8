using System;
using System.Drawing;
using System.Windows.Forms;

namespace Editor
{
	/// <summary>
	/// Modeless find and replace box, created once and reused: closing it only hides it. It works on
	/// the text through the delegates given to SetValues.
	/// </summary>
	class FindDialog : Form
	{
		public FindDialog()
		{
			this.InitializeComponent();
		}

		public void SetValues(Func<string> getText, Action<string> setText, Func<Tuple<int, int>> getSelection, Action<Tuple<int, int>> setSelection)
		{
			_getText = getText;
			_setText = setText;
			_getSelection = getSelection;
			_setSelection = setSelection;
		}

		public void SetSearch(string text)
		{
			searchBox.Text = text;
		}

		public void SelectSearch()
		{
			this.ActiveControl = searchBox;
			searchBox.SelectAll();
		}

		private void FindDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Hide instead of closing, so the dialog and its values are kept for the next use.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		private void findNextButton_Click(object sender, EventArgs e)
		{
			// Searches from the end of the selection
			var sel = _getSelection();
			int p = SearchUtilities.Find(_getText(), sel.Item1 + sel.Item2, searchBox.Text, wholeWordBox.Checked, matchCaseBox.Checked, wrapAroundBox.Checked);
			if (p >= 0)
				_setSelection(new Tuple<int, int>(p, searchBox.Text.Length));
		}

		private void replaceButton_Click(object sender, EventArgs e)
		{
			// Replaces the selection if it is a match, then selects the next match
			string text = _getText();
			int p = SearchUtilities.Replace(ref text, _getSelection(), searchBox.Text, replaceBox.Text, wholeWordBox.Checked, matchCaseBox.Checked, wrapAroundBox.Checked);
			if (text != _getText())
				_setText(text);
			if (p >= 0)
				_setSelection(new Tuple<int, int>(p, searchBox.Text.Length));
		}

		private void replaceAllButton_Click(object sender, EventArgs e)
		{
			string text = _getText();
			var sel = SearchUtilities.ReplaceAll(ref text, _getSelection(), searchBox.Text, replaceBox.Text, wholeWordBox.Checked, matchCaseBox.Checked, wrapAroundBox.Checked);
			if (text != _getText())
			{
				_setText(text);
				_setSelection(sel);
			}
		}

		private Func<string> _getText;
		private Action<string> _setText;
		private Func<Tuple<int, int>> _getSelection;
		private Action<Tuple<int, int>> _setSelection;

		#region Designer
		private Label searchLabel;
		private TextBox searchBox;
		private Label replaceLabel;
		private TextBox replaceBox;
		private CheckBox wholeWordBox;
		private CheckBox matchCaseBox;
		private CheckBox wrapAroundBox;
		private Button findNextButton;
		private Button replaceButton;
		private Button replaceAllButton;

		private void InitializeComponent()
		{
			this.searchLabel = new Label();
			this.searchBox = new TextBox();
			this.replaceLabel = new Label();
			this.replaceBox = new TextBox();
			this.wholeWordBox = new CheckBox();
			this.matchCaseBox = new CheckBox();
			this.wrapAroundBox = new CheckBox();
			this.findNextButton = new Button();
			this.replaceButton = new Button();
			this.replaceAllButton = new Button();
			this.SuspendLayout();

			this.searchLabel.Name = "searchLabel";
			this.searchLabel.Location = new Point(12, 15);
			this.searchLabel.Size = new Size(80, 20);
			this.searchLabel.Text = "Find what:";

			this.searchBox.Name = "searchBox";
			this.searchBox.Location = new Point(95, 12);
			this.searchBox.Size = new Size(200, 20);
			this.searchBox.TabIndex = 0;

			this.replaceLabel.Name = "replaceLabel";
			this.replaceLabel.Location = new Point(12, 41);
			this.replaceLabel.Size = new Size(80, 20);
			this.replaceLabel.Text = "Replace with:";

			this.replaceBox.Name = "replaceBox";
			this.replaceBox.Location = new Point(95, 38);
			this.replaceBox.Size = new Size(200, 20);
			this.replaceBox.TabIndex = 1;

			this.wholeWordBox.Name = "wholeWordBox";
			this.wholeWordBox.Location = new Point(12, 70);
			this.wholeWordBox.Size = new Size(150, 20);
			this.wholeWordBox.TabIndex = 2;
			this.wholeWordBox.Text = "Match whole word";

			this.matchCaseBox.Name = "matchCaseBox";
			this.matchCaseBox.Location = new Point(12, 92);
			this.matchCaseBox.Size = new Size(150, 20);
			this.matchCaseBox.TabIndex = 3;
			this.matchCaseBox.Text = "Match case";

			this.wrapAroundBox.Name = "wrapAroundBox";
			this.wrapAroundBox.Checked = true;
			this.wrapAroundBox.Location = new Point(12, 114);
			this.wrapAroundBox.Size = new Size(150, 20);
			this.wrapAroundBox.TabIndex = 4;
			this.wrapAroundBox.Text = "Wrap around";

			this.findNextButton.Name = "findNextButton";
			this.findNextButton.Location = new Point(310, 10);
			this.findNextButton.Size = new Size(90, 23);
			this.findNextButton.TabIndex = 5;
			this.findNextButton.Text = "Find Next";
			this.findNextButton.Click += this.findNextButton_Click;

			this.replaceButton.Name = "replaceButton";
			this.replaceButton.Location = new Point(310, 36);
			this.replaceButton.Size = new Size(90, 23);
			this.replaceButton.TabIndex = 6;
			this.replaceButton.Text = "Replace";
			this.replaceButton.Click += this.replaceButton_Click;

			this.replaceAllButton.Name = "replaceAllButton";
			this.replaceAllButton.Location = new Point(310, 62);
			this.replaceAllButton.Size = new Size(90, 23);
			this.replaceAllButton.TabIndex = 7;
			this.replaceAllButton.Text = "Replace All";
			this.replaceAllButton.Click += this.replaceAllButton_Click;

			this.AcceptButton = this.findNextButton;
			this.ClientSize = new Size(412, 145);
			this.Controls.AddRange(new Control[] {
				this.searchLabel, this.searchBox, this.replaceLabel, this.replaceBox,
				this.wholeWordBox, this.matchCaseBox, this.wrapAroundBox,
				this.findNextButton, this.replaceButton, this.replaceAllButton });
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Find and Replace";
			this.FormClosing += this.FindDialog_FormClosing;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
