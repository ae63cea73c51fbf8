// Stand-in for b2xtranslator's WordprocessingMLMapping property mapping (outside code): the base the library's table-properties mapping builds on, and the revision mark of character properties.
using System.Xml;
using BelnoNo.b2xtranslator.CommonTranslatorLib;
using BelnoNo.b2xtranslator.DocFileFormat;
using BelnoNo.b2xtranslator.Tools;

namespace BelnoNo.b2xtranslator.WordprocessingMLMapping
{
	/// <summary>
	/// Maps properties to child elements of a node, in the node's own namespace and prefix.
	/// </summary>
	public abstract class PropertiesMapping : AbstractOpenXmlMapping
	{
		public PropertiesMapping(XmlWriter writer)
			: base(writer)
		{
		}

		/// <summary>
		/// Adds an on/off element; a first argument byte of 0 marks it off. With unique, an
		/// existing child of the same name is replaced.
		/// </summary>
		protected void appendFlagElement(XmlElement node, SinglePropertyModifier sprm, string elementName, bool unique)
		{
			XmlElement element = _nodeFactory.CreateElement(node.Prefix, elementName, node.NamespaceURI);
			if (!Utils.ByteToBool(sprm.Arguments[0]))
			{
				XmlAttribute value = _nodeFactory.CreateAttribute(node.Prefix, "val", node.NamespaceURI);
				value.Value = "0";
				element.Attributes.Append(value);
			}
			Append(node, element, unique);
		}

		/// <summary>
		/// Adds an element whose val attribute is elementValue. With unique, an existing child of
		/// the same name is replaced.
		/// </summary>
		protected void appendValueElement(XmlElement node, string elementName, string elementValue, bool unique)
		{
			XmlElement element = _nodeFactory.CreateElement(node.Prefix, elementName, node.NamespaceURI);
			XmlAttribute value = _nodeFactory.CreateAttribute(node.Prefix, "val", node.NamespaceURI);
			value.Value = elementValue;
			element.Attributes.Append(value);
			Append(node, element, unique);
		}

		private static void Append(XmlElement node, XmlElement element, bool unique)
		{
			if (unique)
			{
				foreach (XmlNode existing in node.ChildNodes)
				{
					if (existing.Name == element.Name)
					{
						node.RemoveChild(existing);
						break;
					}
				}
			}
			node.AppendChild(element);
		}
	}

	/// <summary>
	/// The revision a run's character properties mark.
	/// </summary>
	public class RevisionData
	{
		public enum RevisionType
		{
			NoRevision,
			Deleted
		}

		public RevisionType Type;

		/// <summary>
		/// A deletion mark (sprmCFRMarkDel) whose argument is set makes the type Deleted.
		/// </summary>
		public RevisionData(CharacterPropertyExceptions chpx)
		{
			Type = RevisionType.NoRevision;
			if (chpx == null)
			{
				return;
			}
			foreach (SinglePropertyModifier sprm in chpx.grpprl)
			{
				if (sprm.OpCode == SinglePropertyModifier.OperationCode.sprmCFRMarkDel && Utils.ByteToBool(sprm.Arguments[0]))
				{
					Type = RevisionType.Deleted;
				}
			}
		}
	}
}
