// Stand-in for b2xtranslator's OpenXmlLib.WordprocessingML.WordprocessingDocument (outside code): the output package of a translation, named by the path it is to be written to.
namespace BelnoNo.b2xtranslator.OpenXmlLib
{
	public enum DocumentType
	{
		Document
	}
}

namespace BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML
{
	public class WordprocessingDocument
	{
		private string fileName;
		private DocumentType type;

		private WordprocessingDocument(string fileName, DocumentType type)
		{
			this.fileName = fileName;
			this.type = type;
		}

		public static WordprocessingDocument Create(string fileName, DocumentType type)
		{
			return new WordprocessingDocument(fileName, type);
		}
	}
}
