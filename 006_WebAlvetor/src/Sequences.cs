using System;
using System.Diagnostics;
using System.Threading;

internal static class Sequences
{
    /// <summary>
    /// Enumerator state machine. State -2 means not yet enumerated, 0 means started, 1 means a
    /// value was just yielded, -3 means inside the inner loop, and -1 means done.
    /// </summary>
    internal sealed class AccumulatingSequence : IEnumerableSource<int>, fj, IntEnumerator<int>, ev, jl
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int remaining;

        public int count;

        private int previous;
        private int value;
        private IntEnumerator<int> inner;
        private int mixed;

        [DebuggerHidden]
        public AccumulatingSequence(int initialState)
        {
            this.state = initialState;
            this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        [DebuggerHidden]
        void ev.__n34841c6b8542681659c233be()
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

        /// <summary>
        /// Yields `remaining` values at most, and ends sooner if the inner doubling sequence ends.
        /// Each value is built from the last two values, the remaining count and the latest inner
        /// value.
        /// </summary>
        bool jl.__n354fe1f33948af55e5e0124c()
        {
            bool handled = false;
            try
            {
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        this.previous = 0;
                        this.value = 1;
                        this.inner = ((IEnumerableSource<int>)new DoublingSequence(-2)).GetEnumerator();
                        this.state = -3;
                        break;
                    case 1:
                        this.state = -3;
                        this.remaining = this.remaining - 1;
                        // A count of zero or less never reaches zero here, so the sequence then
                        // runs until the inner sequence ends.
                        if (this.remaining == 0)
                        {
                            this.ReleaseInner();
                            handled = true;
                            return false;
                        }
                        int last = this.value;
                        this.value = (last + this.previous + this.remaining) ^ (-1358275320 + this.mixed);
                        this.previous = last;
                        break;
                    default:
                        handled = true;
                        return false;
                }
                if (this.inner.__n354fe1f33948af55e5e0124c())
                {
                    this.mixed = this.inner.__nfe85973e22d22c3e6e9d3076();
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
                // If an exception escapes, the enumerator is disposed so that the inner enumerator
                // is released.
                if (!handled)
                {
                    ((ev)this).__n34841c6b8542681659c233be();
                }
            }
        }

        private void ReleaseInner()
        {
            this.state = -1;
            if (this.inner != null)
            {
                this.inner.__n34841c6b8542681659c233be();
            }
        }

        [DebuggerHidden]
        int IntEnumerator<int>.__nfe85973e22d22c3e6e9d3076()
        {
            return this.current;
        }

        [DebuggerHidden]
        void jl.__n2df7e3a231d6b3e299d06d81()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        object jl.__nfe85973e22d22c3e6e9d3076()
        {
            return this.current;
        }

        [DebuggerHidden]
        IntEnumerator<int> IEnumerableSource<int>.GetEnumerator()
        {
            AccumulatingSequence result;
            // Reuses this object only on its first enumeration on the creating thread. Otherwise a
            // fresh copy is returned. Both take `count` as their limit.
            if (this.state == -2 && this.initialThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new AccumulatingSequence(0);
            }
            result.remaining = this.count;
            return result;
        }

        [DebuggerHidden]
        jl fj.__ne21cf3068d780cc3faa6a364()
        {
            return ((IEnumerableSource<int>)this).GetEnumerator();
        }
    }

    internal sealed class DoublingSequence : IEnumerableSource<int>, fj, IntEnumerator<int>, ev, jl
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
        void ev.__n34841c6b8542681659c233be()
        {
            this.state = -2;
        }

        /// <summary>
        /// Yields 1, 2, 4, 8, 16, 32, then jumps to 5 where 64 would come, and continues with 10,
        /// 20, 40, 80 and so on without ending.
        /// </summary>
        bool jl.__n354fe1f33948af55e5e0124c()
        {
            switch (this.state)
            {
                case 0:
                    this.state = -1;
                    this.value = 1;
                    break;
                case 1:
                    this.state = -1;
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
        int IntEnumerator<int>.__nfe85973e22d22c3e6e9d3076()
        {
            return this.current;
        }

        [DebuggerHidden]
        void jl.__n2df7e3a231d6b3e299d06d81()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        object jl.__nfe85973e22d22c3e6e9d3076()
        {
            return this.current;
        }

        [DebuggerHidden]
        IntEnumerator<int> IEnumerableSource<int>.GetEnumerator()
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
        jl fj.__ne21cf3068d780cc3faa6a364()
        {
            return ((IEnumerableSource<int>)this).GetEnumerator();
        }
    }

    internal sealed class MixingSequence : IEnumerableSource<int>, fj, IntEnumerator<int>, ev, jl
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int seedValue;

        public int Seed;

        private int remaining;
        private IntEnumerator<int> inner;

        [DebuggerHidden]
        public MixingSequence(int initialState)
        {
            this.state = initialState;
            this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        [DebuggerHidden]
        void ev.__n34841c6b8542681659c233be()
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

        /// <summary>
        /// Yields up to 7 values. Each is the accumulating value XORed with the seed, with extra
        /// XOR masks applied when the low 2 or low 4 bits are zero.
        /// </summary>
        bool jl.__n354fe1f33948af55e5e0124c()
        {
            bool handled = false;
            try
            {
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        // The seed also serves as the accumulating sequence's count, so a seed of
                        // 1 gives no values at all.
                        this.remaining = 7;
                        var source = new AccumulatingSequence(-2);
                        source.count = this.seedValue;
                        this.inner = ((IEnumerableSource<int>)source).GetEnumerator();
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
                if (this.inner.__n354fe1f33948af55e5e0124c())
                {
                    int num = this.inner.__nfe85973e22d22c3e6e9d3076() ^ this.seedValue;
                    if ((num & 3) == 0)
                    {
                        num ^= 2005660044;
                    }
                    this.remaining = this.remaining - 1;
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
                    ((ev)this).__n34841c6b8542681659c233be();
                }
            }
        }

        private void ReleaseInner()
        {
            this.state = -1;
            if (this.inner != null)
            {
                this.inner.__n34841c6b8542681659c233be();
            }
        }

        [DebuggerHidden]
        int IntEnumerator<int>.__nfe85973e22d22c3e6e9d3076()
        {
            return this.current;
        }

        [DebuggerHidden]
        void jl.__n2df7e3a231d6b3e299d06d81()
        {
            throw new NotSupportedException();
        }

        [DebuggerHidden]
        object jl.__nfe85973e22d22c3e6e9d3076()
        {
            return this.current;
        }

        [DebuggerHidden]
        IntEnumerator<int> IEnumerableSource<int>.GetEnumerator()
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
            // Copies the seed into whichever instance is returned, so every enumeration uses the
            // seed current at that moment.
            result.seedValue = this.Seed;
            return result;
        }

        [DebuggerHidden]
        jl fj.__ne21cf3068d780cc3faa6a364()
        {
            return ((IEnumerableSource<int>)this).GetEnumerator();
        }
    }
}
