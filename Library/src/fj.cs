/// <summary>A non-generic source of an enumerator.</summary>
internal interface fj
{
	jl __ne21cf3068d780cc3faa6a364();
}
