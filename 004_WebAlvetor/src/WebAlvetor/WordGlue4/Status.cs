/*
 * Reports a document's progress: the activity it is in, the time spent in each activity, and
 * counts read live from its document frame and reflow state. Each count reads doc.documentFrame
 * afresh and falls back to 0 while no frame exists; ReflowCounts falls back to null instead.
 * Setting Activity switches which stopwatch runs, and SetAbort goes through that setter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.WordGlue4.Layout;

using rp = StringTable;

using Frame = WebAlvetor.WordGlue4.Layout.Frame; 
using System.Linq;

namespace WebAlvetor.WordGlue4 {
	public class Status {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Activity _act;
		
		internal Status(Doc doc) {
			this.doc = doc;			
			// Assigned to the field rather than the property, so no stopwatch starts at
			// construction.
			_act = Activity.None;

			// A stopwatch is made for each Activity value up front, so the setter can index Timers
			// for any value without a missing-key exception.
			this.Timers = new Dictionary<Activity, Stopwatch>();
			foreach(Activity a in Enum.GetValues(typeof(WebAlvetor.WordGlue4.Activity)))
				this.Timers[a] = new Stopwatch();
		}

		public Dictionary<Activity, Stopwatch> Timers {get; private set;}
		
		
		public int PagesLoaded {
			get {
				DocumentFrame docFrame = doc.documentFrame; 
				if (docFrame == null)
					return 0; 
				return docFrame.GetPageCount();
			}
		}
		
		public int ReflowCount {
			get {
				Layout.ReflowState state = get_reflow_state();
				if(state != null)
					return state.footnoteCount; 
				else
					return 0; 
			}
		}
		
		
		public Dictionary<System.Type, int> ReflowCounts {
			get {
				DocumentFrame docFrame = doc.documentFrame; 
				if (docFrame == null)
					return null;
				
				return docFrame.ReflowState.typeCounts;
				
			}
		}
		
		public int FrameCount {
			get {
				DocumentFrame docFrame = doc.documentFrame; 
				if(docFrame == null)
					return 0; 

				// Adds one for docFrame on top of the count of frames below it.
				return FrameTreeHelpers.CountDescendantsOfType<Frame>(docFrame) + 1;
			}
		}
		
		/// <summary>
		/// The 1-based number of the page holding the reflow state's CurrentFrame, the frame the
		/// reflow is on or last went through; 0 while that frame is on no page.
		/// </summary>
		public int CurrentPage {
			get {
				Layout.ReflowState state = get_reflow_state();
				Frame frame = state == null ? null : state.CurrentFrame;
				// Climb the parents to the enclosing PageFrame; a frame with no page above it ends
				// at null and yields 0.
				while (frame != null && !(frame is PageFrame))
					frame = frame.Parent;
				if (frame == null)
					return 0;
				// Pages are numbered in the document frame's child order, so the third child
				// yields 3.
				int page = 1;
				for (LinkedListNode<Frame> node = doc.documentFrame.Children.First; node != null; node = node.Next, page++) {
					if (node.Value == frame)
						return page;
				}
				return 0;
			}
		}
		
		
		public Activity Activity {
			get {
				return _act;
			}
			set {
				if(_act == value)
					return; 
				
				// Stopwatches are never reset here, so each one sums the time from every stint in
				// its activity.
				Timers[_act].Stop();
				_act = value;
				Timers[_act].Start();
			}
		}
		
		public void SetAbort() {
			// An idle document is left alone; otherwise the status moves to Aborting, which moves
			// timing to that activity's stopwatch.
			if(doc.Status.Activity == Activity.None)
				return;
			
			doc.Status.Activity = Activity.Aborting;

            DocumentFrame docFrame = doc.documentFrame;
            if (docFrame != null) {
				docFrame.ReflowState.SetLevelOverride(docFrame.ReflowState.footnoteCount);
			}
        }
			
		
		/// <summary>
		/// Shared null guard that returns the current document frame's reflow state, or null when
		/// there is no frame.
		/// </summary>
		Layout.ReflowState get_reflow_state() {
			DocumentFrame docFrame = doc.documentFrame; 
			if(docFrame == null)
				return null; 
			
			return docFrame.ReflowState;
		}

	}
	
	
} // WebAlvetor.WordGlue4
