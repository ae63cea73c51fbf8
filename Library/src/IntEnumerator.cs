/// <summary>An enumerator of typed items; released when done.</summary>
internal interface IntEnumerator<T> : ev, jl
{
	T __nfe85973e22d22c3e6e9d3076();
}
