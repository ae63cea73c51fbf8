using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Editor.Tests
{
	/// <summary>
	/// The main window's jobs, driven through its menus. These need a display (xvfb-run). Under Mono
	/// the message boxes and file dialogs are Forms run modally: Answering answers them.
	/// </summary>
	public class WindowTests
	{
		private static ToolStripMenuItem Item(Form window, string menu, string text)
		{
			var top = window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == menu);
			return top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
		}

		private static TextBox Text(Form window) => window.Controls.OfType<TextBox>().Single();

		/// <summary>
		/// Runs the click while a timer gives the n-th modal box that opens the n-th answer, and
		/// returns how many opened. A box beyond the answers, one whose answer fails and one still
		/// open after 10 s is cancelled and fails the test: nothing waits for a hand.
		/// </summary>
		private static int Answering(Action click, params Action<Form>[] answers)
		{
			// Mono's file dialogs open in the last folder kept in ~/.mono/mwf_config, which the
			// process writes back when it ends: that write is called off, so the file stays as it
			// was, and the dialogs start in the temp folder, whatever the file holds.
			var config = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
			if (config != null)
			{
				GC.SuppressFinalize(config.GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
				config.GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetTempPath() });
			}

			var boxes = new List<Form>();
			var clock = Stopwatch.StartNew();
			bool late = false;
			Exception failed = null;
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					{
						if (clock.Elapsed.TotalSeconds > 10)
						{
							late = true;
							box.DialogResult = DialogResult.Cancel;
						}
						else if (!boxes.Contains(box))
						{
							boxes.Add(box);
							int n = boxes.Count;
							// Answered after this tick: Mono doesn't tick a timer again while its Tick
							// runs, and the answer may open another box.
							box.BeginInvoke(new Action(() =>
							{
								try
								{
									if (n > answers.Length)
										throw new InvalidOperationException("Box " + n + " (" + box.Text + ") was not expected.");
									answers[n - 1](box);
								}
								catch (Exception ex)
								{
									failed = failed ?? ex;
									box.DialogResult = DialogResult.Cancel;
								}
							}));
						}
					}
				};
				timer.Start();
				click();
			}
			if (failed != null)
				throw failed;
			Assert.False(late, "A box was still open after 10 s.");
			return boxes.Count;
		}

		private static Action<Form> Press(string button) => box => box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();

		// The file dialog's name box is the one that can be typed into; the type box is a list.
		private static Action<Form> Choose(string file, string button) => box =>
		{
			box.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
			Press(button)(box);
		};

		private static void Drop(Form window, string file)
		{
			var data = new DataObject(DataFormats.FileDrop, new[] { file });
			var args = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Text(window), new object[] { args });
		}

		[Fact]
		public void Start_WithAFile_ShowsItsMainPart()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				var entries = window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "Entries").DropDownItems.OfType<ToolStripMenuItem>();

				Assert.Equal("Word Editor [" + docx.Path + "]", window.Text);
				Assert.Equal(TestDocx.Body, Text(window).Text);
				Assert.True(Text(window).Enabled);
				Assert.Equal(new[] { "/word/document.xml" }, entries.Where(i => i.Checked).Select(i => i.Text));
				// Only the XML parts are listed.
				Assert.Equal(new[] { "/[Content_Types].xml", "/_rels/.rels", "/word/document.xml", "/word/styles.xml" }, entries.Select(i => i.Text));
			}
		}

		[Fact]
		public void Open_AsksToSaveThenOpensTheChosenFile()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				var other = docx.Make("other.dotx");
				window.Show();
				Text(window).Text = "<edited/>";

				Assert.Equal(2, Answering(() => Item(window, "File", "Open…").PerformClick(), Press("No"), Choose(other, "Open")));
				Assert.Equal("Word Editor [" + other + "]", window.Text);
				Assert.Equal(TestDocx.Body, TestDocx.Read(docx.Path, "word/document.xml"));
			}
		}

		[Fact]
		public void Entries_SwitchPartsAndKeepTheEdits()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Text(window).Text = "<edited/>";
				Item(window, "Entries", "/word/styles.xml").PerformClick();
				Assert.Equal(TestDocx.Styles, Text(window).Text);

				Item(window, "Entries", "/word/document.xml").PerformClick();
				Assert.Equal("<edited/>", Text(window).Text);
			}
		}

		// Save writes the edits of every part; what was saved is no longer a change, so closing
		// then asks nothing.
		[Fact]
		public void Save_WritesTheEditIntoTheFile()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Text(window).Text = "<edited/>";
				Item(window, "Entries", "/word/styles.xml").PerformClick();
				Item(window, "File", "Save").PerformClick();

				Assert.Equal("<edited/>", TestDocx.Read(docx.Path, "word/document.xml"));
				Assert.Equal(0, Answering(() => Item(window, "File", "Close").PerformClick()));
			}
		}

		// The copy takes the next version's name; the window goes on with the copy.
		[Fact]
		public void SaveAs_WritesTheNextVersionAndShowsItInTheTitle()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				var copy = Path.Combine(docx.Dir, "t;1.docx");
				window.Show();
				Text(window).Text = "<edited/>";

				Assert.Equal(1, Answering(() => Item(window, "File", "Save As…").PerformClick(), Press("Save")));
				Assert.Equal("Word Editor [" + copy + "]", window.Text);
				Assert.Equal("<edited/>", TestDocx.Read(copy, "word/document.xml"));
				Assert.Equal(TestDocx.Body, TestDocx.Read(docx.Path, "word/document.xml"));
			}
		}

		// Text edited back to the part as read is no change.
		[Fact]
		public void Close_OfAnEditUndone_ClearsWithoutAsking()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Text(window).Text = "<edited/>";
				Text(window).Text = TestDocx.Body;

				Assert.Equal(0, Answering(() => Item(window, "File", "Close").PerformClick()));
				Assert.Equal("Word Editor []", window.Text);
				Assert.Equal("", Text(window).Text);
				Assert.False(Text(window).Enabled);
				Assert.False(Item(window, "File", "Save").Enabled);
				Assert.Empty(window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "Entries").DropDownItems);
			}
		}

		// Exit asks once: Cancel keeps the window, No closes it.
		[Fact]
		public void Exit_AsksOnceToSave()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				window.Show();
				Text(window).Text = "<edited/>";

				Assert.Equal(1, Answering(() => Item(window, "File", "Exit").PerformClick(), Press("Cancel")));
				Assert.False(window.IsDisposed);
				Assert.Equal(1, Answering(() => Item(window, "File", "Exit").PerformClick(), Press("No")));
				Assert.True(window.IsDisposed);
			}
		}

		// A file that is no package is refused with a message; the window is left blank.
		[Fact]
		public void Drop_OpensTheDroppedFile()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				var bad = Path.Combine(docx.Dir, "bad.docx");
				File.WriteAllText(bad, "not a zip");
				var other = docx.Make("other.dotx");
				window.Show();

				Assert.Equal(1, Answering(() => Drop(window, bad), Press("OK")));
				Assert.Equal("Word Editor []", window.Text);
				Assert.Equal(0, Answering(() => Drop(window, other)));
				Assert.Equal("Word Editor [" + other + "]", window.Text);
			}
		}

		// The box only hides on close and comes back with the menu.
		[Fact]
		public void FindAndReplace_WorkOnTheText()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				window.Show();
				var text = Text(window);
				text.Text = "one two one";
				text.Select(0, 3);
				Item(window, "Edit", "Find and Replace…").PerformClick();
				using (var find = Application.OpenForms.OfType<FindDialog>().Single())
				{
					void Click(string button) => ((Button)find.Controls[button]).PerformClick();

					Click("findNextButton");
					Assert.Equal(8, text.SelectionStart);
					find.Controls["replaceBox"].Text = "1";
					Click("replaceButton");
					Assert.Equal("one two 1", text.Text);
					Assert.Equal(0, text.SelectionStart);
					Click("replaceAllButton");
					Assert.Equal("1 two 1", text.Text);

					find.Close();
					Assert.False(find.Visible);
					Item(window, "Edit", "Find and Replace…").PerformClick();
					Assert.True(find.Visible);
				}
			}
		}

		[Fact]
		public void Goto_SelectsTheLine()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				window.Show();
				Text(window).Text = "a\r\nbb\r\nccc";

				Assert.Equal(1, Answering(() => Item(window, "Edit", "Goto…").PerformClick(), box => { box.Controls["lineBox"].Text = "2"; Press("OK")(box); }));
				Assert.Equal("bb", Text(window).SelectedText);
			}
		}

		// Text that is no XML is left as it is, with a message.
		[Fact]
		public void FormatXml_IndentsTheText()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Item(window, "Edit", "Format XML").PerformClick();

				Assert.StartsWith("<?xml", Text(window).Text);
				Assert.Contains(Environment.NewLine + "\t<w:body>", Text(window).Text);

				window.Show();
				Text(window).Text = "not xml";
				Assert.Equal(1, Answering(() => Item(window, "Edit", "Format XML").PerformClick(), Press("OK")));
				Assert.Equal("not xml", Text(window).Text);
			}
		}

		// The open leaves the whole text selected; under Mono, SelectionLength counts each line break
		// in it as two characters more than the text holds. Formatting this part keeps its two lines,
		// so the selection it leaves ends near the text's end.
		[Fact]
		public void FormatXmlAndFindNext_WithTheSelectionOfTheOpenOverLineBreaks()
		{
			using (var docx = new TestDocx(body: "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"/>"))
			using (var window = new DocxWindow(docx.Path))
			{
				window.Show();
				Assert.Equal(Text(window).TextLength, Text(window).SelectedText.Length);

				Assert.Equal(0, Answering(() => Item(window, "Edit", "Format XML").PerformClick()));
				Assert.EndsWith("main\" />", Text(window).Text);
				Item(window, "Edit", "Find and Replace…").PerformClick();
				using (var find = Application.OpenForms.OfType<FindDialog>().Single())
				{
					var selected = Text(window).SelectedText;
					find.Controls["searchBox"].Text = "absent";
					((Button)find.Controls["findNextButton"]).PerformClick();
					Assert.Equal(selected, Text(window).SelectedText);
				}
			}
		}

		[Fact]
		public void ViewInWord_HandsACopyWithTheEditsToTheOpener_AndDeletesItWithTheWindow()
		{
			using (var docx = new TestDocx())
			{
				// A stand-in opener that records the path it is given and copies the file.
				var opener = Path.Combine(docx.Dir, "xdg-open");
				var opened = Path.Combine(docx.Dir, "opened.docx");
				var given = Path.Combine(docx.Dir, "given.txt");
				File.WriteAllText(opener, "#!/bin/sh\ncp \"$1\" \"" + opened + "\"\necho \"$1\" > \"" + given + "\"\n");
				System.Diagnostics.Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
				var path = Environment.GetEnvironmentVariable("PATH");
				Environment.SetEnvironmentVariable("PATH", docx.Dir + Path.PathSeparator + path);
				try
				{
					string temp;
					using (var window = new DocxWindow(docx.Path))
					{
						Text(window).Text = "<edited/>";
						Item(window, "File", "View in Word").PerformClick();
						for (int i = 0; i < 100 && !File.Exists(given); i++)
							Thread.Sleep(100);
						Thread.Sleep(200);

						Assert.Equal("<edited/>", TestDocx.Read(opened, "word/document.xml"));
						Assert.Equal(TestDocx.Body, TestDocx.Read(docx.Path, "word/document.xml"));
						temp = File.ReadAllText(given).Trim();
						Assert.True(File.Exists(temp));
					}
					Assert.False(File.Exists(temp));
				}
				finally
				{
					Environment.SetEnvironmentVariable("PATH", path);
				}
			}
		}
	}
}
