/*
 * Static helpers that build and combine delegates (predicates, projections) and walk sequences,
 * keeping no state between calls. Many sequence methods are iterator blocks that do nothing until
 * enumerated and restart on each new enumeration. Reversed, OrderedEntries, ToArrayOf and
 * SkipListItems copy their input into a new list at the call. Several take the delegate first and
 * the sequence second, so Where can feed Select directly.
 */
using System;
using System.Collections.Generic;

internal static class SeqHelpers
{
    public delegate void Callback();
    public delegate void Callback1<T>(T p0);

    /// <summary>
    /// In the value-returning delegates the first type parameter is the result and the rest are
    /// arguments in order, so PairFunc&lt;bool, T, T&gt; takes two T and returns bool; the void
    /// Callback types use every type parameter as an argument.
    /// </summary>
    public delegate T0 Combiner3<T0, T1, T2, T3>(T1 p0, T2 p1, T3 p2);
    public delegate T0 Mapper6<T0, T1, T2, T3, T4, T5, T6>(T1 p0, T2 p1, T3 p2, T4 p3, T5 p4, T6 p5);
    public delegate T0 Factory7<T0, T1, T2, T3, T4, T5, T6, T7>(T1 p0, T2 p1, T3 p2, T4 p3, T5 p4, T6 p5, T7 p6);
    public delegate T0 Factory4<T0, T1, T2, T3, T4>(T1 p0, T2 p1, T3 p2, T4 p3);
    public delegate T0 Factory5<T0, T1, T2, T3, T4, T5>(T1 p0, T2 p1, T3 p2, T4 p3, T5 p4);
    public delegate void Callback6<T0, T1, T2, T3, T4, T5>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5);
    public delegate void Callback7<T0, T1, T2, T3, T4, T5, T6>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6);
    public delegate void Callback5<T0, T1, T2, T3, T4>(T0 p0, T1 p1, T2 p2, T3 p3, T4 p4);
    public delegate void Callback4<T0, T1, T2, T3>(T0 p0, T1 p1, T2 p2, T3 p3);
    public delegate T0 Producer<T0>();

    public delegate T0 Projection<T0, T1>(T1 p0);

    public delegate T0 PairFunc<T0, T1, T2>(T1 p0, T2 p1);
    public delegate void Callback3<T0, T1, T2>(T0 p0, T1 p1, T2 p2);
    public delegate void Callback2<T0, T1>(T0 p0, T1 p1);

    public static Projection<double?, T> NegateSelector<T>(Projection<double?, T> a)
    {
        // Multiplying a nullable double by -1 keeps null as null, so an element without a value
        // stays without one while 3.5 becomes -3.5.
        return new Projection<double?, T>(o => a(o) * -1);
    }

    // just a couple of really simple lambda functions we keep using

    public static Predicate<T> Negate<T>(Predicate<T> a)
    {
        return new Predicate<T>(o => !a(o));
    }

    public static Predicate<T> AndPredicates<T>(Predicate<T> a, Predicate<T> b)
    {
        // && short-circuits, so b runs only when a returns true.
        return new Predicate<T>(o => a(o) && b(o));
    }

    public static Predicate<T> OrPredicates<T>(Predicate<T> a, Predicate<T> b)
    {
        // || skips b whenever a already returns true.
        return new Predicate<T>(o => a(o) || b(o));
    }

    public static K KeyOf<K, V>(KeyValuePair<K, V> a)
    {
        return a.Key;
    }

    public static V ValueOf<K, V>(KeyValuePair<K, V> a)
    {
        return a.Value;
    }

    public static IEnumerable<KeyValuePair<int, T>> WithIndex<T>(IEnumerable<T> a)
    {
        // c++ hands out the current count and then advances, so the first element gets key 0; the
        // counter lives inside the iterator, so each new enumeration starts again from 0.
        int c = 0;

        foreach (T t in a)
            yield return new KeyValuePair<int, T>(c++, t);
    }

    public static bool IsSubsetOf<T>(IEnumerable<T> a, IEnumerable<T> b)
    {
        return IsSubsetOf(a, b, EqualityComparer<T>.Default);
    }

    public static bool IsSubsetOf<T>(IEnumerable<T> a, IEnumerable<T> b, IEqualityComparer<T> c)
    {
        // Building the set from b once makes each lookup constant time on average; c decides
        // equality, duplicates in either sequence do not matter, and an empty a returns true.
        HashSet<T> bHash = new HashSet<T>(b, c);

        foreach (T t in a)
            if (!bHash.Contains(t))
                return false;

        return true;
    }

    public static bool ZipAll<T>(SeqHelpers.PairFunc<bool, T, T> comparer, IEnumerable<T> a, IEnumerable<T> b)
    {
        IEnumerator<T> ia = a.GetEnumerator();
        IEnumerator<T> ib = b.GetEnumerator();

        // Walks both enumerators in step, returning false at the first pair the comparer rejects
        // or when b runs out before a, and true once a ends, without looking at elements b still
        // has left.
        while (ia.MoveNext())
        {
            if (!ib.MoveNext())
                return false;

            if (!comparer(ia.Current, ib.Current))
                return false;
        }

        return true;
    }

    public static bool SequenceHashEquals<T>(IEnumerable<T> a, IEnumerable<T> b)
    {
        IEnumerator<T> ia = a.GetEnumerator();
        IEnumerator<T> ib = b.GetEnumerator();

        while (ia.MoveNext())
        {
            if (!ib.MoveNext())
                return false;

            // Only hash codes are compared, so two different elements with equal hash codes count
            // as a match at that position.
            if (ia.Current.GetHashCode() != ib.Current.GetHashCode())
                return false;
        }

        return true;
    }


    public static IEnumerable<T> TakeFirst<T>(int a, IEnumerable<T> b)
    {
        int c = 0;

        foreach (T t in b)
        {
            // The test comes before the yield, so with a = 2 the elements at positions 0 and 1 are
            // returned and the loop stops on reading the third; a of 0 or less returns nothing.
            if (c++ >= a)
                yield break;

            yield return t;
        }
    }

    public static IEnumerable<T> Singleton<T>(T a) // returns a single value
    {
        return new T[] { a };
    }

    public static IEnumerable<T> SkipFirst<T>(int a, IEnumerable<T> b)
    {
        int c = 0;

        foreach (T t in b)
        {
            // The old count is compared, so with a = 2 the first two elements are dropped and
            // yielding starts at position 2; a of 0 or less returns everything.
            if (c++ >= a)
                yield return t;
        }
    }

    public static IEnumerable<T> TakeWhile<T>(Predicate<T> a, IEnumerable<T> b)
    {
        foreach (T t in b)
        {
            // Stops at the first element that fails, even if later ones would pass: over 1, 5, 2
            // with t < 3 only 1 is returned.
            if (!a(t))
                yield break;

            yield return t;
        }
    }

    public static IEnumerable<T> Once<T>(T a)
    {
        // Yields the same value forever, so callers must bound it, for example with TakeFirst, or
        // enumeration never ends.
        for (; ; )
            yield return a;
    }

    public static IEnumerable<KeyValuePair<K, V>> OrderedEntries<K, V>(IDictionary<K, V> a, Comparison<KeyValuePair<K, V>> b)
    {
        // Copying into a list means sorting never changes the dictionary, and the resulting order
        // comes wholly from b.
        List<KeyValuePair<K, V>> ls = new List<KeyValuePair<K, V>>(a);
        ls.Sort(b);
        return ls;
    }

    public static IEnumerable<T> Flatten<T>(IEnumerable<IEnumerable<T>> a)
    {
        foreach (IEnumerable<T> b in a)
        {
            // Null inner sequences are skipped, so x, null, y flattens to the elements of x
            // followed by those of y.
            if (null != b)

                foreach (T t in b)
                    yield return t;
        }
    }

    public static IEnumerable<T> Flatten<T>(params IEnumerable<T>[] a)
    {
        foreach (IEnumerable<T> b in a)
        {
            // Same as the overload above, but the sequences arrive as separate arguments.
            if (null != b)

                foreach (T t in b)
                    yield return t;
        }
    }

    public static int Count<T>(IEnumerable<T> e)
    {
        int iresult = 0;

        foreach (T t in e)
            ++iresult;

        return iresult;
    }

    // returns "index of first" in .NET parlance
    public static int IndexOf<T>(IEnumerable<T> e, T x)
    {
        int index = 0;
        int result = -1;

        foreach (T t in e)
        {
            // A null element or a null x never matches, so searching for null returns -1;
            // otherwise the first Equals hit gives its zero-based position.
            if (null != t && null != x && t.Equals(x))
            {
                result = index;
                break;
            }

            ++index;
        }

        return result;
    }

    public static bool Any<T>(Predicate<T> a, IEnumerable<T> b)
    {
        foreach (T t in b)
        {
            if (a(t))
                return true;
        }

        return false;
    }

    public static bool None<T>(Predicate<T> a, IEnumerable<T> b)
    {
        // With an empty b, Any is false, so None is true.
        return !Any(a, b);
    }

    public static IEnumerable<T> Reversed<T>(IEnumerable<T> a)
    {
        // Copies before reversing, so the input is left unchanged.
        List<T> ls = new List<T>(a);
        ls.Reverse();
        return ls;
    }


    public static IEnumerable<T> NodesBetween<T>(LinkedListNode<T> a, LinkedListNode<T> b)
    {
        // Yields from a forward up to but not including b; if b is never reached the walk ends
        // after the list's last node, and a null a yields nothing.
        for (LinkedListNode<T> node = a; null != node && node != b; node = node.Next)
            yield return node.Value;
    }

    public static IEnumerable<T> NodesBetweenReversed<T>(LinkedListNode<T> a, LinkedListNode<T> b)
    {
        // Same walk along Previous links, so b is reached only if it lies before a in the list.
        for (LinkedListNode<T> node = a; null != node && node != b; node = node.Previous)
            yield return node.Value;
    }

    public static T Identity<T>(T a)
    {
        return a;
    }

    public static T[] ToArrayOf<T>(IEnumerable<T> e)
    {
        List<T> ls = new List<T>();

        foreach (T t in e)
            ls.Add(t);

        return ls.ToArray();
    }

    public static T ElementAt<T>(IEnumerable<T> e, int a)
    {
        int index = 0;

        foreach (T t in e)
        if (index++ == a)
            return t;

        throw new IndexOutOfRangeException();
    }

    public static IEnumerable<T> OrderByKey<T>(SeqHelpers.Projection<int, T> indexer, IEnumerable<T> e)
    {
        // important restriction: 'indexer' must return the same value consistently for each element!

        List<T> ls = new List<T>(e);

        // The sort runs on the first MoveNext, not at the call, and compares by key difference:
        // keys 2 and 5 give -3, so the key-2 element comes first; List.Sort is not stable, so
        // equal keys may come out in any order.
        ls.Sort(delegate(T t1, T t2) { return indexer(t1) - indexer(t2); });

        foreach (T t in ls)
            yield return t;
    }

    private static IEnumerable<T> Every<T>(IEnumerable<T> a, bool b)
    {
        // return every second element: true starts with the first, false with the second

        foreach (T t in a)
        {
            if (b)
                yield return t;

            // b flips after every element, so true over p, q, r, s yields p and r.
            b = !b;
        }
    }

    public static IEnumerable<T> Where<T>(Predicate<T> indexer, IEnumerable<T> e)
    {
        foreach (T t in e)
        {
            if (indexer(t))
                yield return t;
        }
    }

    public static T PairKey<T, K>(KeyValuePair<T, K> a)
    {
        return a.Key;
    }

    public static IEnumerable<U> Select<T, U>(SeqHelpers.Projection<U, T> indexer, IEnumerable<T> a)
    {
        foreach (T t in a)
            yield return indexer(t);
    }

    public static bool All<T>(Predicate<T> a, IEnumerable<T> b) where T : class
    {
        foreach (T t in b)
        {
            // Stops at the first failure, and an empty b returns true.
            if (!a(t))
                return false;
        }

        return true;
    }

    public static IEnumerable<T> SkipCount<T>(IEnumerable<T> a, int b)
    {
        int c = 0;

        foreach (T t in a)
        {
            if (c++ >= b)
                yield return t;
        }
    }

    public static bool IsEmpty<T>(IEnumerable<T> a)
    {
        // Returns as soon as one element is read, so at most one MoveNext is done.
        foreach (T t in a)
            return false;

        return true;
    }

    public static bool IsEmpty<T>(ICollection<T> a)
    {
        // Reads Count without enumerating; the compiler picks this overload when the argument's
        // static type implements ICollection<T>.
        return a.Count <= 0;
    }

    public static T FirstOrDefault<T>(IEnumerable<T> a) where T : class
    {
        // An empty sequence gives null, the same result as a null first element.
        foreach (T t in a)
            return t;

        return null;
    }

    // or find last one
    public static T LastOrDefault<T>(IEnumerable<T> a) where T : class
    {
        T ret = null;

        // Walks the whole sequence, keeping the last element seen; empty gives null.
        foreach (T t in a)
            ret = t;

        return ret;
    }

    public static T FirstOrDefault<T>(Predicate<T> a, IEnumerable<T> b) where T : class
    {
        foreach (T t in b)
        {
            if (a(t))
                return t;
        }

        return null;
    }

    public static List<T> SkipListItems<T>(List<T> a, int b)
    {
        // With 5 items and b = 2, count is 3 and items 2 to 4 are copied; a negative b, or one
        // larger than Count, makes GetRange throw ArgumentOutOfRangeException.
        int count = a.Count - b;

        List<T> ret = new List<T>(count);
        ret.AddRange(a.GetRange(b, count));

        return ret;
    }

    public static T MaxOf<T>(IEnumerable<T> a) where T : struct, IComparable<T>
    {
        // For a struct this is the default value, 0 for numbers, and it is replaced only by
        // elements that compare greater.
        T max = Activator.CreateInstance<T>();

        foreach (T t in a)
        {
            if (0 < t.CompareTo(max))
                max = t;
        }

        return max;
    }

    public static T MaxWith<T>(IEnumerable<T> a, SeqHelpers.PairFunc<bool, T, T> b) where T : class
    {
        // The first loop only takes the first element as the starting max; an empty sequence or a
        // null first element returns null.
        T max = null;

        foreach (T t in a)
        {
            max = t;
            break;
        }

        if (null == max)
            return null;

        // Enumerates a second time, so a must be re-enumerable; b(t, max) returning true moves max
        // to t, so b decides which element wins.
        foreach (T t in a)
        {
            if (b(t, max))
                max = t;
        }

        return max;
    }

    public static U Aggregate<T, U>(IEnumerable<T> a, SeqHelpers.PairFunc<U, U, T> function)
    {
        // Starts from default(U), 0 for int or null for a reference type, which the first call of
        // function receives; an empty a returns it unchanged, and summing 1, 2, 3 gives 6.
        U ret = default(U);

        foreach (T t in a)
            ret = function(ret, t);

        return ret;
    }

    public static System.Windows.Point AddPoints(System.Windows.Point a, System.Windows.Point b)
    {
        // Adds coordinates componentwise: (1, 2) plus (3, 4) gives (4, 6).
        return new System.Windows.Point(a.X + b.X, a.Y + b.Y);
    }

    public static WebAlvetor.WordGlue4.Point AddPoints(WebAlvetor.WordGlue4.Point a, System.Windows.Point b)
    {
        return new WebAlvetor.WordGlue4.Point(a.X + b.X, a.Y + b.Y);
    }

    public static WebAlvetor.WordGlue4.Point AddPoints(WebAlvetor.WordGlue4.Point a, WebAlvetor.WordGlue4.Point b)
    {
        return new WebAlvetor.WordGlue4.Point(a.X + b.X, a.Y + b.Y);
    }

    public static void Swap<T>(ref T a, ref T b)
    {
        T tmp = a;
        a = b;
        b = tmp;
    }

	// simple iteration version of Zip.  Return the pairs of elements.
	public static IEnumerable<DigitConverter.IntPair<T,U>> ZipPairs<T,U>(IEnumerable<T> a, IEnumerable<U> b)
	{
		IEnumerator<T> ia = a.GetEnumerator();
		IEnumerator<U> ib = b.GetEnumerator();
		
		// Stops at the end of the shorter sequence: lengths 3 and 2 give two pairs.
		while (ia.MoveNext()) {
		if (! ib.MoveNext()) break;
		yield return new DigitConverter.IntPair<T,U>(ia.Current, ib.Current);
		}
	}

	// Zip with an extra param to tell it how to combine the elements.
	public static IEnumerable<U> ZipWith<T,U>(IEnumerable<T> a, IEnumerable<T> b, SeqHelpers.PairFunc<U,T,T> combiner)
	{
		IEnumerator<T> ia = a.GetEnumerator();
		IEnumerator<T> ib = b.GetEnumerator();

		// Also stops at the shorter input, but both inputs share type T and each pair goes through
		// combiner, so 1, 2, 3 and 10, 20 combined by addition give 11, 22.
		while (ia.MoveNext())
		{
		if (! ib.MoveNext()) break;
		yield return combiner(ia.Current, ib.Current);
		}
	}

}
