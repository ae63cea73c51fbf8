/// <summary>
/// Parses a style node with an optional following block, and when executed evaluates the style node
/// under a temporary scope built from that block. TryCreate restores the cursor with ecx and
/// returns null when StyleNode.djn finds nothing. PushScope keeps a ReflowPolicy built from
/// args.Policy, then gives args.Policy a fresh case-insensitive dgz and empty dha, dhb and dhc.
/// Each NamedNode sets a dgz key made of a fixed prefix plus its bal() text. Each declaration adds
/// its run text once to dha, dhc or dhb for FontFamilyNode, AltFontNode or ParagraphMarkNode. After
/// djo returns, RestoreScope copies the four saved collections back.
/// </summary>
internal sealed class FontScopeNode : DocumentNode
{
    private FontScopeNode(DocumentNode node) : base(node)
    {
    }

    public static FontScopeNode TryCreate(ParseContext context)
    {
        int reader1 = context.ecw();
        StyleNode txbx = StyleNode.djn(context);
        if (txbx == null)
        {
            context.ecx(reader1);
            return null;
        }

        FontScopeNode vmlTextReader = new FontScopeNode(txbx);
        vmlTextReader.bbe(BlockNode.dde(context));
        return vmlTextReader;
    }

    public override FieldResult Execute(LayoutArgs args)
    {
        StyleNode txbx = (StyleNode)this.baj()[0];
        BlockNode wxGroup = this.baj().Count > 1 ? this.baj()[1] as BlockNode : null;
        ReflowPolicy parserState1 = this.PushScope(wxGroup, args.Policy);
        FieldResult result = txbx.djo(args);
        this.RestoreScope(args.Policy, parserState1);
        return result;
    }

    private ReflowPolicy PushScope(BlockNode group, ReflowPolicy policy)
    {
        ReflowPolicy parserState1 = new ReflowPolicy(policy);
        policy.dgz =
        new System.Collections.Generic.Dictionary<string, string>(
        System.StringComparer.OrdinalIgnoreCase);
        policy.dha = new System.Collections.Generic.List<string>();
        policy.dhb = new System.Collections.Generic.List<string>();
        policy.dhc = new System.Collections.Generic.List<string>();
        if (group == null)
        {
            return parserState1;
        }

        foreach (DocumentNode child in group.baj())
        {
            var showTemplate = child as NamedNode;
            if (showTemplate != null)
            {
                string key = StringTable.ajq(1755535202) + showTemplate.bal();
                ValueNode absValue = showTemplate.baj().Count > 0 ? showTemplate.baj()[0] as ValueNode : null;
                string empty = absValue != null ? absValue.bal() : string.Empty;
                policy.dgz[key] = empty;
            }

            var wxOuterGroup = child as DeclarationNode;
            if (wxOuterGroup != null)
            {
                // A declaration with no children gives a null here.
                DocumentNode declared = wxOuterGroup.baj().Count > 0 ? wxOuterGroup.baj()[0] : null;
                TextRunNode bg1 = declared != null && declared.baj().Count > 0 ? declared.baj()[0] as TextRunNode : null;
                if (declared is FontFamilyNode)
                {
                    string empty = bg1 != null ? bg1.bal() : string.Empty;
                    if (!policy.dha.Contains(empty))
                    {
                        policy.dha.Add(empty);
                    }
                }
                else if (declared is AltFontNode)
                {
                    string empty = bg1 != null ? bg1.bal() : string.Empty;
                    // dhc is replaced for the scope like the other collections.
                    if (!policy.dhc.Contains(empty))
                    {
                        policy.dhc.Add(empty);
                    }
                }
                else if (declared is ParagraphMarkNode)
                {
                    string empty = bg1 != null ? bg1.bal() : string.Empty;
                    if (!policy.dhb.Contains(empty))
                    {
                        policy.dhb.Add(empty);
                    }
                }
            }
        }

        return parserState1;
    }

    /// <summary>
    /// dgz, dha, dhb and dhc are restored, matching the four collections PushScope replaces.
    /// </summary>
    private void RestoreScope(ReflowPolicy target, ReflowPolicy saved)
    {
        target.dgz = saved.dgz;
        target.dha = saved.dha;
        target.dhb = saved.dhb;
        target.dhc = saved.dhc;
    }
}
