/// <summary>A non-generic enumerator: move to the next item, reset, and read the current item.</summary>
internal interface jl
{
	bool __n354fe1f33948af55e5e0124c();
	void __n2df7e3a231d6b3e299d06d81();
	object __nfe85973e22d22c3e6e9d3076();
}
