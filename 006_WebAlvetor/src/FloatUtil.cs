/*
 * Small numeric helpers: equality and zero checks with a 1e-10 tolerance, rounding up to a
 * multiple, wrapping an angle into [0, 2π), and clamping.
 */
using System;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class FloatUtil
{
	public static double RoundUpToMultiple(double a, double b)
	{
		// Any a below b, including zero or a negative, gives b. For example, a=12 and b=5 give
		// c=2; since 10≠12, the result is 15.
		if (a < b) return b;
		int c = (int)(a / b);
		if (c * b == a) return a;
		return (c + 1) * b;
	}

	public static bool ApproxEquals(double a, double b)
	{
		return Math.Abs(a - b) < 1e-10;
	}

	public static bool IsNearZero(double a)
	{
		return Math.Abs(a) < 1e-10;
	}

	public static double NormalizeAngle(double a)
	{
		a = a % 6.283185307179586;
		if (a < 0) a = a + 6.283185307179586;
		return a;
	}
	public static double Clamp(double n, double a, double b)
	{
		if (n < a) return a;
		if (n > b) return b;
		return n;
	}
	public static int Clamp(int n, int a, int b)
	{
		if (n < a) return a;
		if (n > b) return b;
		return n;
	}
}
