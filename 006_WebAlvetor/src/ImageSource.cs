/*
 * Base for image sources, which open a stream for a document and report their URI.
 */
using System;
using System.IO;

abstract class ImageSource
{
	public ShapeTransformSettings Document;
	public SectionLayoutBuilder Theme;
	public BorderInfo Options;
	public LayerInfo Metrics;

	public abstract Stream OpenStream(Document source, WebAlvetor.WordGlue4.Options options);

	public abstract Uri Location();
}
