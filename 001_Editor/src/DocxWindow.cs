/*
 * A WinForms window shows and edits the raw text of one part of a Word package at a time, backed
 * by a single Doc object. SetFile loads a file into Doc, rebuilds the Entries menu from the keys
 * of Doc.Changes and puts Doc.Value in the text box. Switching entry, closing, saving, Save As and
 * View in Word all call Commit with the text box contents first, so Doc holds the latest edits
 * before it acts. Temporary copies made for viewing are kept in a list and disposed with the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Editor
{
    public class DocxWindow : Form
    {
        #region Fields
        /// <summary>
        /// Created on first use by the Find command and reused afterwards; its callbacks read and
        /// write textBox1 directly.
        /// </summary>
        private FindDialog _find;
        /// <summary>
        /// One Doc instance serves the whole window; opening another file calls SetFile on this
        /// same object.
        /// </summary>
        private Doc _doc = new Doc();
        /// <summary>
        /// Holds the temporary files written by View in Word, so they still exist while the
        /// external viewer has them open; Dispose releases them.
        /// </summary>
        private System.Collections.Generic.List<IDisposable> _bin =
            new System.Collections.Generic.List<IDisposable>();
        #endregion

        #region Designer Fields
        private System.ComponentModel.IContainer components;
        private TextBox textBox1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem entriesToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem findToolStripMenuItem;
        private ToolStripMenuItem gotoToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem openInWordToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem formatToolStripMenuItem;
        #endregion

        #region Constructors
        /// <summary>
        /// A null file leaves the window empty, with the text box and the save and view items
        /// disabled as the designer set them.
        /// </summary>
        public DocxWindow(string file)
        {
            this.InitializeComponent();

            if (file != null)
                this.SetFile(file, entry: null, line: 0);
        }
        #endregion

        #region General Events
        /// <summary>
        /// Only closes started by the user prompt; if CloseDoc returns false (the user chose
        /// Cancel), the close is stopped. Other close reasons skip the prompt.
        /// </summary>
        private void DocxWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Give the user a chance to save any modifications
            if (e.CloseReason == CloseReason.UserClosing && !this.CloseDoc())
                e.Cancel = true;
        }
        #endregion

        #region Utilities

        /// <summary>
        /// If Doc fails to load the file, a message is shown and the method returns before any menu
        /// or text changes. A null entry leaves the choice of part to Doc, and a line of 0 or less
        /// skips scrolling.
        /// </summary>
        public void SetFile(string file, string entry, int line)
        {
            try
            {
                _doc.SetFile(file, entry);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Exceptions.GetMessage("Unable to open document.", ex));
                return;
            }

            // Build the list of available entries
            this.entriesToolStripMenuItem.DropDownItems.Clear();
            // One menu item per key of Changes; ChangeZipEntry later uses the item's text as the
            // path to switch to.
            foreach (string path in _doc.Changes.Keys)
            {
                var item = new ToolStripMenuItem(path);
                item.Click += this.ChangeZipEntry;
                this.entriesToolStripMenuItem.DropDownItems.Add(item);
            }

            // Show the content of the primary document
            textBox1.Text = _doc.Value;
            // Marks the item whose text equals the entry Doc is now showing.
            this.UpdateEntriesMenu();

            // Goto a specific line
            if (line > 0)
                this.GotoLine(line);

            // Update UI
            this.Text = "Word Editor [" + file + "]";
            // These run after the Text assignment above, whose TextChanged handler always enables
            // Save, so for a null file they turn it off again.
            saveToolStripMenuItem.Enabled = (file != null);
            saveAsToolStripMenuItem.Enabled = (file != null);
            openInWordToolStripMenuItem.Enabled = (file != null);
            textBox1.Enabled = (file != null);
        }

        // Move the given line to the top of the edit window
        private void GotoLine(int line)
        {
            // Select the entire line
            int start = TextUtilities.GetLineOffset(textBox1.Text, line, 1);
            // Takes the length of the line that begins at start and uses it as the selection
            // length.
            int length = TextUtilities.LineLength(textBox1.Text, start);
            // A start at or past the end of the text (a line beyond the last) selects nothing, and
            // only the scroll happens.
            if (start < textBox1.Text.Length)
                textBox1.Select(start, length);

            // Scroll so the selection is at the top of the window
            textBox1.ScrollToCaret();
        }

        /// <summary>
        /// Commit must come before Change, or edits made to the outgoing entry would be lost when
        /// the text box is overwritten.
        /// </summary>
        private void ChangeZipEntry(object sender, EventArgs e)
        {
            // Get the document for this menu item
            var path = ((ToolStripMenuItem)sender).Text;

            // Commit any changes and show the new content
            _doc.Commit(textBox1.Text);
            textBox1.Text = _doc.Change(path);
            this.UpdateEntriesMenu();
        }

        private void UpdateEntriesMenu()
        {
            foreach (ToolStripMenuItem item in this.entriesToolStripMenuItem.DropDownItems)
            {
                // Items are matched by display text, which SetFile set to each entry path.
                item.Checked = (_doc.Entry == item.Text);
                item.CheckState = item.Checked ? CheckState.Checked : CheckState.Unchecked;
            }
        }
        #endregion

        #region File Menu Events
        /// <summary>
        /// Cancelling the save prompt in CloseDoc aborts the open and keeps the current document.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close the current document
            if (_doc != null && !this.CloseDoc())
                return;

            // Get the new file
            string dest = null;
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "Word Documents|*.docx|Word Templates|*.dotx";
                var result = dialog.ShowDialog();
                if (String.IsNullOrEmpty(dialog.FileName))
                    return;

                if (result != DialogResult.OK)
                    return;

                dest = dialog.FileName;
            }

            // Create a new, blank document
            this.SetFile(null, null, 0);

            // Open the file
            this.SetFile(dest, null, 0);
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.CloseDoc())
                this.SetFile(null, null, 0);
        }

        /// <summary>
        /// Returns true when nothing is open or the user answers Yes or No, and false only on
        /// Cancel. Commit runs first so that Modified also covers edits still sitting in the text
        /// box.
        /// </summary>
        private bool CloseDoc()
        {
            if (_doc == null || _doc.Path == null)
                return true;

            // Commit any changes
            _doc.Commit(textBox1.Text);

            // Give the user a chance to save any modifications
            if (_doc.Modified)
            {
                var result = MessageBox.Show(
                    "Do you want to save your changes?",
                    "Close",
                    MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                    return false;

                if (result == DialogResult.Yes)
                    _doc.Save();
            }

            return true;
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save any changes first
            _doc.Commit(textBox1.Text);

            _doc.Save();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ask where to save the file
            string path = null;
            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = "DOCX (*.docx)|*.docx";
                // Proposes the file name that VersionedPath derives from the current document
                // path.
                dialog.FileName = new VersionedPath(_doc.Path).Next;
                dialog.AddExtension = true;

                var result = dialog.ShowDialog();
                if (result != DialogResult.OK)
                    return;

                path = dialog.FileName;
            }

            // Delete the file if it already exists
            FileUtilities.TryDelete(path);

            // Save the file
            _doc.Commit(textBox1.Text);
            _doc.SaveAs(path);
            // Reloads from the new path and keeps the current entry shown, so the title and later
            // saves refer to the new file.
            this.SetFile(path, _doc.Entry, 0);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // FormClosing gives the user the chance to save.
            this.Close();
        }
        #endregion

        #region Edit Menu Events
        /// <summary>
        /// Fires on programmatic Text assignments too, such as loading, switching entry or
        /// formatting.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            saveToolStripMenuItem.Enabled = true;
        }

        private void textBox1_DragOver(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; anything else shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void textBox1_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only the first of several dropped files is opened, with the same close, reset and
            // open sequence as Open.
            if (files != null && files.Length > 0)
            {
                // Close the current document
                if (_doc != null && !this.CloseDoc())
                    return;

                // Create a new, blank document
                this.SetFile(null, null, 0);

                // Open the file
                this.SetFile(files[0], null, 0);
            }
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Lazy create the dialog
            if (_find == null)
            {
                _find = new FindDialog();
                // The four callbacks give the dialog read access to the text, replacement of the
                // whole text, the selection as (start, length), and a way to select a range and
                // scroll to it.
                _find.SetValues(
                    () => { return textBox1.Text; },
                    a => { textBox1.Text = a; },
                    () => { return new Tuple<int, int>(textBox1.SelectionStart, textBox1.SelectedText.Length); },
                    a => 
                    {
                        textBox1.Select(a.Item1, a.Item2);
                        textBox1.ScrollToCaret();
                    });
            }

            // Show the find dialog
            if (textBox1.SelectionLength > 0)
                _find.SetSearch(textBox1.SelectedText);

            // Show followed by BringToFront also brings forward a dialog that is already open
            // behind the window.
            _find.SelectSearch();
            _find.Show();
            _find.BringToFront();
        }

        private void gotoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ask where to go
            var dlg = new GotoDialog();
            dlg.SetValues(1, TextUtilities.CountLines(textBox1.Text));
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // A null Line means the dialog returned OK without a line, so nothing moves.
                if (dlg.Line != null)
                    this.GotoLine(dlg.Line.Value);
            }
        }

        private void formatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // If parsing and re-formatting modifies the text...
                string formatted = TextUtilities.FormatXml(textBox1.Text);
                // Unchanged output is not written back, which avoids a TextChanged event and keeps
                // the selection as it is.
                if (formatted != textBox1.Text)
                {
                    // Determine posistion of the beginning of the selection relative to the line
                    var start = TextUtilities.GetCurrentLineAndChar(textBox1.Text, textBox1.SelectionStart);
                    var end = TextUtilities.GetCurrentLineAndChar(textBox1.Text, textBox1.SelectionStart + textBox1.SelectedText.Length);

                    // Replace the text, (try) and select the current line
                    int startPos = TextUtilities.GetLineOffset(formatted, start.Y, start.X);
                    int endPos = TextUtilities.GetLineOffset(formatted, end.Y, end.X);

                    textBox1.Text = formatted;
                    textBox1.Select(startPos, endPos - startPos);
                }
            }
            catch (Exception ex)
            {
                // A parse or format failure leaves the text as it was.
                MessageBox.Show(Exceptions.GetMessage("Unable to format XML.", ex));
            }
        }

        private void viewInWordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing happens when no document is open.
            if (_doc.Path == null)
                return;

            // Save the file to a temp location and open it
            var temp = new TempFile(".docx");
            _doc.Commit(textBox1.Text);
            // The committed content is written to the temporary path and that file is then handed
            // to the operating system to open.
            _doc.SaveAs(temp.Path);
            // Mono's Process.Start runs only programs, so on Linux the file goes to the desktop's opener.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + temp.Path + "\"");
            else
                Process.Start(temp.Path);

            // Keep the file around until we close
            _bin.Add(temp);
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // The temporary files are released only on an explicit dispose, not when disposing is
            // false.
            if (disposing)
                _bin.ForEach(b => b.Dispose());

            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box starts disabled and fills the window, wraps no lines and accepts Tab and
        /// Enter. Because HideSelection is false, find results stay highlighted while the Find
        /// dialog has focus. Save, Save As and View in Word also start disabled until SetFile
        /// enables them.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DocxWindow));
            this.textBox1 = new TextBox();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.openInWordToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.findToolStripMenuItem = new ToolStripMenuItem();
            this.gotoToolStripMenuItem = new ToolStripMenuItem();
            this.formatToolStripMenuItem = new ToolStripMenuItem();
            this.entriesToolStripMenuItem = new ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();

            // textBox1
            this.textBox1.AcceptsReturn = true;
            this.textBox1.AcceptsTab = true;
            this.textBox1.AllowDrop = true;
            this.textBox1.Enabled = false;
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Font = new Font("Courier New", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.HideSelection = false;
            this.textBox1.Location = new Point(0, 24);
            this.textBox1.Margin = new Padding(2);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = ScrollBars.Both;
            this.textBox1.Size = new Size(719, 797);
            this.textBox1.TabIndex = 0;
            this.textBox1.WordWrap = false;
            this.textBox1.TextChanged += this.textBox1_TextChanged;
            this.textBox1.DragDrop += this.textBox1_DragDrop;
            this.textBox1.DragOver += this.textBox1_DragOver;

            // menuStrip1
            this.menuStrip1.ImageScalingSize = new Size(24, 24);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.fileToolStripMenuItem,
                this.editToolStripMenuItem,
                this.entriesToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(4, 1, 0, 1);
            this.menuStrip1.Size = new Size(719, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";

            // fileToolStripMenuItem
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.openToolStripMenuItem,
                this.closeToolStripMenuItem,
                this.toolStripSeparator3,
                this.saveToolStripMenuItem,
                this.saveAsToolStripMenuItem,
                this.toolStripSeparator1,
                this.openInWordToolStripMenuItem,
                this.toolStripSeparator2,
                this.exitToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 22);
            this.fileToolStripMenuItem.Text = "File";

            // openToolStripMenuItem
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            this.openToolStripMenuItem.Size = new Size(195, 22);
            this.openToolStripMenuItem.Text = "Open…";
            this.openToolStripMenuItem.Click += this.openToolStripMenuItem_Click;

            // closeToolStripMenuItem
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new Size(195, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += this.closeToolStripMenuItem_Click;

            // toolStripSeparator3
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(192, 6);

            // saveToolStripMenuItem
            this.saveToolStripMenuItem.Enabled = false;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveToolStripMenuItem.Size = new Size(195, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += this.saveToolStripMenuItem_Click;

            // saveAsToolStripMenuItem
            this.saveAsToolStripMenuItem.Enabled = false;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
            this.saveAsToolStripMenuItem.Size = new Size(195, 22);
            this.saveAsToolStripMenuItem.Text = "Save As…";
            this.saveAsToolStripMenuItem.Click += this.saveAsToolStripMenuItem_Click;

            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(192, 6);

            // openInWordToolStripMenuItem
            this.openInWordToolStripMenuItem.Enabled = false;
            this.openInWordToolStripMenuItem.Name = "openInWordToolStripMenuItem";
            this.openInWordToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.W;
            this.openInWordToolStripMenuItem.Size = new Size(195, 22);
            this.openInWordToolStripMenuItem.Text = "View in Word";
            this.openInWordToolStripMenuItem.Click += this.viewInWordToolStripMenuItem_Click;

            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(192, 6);

            // exitToolStripMenuItem
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(195, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += this.exitToolStripMenuItem_Click;

            // editToolStripMenuItem
            this.editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.findToolStripMenuItem,
                this.gotoToolStripMenuItem,
                this.formatToolStripMenuItem });
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(39, 22);
            this.editToolStripMenuItem.Text = "Edit";

            // findToolStripMenuItem
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.F;
            this.findToolStripMenuItem.Size = new Size(213, 22);
            this.findToolStripMenuItem.Text = "Find and Replace…";
            this.findToolStripMenuItem.Click += this.findToolStripMenuItem_Click;

            // gotoToolStripMenuItem
            this.gotoToolStripMenuItem.Name = "gotoToolStripMenuItem";
            this.gotoToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.G;
            this.gotoToolStripMenuItem.Size = new Size(213, 22);
            this.gotoToolStripMenuItem.Text = "Goto…";
            this.gotoToolStripMenuItem.Click += this.gotoToolStripMenuItem_Click;

            // formatToolStripMenuItem
            this.formatToolStripMenuItem.Name = "formatToolStripMenuItem";
            this.formatToolStripMenuItem.Size = new Size(213, 22);
            this.formatToolStripMenuItem.Text = "Format XML";
            this.formatToolStripMenuItem.Click += this.formatToolStripMenuItem_Click;

            // entriesToolStripMenuItem
            this.entriesToolStripMenuItem.Name = "entriesToolStripMenuItem";
            this.entriesToolStripMenuItem.Size = new Size(54, 22);
            this.entriesToolStripMenuItem.Text = "Entries";

            // DocxWindow
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(719, 821);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new Padding(2);
            this.Name = "DocxWindow";
            this.Text = "Word Editor";
            this.FormClosing += this.DocxWindow_FormClosing;
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
