/*
 * Keeps a true, false or unset state for each bit of an int-backed enum in two masks, with each
 * bit set in at most one of them.
 */
using System;
using System.Collections.Generic;

// ReSharper disable InconsistentNaming
internal struct FlagSet {

	private int truesBits;
	private int falsesBits;

	public bool? TryGetFlag(Enum key) {
		int keyInt = Convert.ToInt32(key);
		// For a multi-bit key, any true bit wins over false ones.
		if ((truesBits & keyInt) != 0)
			return true;
		if ((falsesBits & keyInt) != 0)
			return false;
		return null;
	}

	public void SetFlag(Enum key, bool value) {
		int keyInt = Convert.ToInt32(key);
		if (value) {
			truesBits |= keyInt;
			falsesBits &= ~keyInt;
		}
		else {
			falsesBits |= keyInt;
			truesBits &= ~keyInt;
		}
	}

	public void SetFlag<T>(int value) where T:Enum {
		SetFlag(value, typeof(T));
	}
	public void SetFlag(int value, Type enmType) {
		int mask = 0;
		foreach (int i in Enum.GetValues(enmType))
			mask |= i;
		// Enum values 1, 2 and 4 give mask 7, so value 5 sets trues to 5 and falses to 2.
		truesBits  = value      & mask;
		falsesBits = (~ value)  & mask;
	}

	public void ClearFlag(Enum key) {
		int keyInt = Convert.ToInt32(key);
		truesBits &= ~keyInt;
		falsesBits &= ~keyInt;
	}

	public IEnumerable<KeyValuePair<int, bool>> EnumerateFlags() {
		int bit = 1;
		for (int i = 0; i < 32; i++) {
			// Yields set bits lowest first; unset bits are skipped.
			if ((truesBits & bit) != 0)
				yield return new KeyValuePair<int, bool>(bit, true);
			else if ((falsesBits & bit) != 0)
				yield return new KeyValuePair<int, bool>(bit, false);
			bit *= 2;
		}
	}

}
