/*
 * Views a slice of a caller-supplied value array and source string, set by start and length, with
 * a weight and left and right padding counts. Shift changes the shared array in place, so the
 * caller's array and any other span over it see the change.
 */
using System;

sealed class NumericSpan
{
	private double weight;
	public readonly CharacterClass owner;
	private int leftPadding;
	private int rightPadding;
	private string text;
	private double[] values;
	private int start;
	private int length;
	private NumericSpan()
	{
	}
	public NumericSpan(string source, double[] offsets, int startIndex, int count, double spanWeight)
	{
		text = source;
		values = offsets;
		start = startIndex;
		length = count;
		SetWeight(spanWeight);
	}
	public string GetText()
	{
		return text.Substring(start, length);
	}
	public string GetPaddedText()
	{
		// Left padding 2, right padding 1 and text "42" give "  42 ".
		return new string(' ', GetLeftPadding()) + GetText() + new string(' ', GetRightPadding());
	}
	public double[] CopyValues()
	{
		double[] copy = new double[length];
		Array.Copy(values, start, copy, 0, length);
		return copy;
	}
	public double GetWeight()
	{
		return weight;
	}
	private void SetWeight(double value)
	{
		weight = value;
	}
	public int GetLeftPadding()
	{
		return leftPadding;
	}
	public void SetLeftPadding(int value)
	{
		leftPadding = value;
	}
	public int GetRightPadding()
	{
		return rightPadding;
	}
	public void SetRightPadding(int value)
	{
		rightPadding = value;
	}
	public void Shift(double delta)
	{
		for (int i = 0; i < length; i++)
		{
			values[i + start] += delta;
		}
		// Weight moves by length times delta, so a span of 3 values shifted by 2 gains 6.
		SetWeight(GetWeight() + length * delta);
	}
}
