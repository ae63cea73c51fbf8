using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inspector.Properties;
using Xunit;

// The window tests share one display and the saved settings, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Inspector.Tests
{
	/// <summary>
	/// Keeps the saved settings in a folder of the tests' own, deleted at the end: Mono puts
	/// user.config under XDG_DATA_HOME (by default ~/.local/share), read when the settings are first
	/// used.
	/// </summary>
	public sealed class SettingsFolder : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "inspector-tests-" + Guid.NewGuid().ToString("N"));
		private readonly string _before = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

		public SettingsFolder()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dir);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", _before);
			if (Directory.Exists(_dir))
				Directory.Delete(_dir, true);
		}
	}

	/// <summary>
	/// The Controller's own jobs, under Mono: there the WPF page window can't be created. These need
	/// a display (xvfb-run). Each test starts from the default settings.
	/// </summary>
	public class ControllerTests : IClassFixture<SettingsFolder>
	{
		public ControllerTests()
		{
			Settings.Default.Reset();
		}

		private static ToolStripMenuItem Item(Form window, string text) => window.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);

		private static TextBox Log(Controller c) => c.Controls.OfType<TextBox>().Single(t => t.Multiline);

		private static CheckBox Box(Form window, string text) => window.Controls.OfType<CheckBox>().Single(b => b.Text == text);

		private static ViewOptions OpenOptions(Controller c)
		{
			Item(c, "Options...").PerformClick();
			return c.ViewOptions;
		}

		[Fact]
		public void Start_FillsOptionsFromTheSavedSettings()
		{
			Settings.Default.ShowFormattingSymbols = true;
			Settings.Default.DebugClippingEnabled = false;
			Settings.Default.DebugMarkTypes = "LineFrame; PageFrame";
			using (var c = new Controller())
			{
				Assert.True(c.Options.DrawTabs);
				Assert.False(c.Options.ClippingEnabled);
				Assert.Equal(new[] { "LineFrame", "PageFrame" }, c.Options.DrawTypes.OrderBy(t => t));
			}
		}

		[Fact]
		public void Start_WithoutThePageWindow_SaysSoInTheLogAndStaysUsable()
		{
			using (var c = new Controller { RootDirectory = "." })
			{
				c.Show();

				Assert.Contains("The page window could not be created.", Log(c).Text);
				Assert.False(Item(c, "Open...").Enabled);
				c.OnKeyDown(System.Windows.Input.Key.Left, false, false);
				Assert.NotNull(OpenOptions(c));
			}
		}

		[Fact]
		public void OptionsWindow_AChangedOptionReachesOptionsAndTheSavedSettings()
		{
			using (var c = new Controller())
			{
				c.Show();
				Box(OpenOptions(c), "Clipping Disabled").Checked = true;

				Assert.False(c.Options.ClippingEnabled);
				Settings.Default.Reload();
				Assert.False(Settings.Default.DebugClippingEnabled);
			}
		}

		[Fact]
		public void OptionsWindow_OpensWithTheSavedBoxesChecked()
		{
			Settings.Default.KeepOnSamePage = true;
			Settings.Default.DebugClippingOutlines = true;
			Settings.Default.DrawSignatures = true;
			using (var c = new Controller())
			{
				c.Show();
				var options = OpenOptions(c);

				Assert.True(Box(options, "Keep on Same Page").Checked);
				Assert.True(Box(options, "Clipping Outlines").Checked);
				Assert.True(Box(options, "Show Signatures").Checked);
			}
		}

		[Fact]
		public void OptionsWindow_OpensOnceAndAgainAfterItIsClosed()
		{
			using (var c = new Controller())
			{
				c.Show();
				var first = OpenOptions(c);
				Assert.Same(first, OpenOptions(c));

				first.Close();
				Assert.Null(c.ViewOptions);
				Assert.NotSame(first, OpenOptions(c));
			}
		}

		[Fact]
		public void Find_SelectsTheNextMatchInTheLogAndWraps()
		{
			using (var c = new Controller())
			{
				c.Show();
				c.WriteLine("qzq two qzq");
				var first = Log(c).Text.IndexOf("qzq");
				c.ShowFind();
				c.Controls.OfType<TextBox>().Single(t => !t.Multiline).Text = "QZQ";

				c.FindNext();
				c.FindNext();
				Assert.Equal(first + 8, Log(c).SelectionStart);
				c.FindNext();
				Assert.Equal(first, Log(c).SelectionStart);
				Assert.Equal(3, Log(c).SelectionLength);
			}
		}

		[Fact]
		public void Help_WritesThePageWindowKeysToTheLog()
		{
			using (var c = new Controller())
			{
				c.Show();
				Item(c, "Help").PerformClick();

				Assert.Contains("F7", Log(c).Text);
			}
		}
	}
}
