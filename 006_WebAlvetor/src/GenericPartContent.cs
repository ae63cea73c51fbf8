/*
 * An ImageSource that resolves its locator's URI once, at construction. OpenStream later opens
 * that fixed URI from the document source's store and ignores the options.
 */
using System;
using System.IO;
using ArrayOfstring = string[];
using ArrayOfint = int[];

sealed class GenericPartContent : ImageSource
{
	private readonly Uri location;

	public GenericPartContent(Lookup.LookupResult locator)
	{
		location = locator.ResolveUri();
	}

	public override Stream OpenStream(Document source, WebAlvetor.WordGlue4.Options options)
	{
		return source.Source.store.OpenStream(location);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Uri Location()
	{
		return location;
	}
}
