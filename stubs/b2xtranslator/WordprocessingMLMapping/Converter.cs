// Stand-in for b2xtranslator's WordprocessingMLMapping.Converter (outside code): the .doc-to-.docx converter is not included, so Convert throws NotSupportedException.
using System;
using BelnoNo.b2xtranslator.DocFileFormat;
using BelnoNo.b2xtranslator.OpenXmlLib;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;

namespace BelnoNo.b2xtranslator.WordprocessingMLMapping
{
	public static class Converter
	{
		public static DocumentType DetectOutputType(WordDocument doc)
		{
			return DocumentType.Document;
		}

		public static void Convert(WordDocument doc, WordprocessingDocument docx)
		{
			throw new NotSupportedException("The .doc to .docx translator is not part of this build.");
		}
	}
}
