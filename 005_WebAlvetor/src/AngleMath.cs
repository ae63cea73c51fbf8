/*
 * Static numeric helpers: rounding up to a multiple of a step, comparisons with a 1e-10 tolerance,
 * wrapping radians into [0, 2π), and clamping.
 */
using System;

internal sealed class AngleMath
{
	public static double RoundUpToMultiple(double value, double step)
	{
		if (value < step)
		{
			return step;
		}
		// Worked example: value 7 with step 3 gives i = 2, and 6 ≠ 7, so the result is 9. Value 6
		// returns 6 unchanged, and any value below step, including zero or a negative, returns
		// step.
		int i = (int)(value / step);
		if ((double)i * step == value)
		{
			return value;
		}
		return ((double)i + 1.0) * step;
	}

	public static bool AreNearlyEqual(double first, double second)
	{
		return Math.Abs(first - second) < 0.0000000001;
	}

	public static bool IsNearlyZero(double value)
	{
		return Math.Abs(value) < 0.0000000001;
	}

	public static double NormalizeAngle(double angle)
	{
		angle %= 6.283185307179586;
		// The % operator keeps the dividend's sign, so a negative remainder is shifted up by 2π.
		if (angle < 0.0)
		{
			angle += 6.283185307179586;
		}
		return angle;
	}

	public static double Clamp(double value, double min, double max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	public static int Clamp(int value, int min, int max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}
}
