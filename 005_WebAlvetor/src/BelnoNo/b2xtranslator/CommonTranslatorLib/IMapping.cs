namespace BelnoNo.b2xtranslator.CommonTranslatorLib
{
    /// <summary>
    /// This class implements the base for mapping classes of all levels
    /// </summary>
    public abstract class AbstractOpenXmlMapping
    {
        /// <summary>
        /// Receives the mapped output. Nodes from _nodeFactory reach it only when they are
        /// explicitly written to it.
        /// </summary>
        protected System.Xml.XmlWriter _writer;
        protected System.Xml.XmlDocument _nodeFactory;

        public AbstractOpenXmlMapping(System.Xml.XmlWriter writer)
        {
            _writer = writer;
            //this is just needed to create xmlNodes, it will not be part of the document
            _nodeFactory = new System.Xml.XmlDocument();
        }
    }

    /// <summary>
    /// this class represents the base for the model of all binary file types
    /// </summary>
    /// <see cref="StructuredStorageReader"/>
    public abstract class BinaryDocument : IVisitable
    {
        /// <summary>
        /// Start the conversion with the given IMapping
        /// </summary>
        /// <typeparam name="T">A class implementing IMapping</typeparam>
        /// <param name="mapping">The instance of that class</param>
        public abstract void Convert<T>(T mapping);
    }
}
