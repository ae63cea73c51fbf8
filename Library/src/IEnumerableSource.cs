/// <summary>A source of a typed enumerator.</summary>
internal interface IEnumerableSource<T>
{
	IntEnumerator<T> GetEnumerator();
}
