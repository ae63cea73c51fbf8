using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Editor.Tests
{
	/// <summary>
	/// The main window's jobs, driven through its menus. These need a display (xvfb-run) and must
	/// never reach a prompt: only unedited documents are closed.
	/// </summary>
	public class WindowTests
	{
		private static ToolStripMenuItem Item(Form window, string menu, string text)
		{
			var top = window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == menu);
			return top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
		}

		private static TextBox Text(Form window) => window.Controls.OfType<TextBox>().Single();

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
				Assert.Equal(4, entries.Count());
			}
		}

		[Fact]
		public void Start_WithNoFile_LeavesTheTextAndSaveDisabled()
		{
			using (var window = new DocxWindow(null))
			{
				Assert.False(Text(window).Enabled);
				Assert.False(Item(window, "File", "Save").Enabled);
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

		[Fact]
		public void Save_WritesTheEditIntoTheFile()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Text(window).Text = "<edited/>";
				Item(window, "File", "Save").PerformClick();

				Assert.Equal("<edited/>", TestDocx.Read(docx.Path, "word/document.xml"));
			}
		}

		[Fact]
		public void Close_OfAnUneditedDocument_ClearsWithoutAsking()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Item(window, "File", "Close").PerformClick();

				Assert.Equal("Word Editor []", window.Text);
				Assert.Equal("", Text(window).Text);
				Assert.False(Text(window).Enabled);
				Assert.Empty(window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "Entries").DropDownItems);
			}
		}

		[Fact]
		public void Exit_OfAnUneditedDocument_ClosesTheWindow()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				window.Show();
				Item(window, "File", "Exit").PerformClick();

				Assert.True(window.IsDisposed);
			}
		}

		[Fact]
		public void Drop_OpensTheDroppedFile()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				var other = docx.Make("other.dotx");
				var data = new DataObject(DataFormats.FileDrop, new[] { other });
				var args = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
				typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Text(window), new object[] { args });

				Assert.Equal("Word Editor [" + other + "]", window.Text);
			}
		}

		[Fact]
		public void FormatXml_IndentsTheText()
		{
			using (var docx = new TestDocx())
			using (var window = new DocxWindow(docx.Path))
			{
				Item(window, "Edit", "Format XML").PerformClick();

				Assert.StartsWith("<?xml", Text(window).Text);
				Assert.Contains(Environment.NewLine + "\t<w:body>", Text(window).Text);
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
