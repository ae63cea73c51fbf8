/// <summary>Something that releases what it holds.</summary>
internal interface ev
{
	void __n34841c6b8542681659c233be();
}
