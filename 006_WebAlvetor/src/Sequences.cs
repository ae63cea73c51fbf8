/*
 * Defines three chained integer sequences, each acting as both its own enumerable and its own
 * enumerator: MixingSequence draws from an AccumulatingSequence, which draws from an endless
 * DoublingSequence. GetEnumerator returns the same object when it is still fresh (state -2) and is
 * called on the creating thread, and a new instance otherwise. It copies the public count or Seed
 * into whichever object it returns. HasValue is a switch on state that moves one step per call,
 * with 1 meaning a value is current and -3 meaning the step is running while an inner iterator is
 * held. Advance throws NotSupportedException in all three classes.
 */
using System;
using System.Diagnostics;
using System.Threading;

internal static class Sequences
{
    /// <summary>
    /// Yields count values. The first is always 1, and each later value is built from the two
    /// previous values, the number of steps left and the inner sequence's latest value.
    /// </summary>
    internal sealed class AccumulatingSequence : ISequence<int>, IStateProvider, IIterator<int>, IFlushable, IEnumeratorState
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int remaining;

        public int count;

        private int previous;
        private int value;
        private IIterator<int> inner;
        private int mixed;

        [DebuggerHidden]
        public AccumulatingSequence(int initialState)
        {
            this.state = initialState;
            this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// An inner iterator can be held only in state -3 or 1, so it is reset only then. State -2
        /// makes the object reusable by GetEnumerator on the creating thread.
        /// </summary>
        [DebuggerHidden]
        void IFlushable.Reset()
        {
            int num = this.state;
            if (num == -3 || num == 1)
            {
                try
                {
                }
                finally
                {
                    this.ReleaseInner();
                }
            }
            this.inner = null;
            this.state = -2;
        }

        bool IEnumeratorState.HasValue()
        {
            bool handled = false;
            try
            {
                switch (this.state)
                {
                    // DoublingSequence(-2) starts fresh, so GetEnumerator on this thread returns
                    // that same instance already set to state 0.
                    case 0:
                        this.state = -1;
                        this.previous = 0;
                        this.value = 1;
                        this.inner = ((ISequence<int>)new DoublingSequence(-2)).GetEnumerator();
                        this.state = -3;
                        break;
                    case 1:
                        this.state = -3;
                        // A count of 0 or less never reaches zero by decrementing, so in that case
                        // only the endless inner sequence could end the loop.
                        this.remaining = this.remaining - 1;
                        if (this.remaining == 0)
                        {
                            this.ReleaseInner();
                            handled = true;
                            return false;
                        }
                        int last = this.value;
                        // mixed still holds the inner value from the previous step and is
                        // refreshed only after this line. For example, with count 2 the first call
                        // yields 1 with mixed = 1. The second call sets remaining to 1 and value
                        // to (1+0+1) ^ (-1358275320+1). The third call stops.
                        this.value = (last + this.previous + this.remaining) ^ (-1358275320 + this.mixed);
                        this.previous = last;
                        break;
                    default:
                        handled = true;
                        return false;
                }
                if (this.inner.HasValue())
                {
                    this.mixed = this.inner.GetCurrent();
                    this.current = this.value;
                    this.state = 1;
                    handled = true;
                    return true;
                }
                this.ReleaseInner();
                this.inner = null;
                handled = true;
                return false;
            }
            finally
            {
                // handled stays false only when an exception escapes, and in that case Reset
                // releases the inner iterator before the exception propagates.
                if (!handled)
                {
                    ((IFlushable)this).Reset();
                }
            }
        }

        /// <summary>
        /// Setting state to -1 sends later HasValue calls to the default branch, which returns
        /// false.
        /// </summary>
        private void ReleaseInner()
        {
            this.state = -1;
            if (this.inner != null)
            {
                this.inner.Reset();
            }
        }

        [DebuggerHidden]
        int IIterator<int>.GetCurrent()
        {
            return this.current;
        }

        [DebuggerHidden]
        void IEnumeratorState.Advance()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        object IEnumeratorState.GetCurrent()
        {
            return this.current;
        }

        [DebuggerHidden]
        IIterator<int> ISequence<int>.GetEnumerator()
        {
            AccumulatingSequence result;
            if (this.state == -2 && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new AccumulatingSequence(0);
            }
            // remaining is copied from count when the enumerator is handed out, so changing count
            // afterwards does not affect it.
            result.remaining = this.count;
            return result;
        }

        [DebuggerHidden]
        IEnumeratorState IStateProvider.GetInnerState()
        {
            return ((ISequence<int>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// Yields an endless run of integers starting at 1, which ends only after a Reset.
    /// </summary>
    internal sealed class DoublingSequence : ISequence<int>, IStateProvider, IIterator<int>, IFlushable, IEnumeratorState
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int value;

        [DebuggerHidden]
        public DoublingSequence(int initialState)
        {
            this.state = initialState;
            this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        [DebuggerHidden]
        void IFlushable.Reset()
        {
            this.state = -2;
        }

        bool IEnumeratorState.HasValue()
        {
            switch (this.state)
            {
                case 0:
                    this.state = -1;
                    this.value = 1;
                    break;
                case 1:
                    this.state = -1;
                    // Doubling gives 1, 2, 4, 8, 16 and 32. The step that would give 64 gives 5
                    // instead, and the run then continues 10, 20, 40, 80 and so on, never reaching
                    // 64 again.
                    this.value += this.value;
                    if (this.value == 64)
                    {
                        this.value = 5;
                    }
                    break;
                default:
                    return false;
            }
            this.current = this.value;
            this.state = 1;
            return true;
        }

        [DebuggerHidden]
        int IIterator<int>.GetCurrent()
        {
            return this.current;
        }

        [DebuggerHidden]
        void IEnumeratorState.Advance()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        object IEnumeratorState.GetCurrent()
        {
            return this.current;
        }

        [DebuggerHidden]
        IIterator<int> ISequence<int>.GetEnumerator()
        {
            DoublingSequence result;
            if (this.state == -2 && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new DoublingSequence(0);
            }
            return result;
        }

        [DebuggerHidden]
        IEnumeratorState IStateProvider.GetInnerState()
        {
            return ((ISequence<int>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// Yields at most 7 mixed values, or fewer if the inner sequence ends first. The inner sequence
    /// yields Seed values, or runs endlessly when Seed is 0 or less.
    /// </summary>
    internal sealed class MixingSequence : ISequence<int>, IStateProvider, IIterator<int>, IFlushable, IEnumeratorState
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int seedValue;

        public int Seed;

        private int remaining;
        private IIterator<int> inner;

        [DebuggerHidden]
        public MixingSequence(int initialState)
        {
            this.state = initialState;
            this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        [DebuggerHidden]
        void IFlushable.Reset()
        {
            int num = this.state;
            if (num == -3 || num == 1)
            {
                try
                {
                }
                finally
                {
                    this.ReleaseInner();
                }
            }
            this.inner = null;
            this.state = -2;
        }

        bool IEnumeratorState.HasValue()
        {
            bool handled = false;
            try
            {
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        this.remaining = 7;
                        var source = new AccumulatingSequence(-2);
                        // The inner sequence's length is set from seedValue before GetEnumerator,
                        // because that call copies count into the enumerator it returns.
                        source.count = this.seedValue;
                        this.inner = ((ISequence<int>)source).GetEnumerator();
                        this.state = -3;
                        break;
                    case 1:
                        this.state = -3;
                        if (this.remaining == 0)
                        {
                            this.ReleaseInner();
                            handled = true;
                            return false;
                        }
                        break;
                    default:
                        handled = true;
                        return false;
                }
                if (this.inner.HasValue())
                {
                    // For example, with Seed 4 the first inner value 1 gives 1 ^ 4 = 5. Since 5 &
                    // 3 and 5 & 15 are both nonzero, 5 is yielded unchanged.
                    int num = this.inner.GetCurrent() ^ this.seedValue;
                    if ((num & 3) == 0)
                    {
                        num ^= 2005660044;
                    }
                    this.remaining = this.remaining - 1;
                    // This test runs on num after the first XOR may have changed it, so the two
                    // checks depend on their order.
                    if ((num & 15) == 0)
                    {
                        num ^= -1189707964;
                    }
                    this.current = num;
                    this.state = 1;
                    handled = true;
                    return true;
                }
                this.ReleaseInner();
                this.inner = null;
                handled = true;
                return false;
            }
            finally
            {
                if (!handled)
                {
                    ((IFlushable)this).Reset();
                }
            }
        }

        private void ReleaseInner()
        {
            this.state = -1;
            if (this.inner != null)
            {
                this.inner.Reset();
            }
        }

        [DebuggerHidden]
        int IIterator<int>.GetCurrent()
        {
            return this.current;
        }

        [DebuggerHidden]
        void IEnumeratorState.Advance()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        object IEnumeratorState.GetCurrent()
        {
            return this.current;
        }

        [DebuggerHidden]
        IIterator<int> ISequence<int>.GetEnumerator()
        {
            MixingSequence result;
            if (this.state == -2 && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new MixingSequence(0);
            }
            // seedValue is copied from Seed at enumeration time and is used both as the inner
            // sequence's length and as the XOR mask.
            result.seedValue = this.Seed;
            return result;
        }

        [DebuggerHidden]
        IEnumeratorState IStateProvider.GetInnerState()
        {
            return ((ISequence<int>)this).GetEnumerator();
        }
    }
}
