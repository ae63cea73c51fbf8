using System;
using System.Windows.Forms;
using Xunit;

namespace Editor.Tests
{
	/// <summary>
	/// Find and Goto boxes, on a text held here. These need a display (xvfb-run).
	/// </summary>
	public class DialogTests
	{
		private string _text;
		private Tuple<int, int> _selection;

		private FindDialog Find(string text, int start, int length, string search, string replace = "")
		{
			_text = text;
			_selection = Tuple.Create(start, length);
			var dialog = new FindDialog();
			dialog.SetValues(() => _text, a => _text = a, () => _selection, a => _selection = a);
			dialog.SetSearch(search);
			dialog.Controls["replaceBox"].Text = replace;
			dialog.Show();
			return dialog;
		}

		private static void Click(Form dialog, string button) => ((Button)dialog.Controls[button]).PerformClick();

		[Fact]
		public void FindNext_SelectsTheNextMatch()
		{
			using (var dialog = Find("one two one", 0, 3, "one"))
			{
				Click(dialog, "findNextButton");

				Assert.Equal(Tuple.Create(8, 3), _selection);
			}
		}

		[Fact]
		public void Replace_ReplacesTheSelectedMatchAndSelectsTheNext()
		{
			using (var dialog = Find("one two one", 0, 3, "one", "1"))
			{
				Click(dialog, "replaceButton");

				Assert.Equal("1 two one", _text);
				Assert.Equal(Tuple.Create(6, 3), _selection);
			}
		}

		[Fact]
		public void ReplaceAll_ReplacesEveryMatch()
		{
			using (var dialog = Find("one two one", 4, 3, "one", "1"))
			{
				Click(dialog, "replaceAllButton");

				Assert.Equal("1 two 1", _text);
				Assert.Equal(Tuple.Create(2, 3), _selection);
			}
		}

		[Fact]
		public void Close_OnlyHidesTheFindBox()
		{
			using (var dialog = Find("", 0, 0, "one"))
			{
				dialog.Close();

				Assert.False(dialog.Visible);
				Assert.False(dialog.IsDisposed);
			}
		}

		[Fact]
		public void Goto_Line_IsNullOutsideTheBounds()
		{
			using (var dialog = new GotoDialog())
			{
				dialog.SetValues(1, 3);
				dialog.Controls["lineBox"].Text = "3";
				Assert.Equal(3, dialog.Line);

				dialog.Controls["lineBox"].Text = "4";
				Assert.Null(dialog.Line);
				dialog.Controls["lineBox"].Text = "x";
				Assert.Null(dialog.Line);
			}
		}
	}
}
