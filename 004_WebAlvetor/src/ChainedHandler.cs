internal class ChainedHandler : Expression
{
    protected ChainedHandler(Expression other) : base(other) { }
    protected ChainedHandler(string elementName) : base(elementName) { }

    public static ChainedHandler Create(ByteCursor xmlReader)
    {
        int position = xmlReader.ReadCurrentElement();
        Expression? instance = null;
        // Readers are tried in this fixed order and the first non-null result wins, so an earlier
        // reader takes precedence over a later one.
        if (instance == null) instance = GifProbe.CreateNv(xmlReader);
        if (instance == null) instance = ValueTagHandler.Create5(xmlReader);
        if (instance == null) instance = KeywordSelector.TryCreate(xmlReader);
        if (instance == null) instance = FileFormatHandler.Create3(xmlReader);
        if (instance == null) instance = SchemeHandler.Create2(xmlReader);
        if (instance == null) instance = WebpProbe.CreateExt(xmlReader);
        if (instance == null) instance = ElementTagHandler.Create4(xmlReader);
        if (instance == null) instance = PsdProbe.CreateAlphaModFix(xmlReader);
        if (instance == null) instance = TgaProbe.CreatePrstGeom(xmlReader);
        if (instance == null) instance = ExrProbe.CreateAvLst(xmlReader);
        if (instance == null) instance = ParsedFieldCode.Read(xmlReader);
        if (instance == null) instance = PcxProbe.CreateCNvPr(xmlReader);

        if (instance is null)
        {
            // Rewinds to the position saved before any reader ran, so a failed chain leaves the
            // input where it started and the caller can try something else.
            xmlReader.RewindElement(position);
            // Returns null despite the non-nullable type; callers must check for it.
            return null!;
        }

        return new ChainedHandler(instance);
    }

    public EvalResult Execute(ReflowContext context)
    {
        // Passes execution to the first child element.
        return ((ChainedHandler)(object)this.Elements()[0]).ExecuteCore(context);
    }

    public virtual EvalResult ExecuteCore(ReflowContext context)
    {
        return EvalResult.Ans();
    }
}
