using System.Collections.Generic;

namespace WebAlvetor.WordGlue4.Layout
{
	public sealed partial class DocumentFrame
	{
		/// <summary>
		/// Numbers the pages the reflow left, from 0 in document order.
		/// </summary>
		private void FinalizePages()
		{
			int index = 0;
			foreach (Frame child in Children) {
				PageFrame page = child as PageFrame;
				if (page != null) {
					page.pageIndex = index++;
				}
			}
		}

		/// <summary>
		/// Fields whose result could only be known once the whole document was laid out (the text
		/// runs queued while reflowing) are evaluated again now that every page is known. Their text
		/// takes the new value where it stands; the pages are not laid out again.
		/// </summary>
		private void FinalizeFields()
		{
			List<PendingLayout> pending = new List<PendingLayout>(ReflowState.sectionState.items);
			ReflowState.sectionState.items.Clear();
			if (pending.Count == 0) {
				return;
			}
			HashSet<long> ids = new HashSet<long>();
			foreach (PendingLayout item in pending) {
				ids.Add(item.Id);
			}
			List<TextRunFrame> runs = new List<TextRunFrame>();
			Scan(frame => {
				if (frame is TextRunFrame && ids.Contains(frame.ID)) {
					runs.Add((TextRunFrame)frame);
				}
			});
			foreach (TextRunFrame run in runs) {
				run.ResolveFieldRefs(ReflowState);
			}
		}
	}
}
