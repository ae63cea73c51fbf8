/*
 * Tracks what a Doc is doing and times each activity with its own stopwatch; changing Activity
 * stops the old timer and starts the new one. Page, frame and reflow counts are read live from the
 * document's layout and fall back to 0 when there is no layout. SetAbort moves a busy document to
 * Aborting and cancels the current reflow pass.
 */
using Product = WebAlvetor.WordGlue4.Product;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.WordGlue4.Utilities;

namespace WebAlvetor.WordGlue4
{
    public class Status
    {
		internal Status(Doc doc)
		{
			this.doc = doc;

			activity = Activity.None;
			Timers = new Dictionary<Activity, Stopwatch>();

			// Filling every Activity key here lets the Activity setter index Timers with no
			// missing-key check.
			foreach (Activity v in Enum.GetValues(typeof(Activity)))
				Timers[v] = new Stopwatch();
		}

		[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc doc;
		[field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Activity activity;
		public Dictionary<Activity, Stopwatch> Timers { get; private set; }

		public int PagesLoaded => doc.Layout?.GetLoadedPageCount() ?? 0;
		public int ReflowCount => ReflowState?.Iterations ?? 0;
		/// <summary>
		/// Unlike the other counters, this yields null rather than 0 when there is no layout.
		/// </summary>
		public Dictionary<Type, int> ReflowCounts
			=> doc.Layout?.ReflowState.ReflowCounts;

		public int FrameCount => doc.Layout?.GetFrameCount<Layout.Frame>() ?? 0;

		public Activity Activity
		{
			get { return activity; }
			set
			{
				if (activity != value)
				{
					Timers[activity].Stop();
					activity = value;
					Timers[activity].Start();
				}
			}
		}

		/// <summary>
		/// Abort any ongoing activity being performed by this object.
		/// Method returns immediately.
		/// </summary>
		public void SetAbort()
		{
			if (doc.Status.Activity != Activity.None)
			{
				doc.Status.Activity = Activity.Aborting;
				var layout = doc.Layout;
				if (layout != null)
					layout.ReflowState.CancelReflow(layout.ReflowState.Iterations);
			}
		}


		private Layout.ReflowState ReflowState => doc.Layout?.ReflowState;
	}
}
