/*
 * Form that mirrors a Controller's rendering options as check boxes. Assigning Controller copies
 * the current values into the controls. Each change handler writes the new value both to
 * Controller.Options and to the persisted user Settings, then calls Controller.UpdateAndSave. Keep
 * on Same Page is read from Settings, and Break on Assertion Failure from a static library option,
 * rather than from Controller.Options. Closing the form clears Controller.ViewOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inspector.Properties;
using WebAlvetor.WordGlue4;

namespace Inspector
{
	public partial class ViewOptions : Form
	{
		private Controller _controller;

		public ViewOptions()
		{
			InitializeComponent();
		}

		public Controller Controller
		{
			get => _controller;
			set
			{
				// _controller is assigned before the controls are updated because the handlers
				// those updates fire read Controller. Setting Checked raises CheckedChanged only
				// when the value actually changes.
				_controller = value;
				// A null controller leaves the controls unchanged.
				if (_controller == null)
					return;

				showFormattingSymbols.Checked = _controller.Options.DrawPilcrows;
				debugDrawRuler.Checked = _controller.Options.DrawVerticalRuler;
				debugFillMarkedSpace.Checked = _controller.Options.FillMarkedSpace;
				debugDrawTextFragments.Checked = _controller.Options.FrameTextFragments;
				debugDrawDocumentGrids.Checked = _controller.Options.DrawDocumentGrid;
				// The box shows the inverse of the option, so checked means clipping is off.
				debugClippingDisabled.Checked = !_controller.Options.ClippingEnabled;
				debugClippingOutlines.Checked = _controller.Options.ClippingOutlines;
				showSignatures.Checked = _controller.Options.DrawSignatures;
				// This box is filled from the persisted setting, not from Controller.Options.
				keepOnSamePage.Checked = Settings.Default.KeepOnSamePage;
				debugRenderMarginMarks.Checked = _controller.Options.DrawMarginMarks;
				debugShowBlankPages.Checked = _controller.Options.ShowBlankPages;

				// Checks each listed frame type whose item text is contained in DrawTypes and
				// unchecks the rest.
				for (int i = 0; i < debugViewTypes.Items.Count; ++i)
					debugViewTypes.SetItemChecked(i, _controller.Options.DrawTypes.Contains(debugViewTypes.Items[i].ToString()));

				debugBreakOnFail.Checked = WebAlvetor.WordGlue4.Options.BreakOnDocConversionFailure;
			}
		}

		#region Events

		private void ViewOptions_Load(object sender, EventArgs e)
		{

		}

		private void ViewOptions_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Drops the controller's reference to this form once the form has closed.
			Controller.ViewOptions = null;
		}

		private void DebugDrawRuler_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.DrawVerticalRuler = show;
			Settings.Default.DebugDrawRuler = show;
			Controller.UpdateAndSave();
		}

		private void DebugDrawTextFragments_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.FrameTextFragments = show;
			Settings.Default.DebugDrawTextFragments = show;
			Controller.UpdateAndSave();
		}

		private void showSignatures_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.DrawSignatures = show;
			Settings.Default.DrawSignatures = show;
			Controller.UpdateAndSave();
		}
		
		private void DebugFillMarkedSpace_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.FillMarkedSpace = show;
			Settings.Default.DebugFillMarkedSpace = show;
			Controller.UpdateAndSave();
		}

		private void DebugDrawDocumentGrids_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.DrawDocumentGrid = show;
			Settings.Default.DebugDrawDocumentGrids = show;
			Controller.UpdateAndSave();
		}

		/// <summary>
		/// One box drives three options, so pilcrows, spaces and tabs are shown or hidden together,
		/// but only the single ShowFormattingSymbols setting is stored.
		/// </summary>
		private void DebugDrawPilcrows_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.DrawPilcrows = show;
			Controller.Options.DrawSpaces = show;
			Controller.Options.DrawTabs = show;
			Settings.Default.ShowFormattingSymbols = show;
			Controller.UpdateAndSave();
		}

		private void DebugClippingDisabled_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			// The box is inverted: checking it disables clipping, so both the option and the
			// stored setting receive the negation.
			Controller.Options.ClippingEnabled = !show;
			Settings.Default.DebugClippingEnabled = !show;
			Controller.UpdateAndSave();
		}

		private void DebugClippingOutlines_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.ClippingOutlines = show;
			Settings.Default.DebugClippingOutlines = show;
			Controller.UpdateAndSave();
		}

		private void DebugRenderMarginMarks_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.DrawMarginMarks = show;
			Settings.Default.RenderMarginMarks = show;
			Controller.UpdateAndSave();
		}

		private void DebugShowBlankPages_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			Controller.Options.ShowBlankPages = show;
			Settings.Default.DebugShowBlankPages = show;
			Controller.UpdateAndSave();
		}

		private void DebugViewTypes_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			var type = debugViewTypes.Items[e.Index].ToString();
			// ItemCheck fires before the item's state changes, so e.NewValue gives the new state
			// rather than the list's checked items.
			if (e.NewValue == CheckState.Checked)
				Controller.Options.DrawTypes.Add(type);
			else Controller.Options.DrawTypes.Remove(type);

			// Stores the whole set as one string in the collection's order; for example, a set
			// holding BoxFrame and LineFrame becomes "BoxFrame; LineFrame".
			Settings.Default.DebugMarkTypes = string.Join("; ", Controller.Options.DrawTypes);
			Controller.UpdateAndSave();
		}

		private void DebugBreakOnFail_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			// This flag is a static on the library's Options class, not part of
			// Controller.Options, so it applies to every user of that class in the process.
			WebAlvetor.WordGlue4.Options.BreakOnDocConversionFailure = show;
			Settings.Default.DebugBreakOnFail = show;
			Controller.UpdateAndSave();
		}

		private void KeepOnSamePage_CheckedChanged(object sender, EventArgs e)
		{
			var show = ((CheckBox)sender).Checked;
			// Only the stored setting changes here; no Controller.Options value is touched.
			Settings.Default.KeepOnSamePage = show;
			Controller.UpdateAndSave();
		}

		#endregion
    }
}
