/*
 * Acts as a placeholder frame with no content, and its kind decides what happens to it during
 * reflow. DummyContainer and FieldCodeEndMark stay in place without moving the cursor. The other
 * kinds are removed through RemoveReflow. Only FlowBreak reports itself as a pseudo run.
 */
namespace WebAlvetor.WordGlue4.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public sealed class NullFrame : Frame
    {
        internal enum NullFrameKind
        {
            None = 0,
            StyleStub = 1,
            DummyContainer = 2,
            FlowBreak = 3,
            FieldCodeEndMark = 4,
        }

        /// <summary>
        /// Set once in the constructor. The parameterless constructor leaves it as None.
        /// </summary>
        internal readonly NullFrameKind kind;

        public NullFrame() { }
        internal NullFrame(NullFrameKind kind)
           : this(kind, true) { }
        /// <summary>
        /// Passes createStyleStore on to the base. It supplies its own CascadingStyleStore for
        /// NullFrame only when that flag is false.
        /// </summary>
        internal NullFrame(NullFrameKind kind, bool createStyleStore)
           : base(createStyleStore, createStyleStore ? null : new CascadingStyleStore(null, typeof(NullFrame), false), null) { this.kind = kind; }

        [SpecialName]
        internal override bool IsPseudoRun()
        {
            return kind == NullFrameKind.FlowBreak;
        }

        internal override LayoutAction ReflowSelf(ReflowState state)
        {
            if (this.kind == NullFrameKind.DummyContainer || this.kind == NullFrameKind.FieldCodeEndMark)
            {
                return LayoutAction.CreateNone(this);
            }
            // Reached for None, StyleStub and FlowBreak.
            return RemoveReflow();
        }

        private protected override LayoutAction HandleChildReflow(ReflowState state, LinkedListNode<Frame> node)
        {
            throw new Exception(ResourceStrings.GetString(-1833384095));
        }

        protected override Frame NewSelf()
        {
            // The shared DummyContainer2 instance is returned as itself, so every copied tree
            // refers to that same object.
            if (ReferenceEquals(this, Frame.DummyContainer2))
            {
                return this;
            }

            // The copy uses the one-argument constructor, so it always passes true for
            // createStyleStore, whatever the source used.
            NullFrame result = new NullFrame(kind) { OriginalSelf = OriginalSelf != null ? OriginalSelf : this };
            result.SetStyleLink(GetStyleLink());
            return result;
        }
    }
}
