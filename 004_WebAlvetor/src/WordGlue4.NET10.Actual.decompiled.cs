using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using BelnoNo.b2xtranslator.OfficeDrawing;
using BelnoNo.b2xtranslator.OfficeDrawing.Shapetypes;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;
using WebAlvetor.WordGlue4.Rendering;

#if WG_DUPLICATE // PresetShapeType94: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(94)]
internal sealed class PresetShapeType94 : ShapeType
{
    public PresetShapeType94()
    {
        ShapeConcentricFill = false;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.Get(-1932992235);
        Formulas = new List<string>();
        Formulas.Add(StringTable.Get(-1933016826));
        Formulas.Add(StringTable.Get(-1933016823));
        Formulas.Add(StringTable.Get(-1933003942));
        Formulas.Add(StringTable.Get(-1933003916));
        Formulas.Add(StringTable.Get(-1933010645));
        Formulas.Add(StringTable.Get(-1933003921));
        Formulas.Add(StringTable.Get(-1933004008));
        AdjustmentValues = StringTable.Get(-1933003981);
        ConnectorLocations = StringTable.Get(-1932992213);
        ConnectorAngles = StringTable.Get(-1933012173);
        TextboxRectangle = StringTable.Get(-1932992014);
        Handles = new List<ShapeType.Handle>();
        ShapeType.Handle handle = new ShapeType.Handle();
        handle.position = StringTable.Get(-1933016703);
        handle.xrange = StringTable.Get(-1933011974);
        handle.yrange = StringTable.Get(-1933010883);
        Handles.Add(handle);
    }
}
#endif

#if WG_DUPLICATE // PresetShapeType57: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(57)]
internal sealed class PresetShapeType57 : ShapeType
{
    public PresetShapeType57()
    {
        ShapeConcentricFill = false;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.Get(-1932990485);
        Formulas = new List<string>();
        Formulas.Add(StringTable.Get(-1933016826));
        Formulas.Add(StringTable.Get(-1932990862));
        Formulas.Add(StringTable.Get(-1932990880));
        Formulas.Add(StringTable.Get(-1932990949));
        Formulas.Add(StringTable.Get(-1932990921));
        Formulas.Add(StringTable.Get(-1932990940));
        Formulas.Add(StringTable.Get(-1932990766));
        Formulas.Add(StringTable.Get(-1932990769));
        Formulas.Add(StringTable.Get(-1932990736));
        Formulas.Add(StringTable.Get(-1932990739));
        Formulas.Add(StringTable.Get(-1933008221));
        Formulas.Add(StringTable.Get(-1932990818));
        Formulas.Add(StringTable.Get(-1932990836));
        Formulas.Add(StringTable.Get(-1932990810));
        Formulas.Add(StringTable.Get(-1932992176));
        Formulas.Add(StringTable.Get(-1932992183));
        Formulas.Add(StringTable.Get(-1933012147));
        AdjustmentValues = StringTable.Get(-1933010849);
        ConnectorLocations = StringTable.Get(-1933002045);
        TextboxRectangle = StringTable.Get(-1933004887);
        Handles = new List<ShapeType.Handle>();
        ShapeType.Handle handle = new ShapeType.Handle();
        handle.position = StringTable.Get(-1933002055);
        handle.xrange = StringTable.Get(-1932992158);
        Handles.Add(handle);
    }
}
#endif

[OfficeShapeType(79)]
internal sealed class PresetShapeType79 : ShapeType
{
    public PresetShapeType79()
    {
        ShapeConcentricFill = false;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.Get(-1933044240);
        Formulas = new List<string>();
        Formulas.Add(StringTable.Get(-1933016826));
        Formulas.Add(StringTable.Get(-1933016823));
        Formulas.Add(StringTable.Get(-1933016772));
        Formulas.Add(StringTable.Get(-1933016785));
        Formulas.Add(StringTable.Get(-1933004723));
        Formulas.Add(StringTable.Get(-1933004680));
        Formulas.Add(StringTable.Get(-1932989356));
        Formulas.Add(StringTable.Get(-1933009098));
        AdjustmentValues = StringTable.Get(-1932989361);
        ConnectorLocations = StringTable.Get(-1933044313);
        ConnectorAngles = StringTable.Get(-1933012173);
        TextboxRectangle = StringTable.Get(-1933044657);
        Handles = new List<ShapeType.Handle>();
        ShapeType.Handle first = new ShapeType.Handle();
        first.position = StringTable.Get(-1933011413);
        first.yrange = StringTable.Get(-1932989402);
        Handles.Add(first);
        ShapeType.Handle second = new ShapeType.Handle();
        second.position = StringTable.Get(-1933001839);
        second.xrange = StringTable.Get(-1933004559);
        Handles.Add(second);
        ShapeType.Handle third = new ShapeType.Handle();
        third.position = StringTable.Get(-1933004570);
        third.xrange = StringTable.Get(-1933004566);
        third.yrange = StringTable.Get(-1933009240);
        Handles.Add(third);
    }
}

#if WG_DUPLICATE // StyleSwapScope: a copy of another part's class; the built copy stands elsewhere
internal sealed class StyleSwapScope : IDisposable
{
    private CascadingStyleStore store;
    private CascadingStyleStore target;
    private CascadingStyleStore savedFallback;
    private CascadingStyleStore savedBasedOn;
    private CascadingStyleStore savedParent;

    private StyleSwapScope()
    {
    }

    /// <summary>
    /// Cuts the store off from its fallback and based-on styles, and cuts the target off from its
    /// parent, so that lookups inside the scope see only their own values. Dispose puts back
    /// exactly the links saved here, so scopes must be disposed in reverse order of creation when
    /// they are nested.
    /// </summary>
    public StyleSwapScope(CascadingStyleStore store, CascadingStyleStore target)
    {
        this.store = store;
        this.target = target;
        savedFallback = store.Fallback;
        savedBasedOn = store.BasedOn;
        savedParent = target.Parent;
        this.store.Fallback = null;
        this.store.BasedOn = null;
        this.target.Parent = null;
    }

    public CascadingStyleStore GetTargetStore()
    {
        return target;
    }

    public void Dispose()
    {
        store.Fallback = savedFallback;
        store.BasedOn = savedBasedOn;
        target.Parent = savedParent;
    }
}
#endif

internal sealed class OffsetNode : OptionsBase
{
    public double offsetX;
    public double offsetY;
}

#if WG_DUPLICATE // NamedFrame: a copy of another part's class; the built copy stands elsewhere
internal sealed partial class NamedFrame : Frame
{
    public readonly string name;
    private static readonly char[] separatorChars;
    public Dictionary<string, string> properties = new Dictionary<string, string>();

    private NamedFrame()
    {
    }

    public NamedFrame(string name) : base(false, (CascadingStyleStore)null, (StyleReader)null)
    {
        this.name = name;
    }

    static NamedFrame()
    {
        separatorChars = StringTable.Get(-1933039254).ToCharArray();
    }

    public NamedFrame FindNamed(string name)
    {
        return FindNamed((Frame)this, name);
    }

    /// <summary>
    /// The next node is taken before any removal, because removing a child unlinks its node and its
    /// Next link would be lost.
    /// </summary>
    public static void RemoveNamedChildren(Frame frame)
    {
        LinkedListNode<Frame> node = frame.Children.First;
        LinkedListNode<Frame> next;
        for (; node != null; node = next)
        {
            next = node.Next;
            if (node.Value is NamedFrame)
            {
                frame.RemoveChild(node.Value);
            }
        }
    }

    public static string TryGetFromDictionary(Dictionary<string, string> dictionary, string key)
    {
        string value;
        dictionary.TryGetValue(key, out value);
        return value;
    }

    public string GetProperty(string key)
    {
        return GetProperty(string.Empty, key);
    }

    /// <summary>
    /// Returns null both when no frame matches the path and when the matching frame has no such
    /// key. An empty path searches from this frame.
    /// </summary>
    public string GetProperty(string path, string key)
    {
        NamedFrame frame = FindNamed(path);
        if (frame == null)
        {
            return null;
        }
        return TryGetFromDictionary(frame.properties, key);
    }

    /// <summary>
    /// A named frame is never meant to be cloned, so asking for a copy throws.
    /// </summary>
    protected override Frame NewSelf()
    {
        throw new IndexFaultException();
    }

    /// <summary>
    /// Named frames take up no layout space. Reflow only logs the visit and lets layout go on.
    /// </summary>
    internal override LayoutAction ReflowSelf(ReflowState state)
    {
        Logger.Write(StringTable.Get(-1932983931));
        return LayoutAction.CreateNone(this);
    }

    private protected override LayoutAction ReflowFromNode(ReflowState state, LinkedListNode<Frame> node)
    {
        Logger.Write(StringTable.Get(-1932983895));
        return LayoutAction.CreateNone(this);
    }

    private sealed class NameMatcher
    {
        public string targetName;

        internal bool Matches(NamedFrame frame)
        {
            return frame.name == targetName;
        }
    }

    [Serializable]
    private sealed class PairFormatter
    {
        public static Actions.BidirectionalMap<string, KeyValuePair<string, string>> formatCache;
        public static readonly PairFormatter instance = new PairFormatter();

        internal string FormatPair(KeyValuePair<string, string> pair)
        {
            return pair.Key + StringTable.Get(-1932983906) + pair.Value + StringTable.Get(-1933032685);
        }
    }

    private sealed class PathNameMatcher
    {
        public string targetName;

        internal bool MatchesName(NamedFrame frame)
        {
            return frame.name == targetName;
        }

        internal bool MatchesPathSuffix(NamedFrame frame)
        {
            // Compares only the part after the first slash. When there is no slash, IndexOf
            // returns -1 and the whole name is compared.
            return frame.name == targetName.Substring(targetName.IndexOf('/') + 1);
        }
    }
}
#endif

#if WG_DUPLICATE // UriImageSource: a copy of another part's class; the built copy stands elsewhere
internal sealed class UriImageSource : ContentSource
{
    private readonly Uri uri;

    public UriImageSource(Archive.ArchiveEntry entry)
    {
        uri = entry.GetUri();
    }

    public override Stream OpenStream(RenderSession session, Options options)
    {
        return session.Options.Archive.OpenEntry(uri);
    }

    public override Uri GetSourceUri()
    {
        return uri;
    }
}
#endif

#if WG_DUPLICATE // DefaultStyleRegistry: a copy of another part's class; the built copy stands elsewhere
internal static class DefaultStyleRegistry
{
    /// <summary>
    /// Built once when the type is first used. Entries are keyed by a name, or by a parent and
    /// child pair, and the first three map to the shared default converter.
    /// </summary>
    public static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> DefaultStyles = CreateDefaultStyles();

    private static PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> CreateDefaultStyles()
    {
        PairKeyedMap<string, Cache<ConverterBase>.CacheEntry> table = new PairKeyedMap<string, Cache<ConverterBase>.CacheEntry>();
        Cache<ConverterBase>.CacheEntry defaultEntry = new Cache<ConverterBase>.CacheEntry(FrameDirectives.Continue);
        table.Add(StringTable.Get(-1932982340), defaultEntry);
        table.Add(StringTable.Get(-1932982340), StringTable.Get(-1932982354), defaultEntry);
        table.Add(StringTable.Get(-1932982354), StringTable.Get(-1932982696), defaultEntry);
        table.Add(StringTable.Get(-1932982696), StringTable.Get(-1932982667), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982696), StringTable.Get(-1932982685), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982667), StringTable.Get(-1932982767), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982667), StringTable.Get(-1932982781), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982667), StringTable.Get(-1932982776), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982685), StringTable.Get(-1932982767), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982685), StringTable.Get(-1932982781), FrameDirectives.CreateBlock());
        table.Add(StringTable.Get(-1932982685), StringTable.Get(-1932982776), FrameDirectives.CreateBlock());
        return table;
    }
}
#endif

#if WG_DUPLICATE // PresetShapeType101: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(101)]
internal sealed class PresetShapeType101 : ShapeType
{
    public PresetShapeType101()
    {
        ShapeConcentricFill = false;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.Get(-1933044133);
        ConnectorLocations = StringTable.Get(-1933044011);
        ConnectorAngles = StringTable.Get(-1933008113);
        TextboxRectangle = StringTable.Get(-1933043988);
    }
}
#endif

#if WG_DUPLICATE // PresetShapeType73: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(73)]
internal sealed class PresetShapeType73 : ShapeType
{
    public PresetShapeType73()
    {
        ShapeConcentricFill = true;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.Get(-1932991140);
        ConnectorLocations = StringTable.Get(-1932991017);
        ConnectorAngles = StringTable.Get(-1932991078);
        TextboxRectangle = StringTable.Get(-1932991043);
    }
}
#endif

#if WG_DUPLICATE // PropertyAccessorWrapper: a copy of another part's class; the built copy stands elsewhere
internal sealed class PropertyAccessorWrapper
{
    private readonly object target;
    private readonly Type targetType;
    private readonly PropertyInfo firstProperty;
    private readonly PropertyInfo secondProperty;
    private readonly PropertyInfo thirdProperty;
    private readonly PropertyInfo fourthProperty;
    private readonly PropertyInfo fifthProperty;
    private readonly PropertyInfo sixthProperty;

    /// <summary>
    /// Binds by reflection to an optional rendering type, checked by its simple name and namespace.
    /// Any lookup failure is wrapped in one exception so that callers can catch a single type. A
    /// property that is missing leaves its field null and only fails when it is first accessed.
    /// </summary>
    public PropertyAccessorWrapper(object target)
    {
        try
        {
            this.target = target;
            targetType = this.target.GetType();
            if (targetType.Name != StringTable.Get(-1932975244) || !targetType.FullName.Contains(StringTable.Get(-1932973240)))
            {
                throw new ArgumentException(StringTable.Get(-1932974402));
            }
            firstProperty = targetType.GetProperty(StringTable.Get(-1932975261));
            secondProperty = targetType.GetProperty(StringTable.Get(-1932977786));
            thirdProperty = targetType.GetProperty(StringTable.Get(-1932977781));
            fourthProperty = targetType.GetProperty(StringTable.Get(-1932975256));
            fifthProperty = targetType.GetProperty(StringTable.Get(-1932975354));
            sixthProperty = targetType.GetProperty(StringTable.Get(-1932975045));
        }
        catch (Exception ex)
        {
            throw new Exception(StringTable.Get(-1932975305), ex);
        }
    }

    public void SetFirstValue(double value)
    {
        firstProperty.SetValue(target, value, null);
    }

    public double GetFirstValue()
    {
        return (double)firstProperty.GetValue(target, null);
    }

    public void SetSecondFlag(bool value)
    {
        secondProperty.SetValue(target, value, null);
    }

    public bool GetSecondFlag()
    {
        return (bool)secondProperty.GetValue(target, null);
    }

    public void SetThirdFlag(bool value)
    {
        thirdProperty.SetValue(target, value, null);
    }

    public bool GetThirdFlag()
    {
        return (bool)thirdProperty.GetValue(target, null);
    }

    public void SetFourthValue(double value)
    {
        fourthProperty.SetValue(target, value, null);
    }

    public double GetFourthValue()
    {
        return (double)fourthProperty.GetValue(target, null);
    }

    public void SetFifthValue(int value)
    {
        fifthProperty.SetValue(target, value, null);
    }

    public int GetFifthValue()
    {
        return (int)fifthProperty.GetValue(target, null);
    }

    public void SetSixthValue(double value)
    {
        sixthProperty.SetValue(target, value, null);
    }

    public double GetSixthValue()
    {
        return (double)sixthProperty.GetValue(target, null);
    }
}
#endif

#if WG_DUPLICATE // DelegatingFrame: a copy of another part's class; the built copy stands elsewhere
internal sealed partial class DelegatingFrame : Frame
{
    private ReflowHandler handler;
    private long sequence;
    internal bool isMarked;

    internal DelegatingFrame(ReflowHandler handler)
    {
        this.handler = handler;
    }

    private DelegatingFrame()
    {
    }

    internal long GetSequence()
    {
        return sequence;
    }

    /// <summary>
    /// The label is kept in step with the sequence number so that frames can be told apart in logs
    /// and traces.
    /// </summary>
    internal void SetSequence(long value)
    {
        sequence = value;
        SetLabel(StringTable.Get(-1932929475) + GetSequence());
    }

    /// <summary>
    /// Creates a one-shot frame. After running the handler, it continues layout at the next sibling
    /// and takes itself out of its parent.
    /// </summary>
    internal static DelegatingFrame CreateFrame(ReflowHandler handler)
    {
        DelegatingFrame frame = new DelegatingFrame();
        frame.handler = state =>
        {
            handler(state);
            // The next node is read before the frame is removed, because removal detaches the
            // frame's node from the sibling list.
            LayoutAction result = LayoutAction.CreateContinue(null, frame.GetNode().Next);
            frame.Parent.RemoveChild(frame);
            return result;
        };
        return frame;
    }

    protected override Frame NewSelf()
    {
        // Every copy points back to the first frame in its copy chain, never to an intermediate
        // copy, so copies of copies share one OriginalSelf.
        DelegatingFrame copy = new DelegatingFrame(handler) { OriginalSelf = OriginalSelf != null ? OriginalSelf : this };
        copy.SetTag(GetTag());
        return copy;
    }

    protected override void PostCloneSelf()
    {
        base.PostCloneSelf();
        ResetAfterClone();
    }

    internal override LayoutAction ReflowSelf(ReflowState state)
    {
        return handler(state);
    }

    private protected override LayoutAction ReflowFromNode(ReflowState state, LinkedListNode<Frame> node)
    {
        throw new Exception(StringTable.Get(-1932929945));
    }

    internal delegate LayoutAction ReflowHandler(ReflowState state);
}
#endif

#if WG_DUPLICATE // EmbeddedResources: a copy of another part's class; the built copy stands elsewhere
[DebuggerNonUserCode]
internal sealed class EmbeddedResources
{
    internal static byte[] LoadFirstResource()
    {
        return LoadResource(StringTable.Get(-1932973636));
    }

    internal static byte[] LoadSecondResource()
    {
        return LoadResource(StringTable.Get(-1932973964));
    }

    internal static byte[] LoadThirdResource()
    {
        return LoadResource(StringTable.Get(-1932974068));
    }

    public string[] GetResourceNames()
    {
        return Assembly.GetExecutingAssembly().GetManifestResourceNames();
    }

    private static byte[] LoadResource(string name)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        byte[] data = null;
        using (Stream stream = assembly.GetManifestResourceStream(name))
        {
            if (stream == null)
            {
                throw new Exception(StringTable.Get(-1932973882) + name + StringTable.Get(-1932982559));
            }
            // The whole resource is read in one call. A short read is reported as an error rather
            // than retried.
            data = new byte[stream.Length];
            int read = stream.Read(data, 0, data.Length);
            if (read != data.Length)
            {
                throw new FileLoadException(StringTable.Get(-1932973930) + name + StringTable.Get(-1932973946) + data.Length + StringTable.Get(-1932973900) + read + StringTable.Get(-1932973907));
            }
        }
        return data;
    }
}
#endif

#if WG_DUPLICATE // PresetShapeType78: a copy of another part's class; the built copy stands elsewhere
[OfficeShapeType(78)]
internal sealed class PresetShapeType78 : ShapeType
{
    public PresetShapeType78()
    {
        ShapeConcentricFill = false;
        Joins = ShapeType.JoinStyle.miter;
        Path = StringTable.Get(-1932985712);
        Formulas = new List<string>();
        Formulas.Add(StringTable.Get(-1933016826));
        Formulas.Add(StringTable.Get(-1933016823));
        Formulas.Add(StringTable.Get(-1933016772));
        Formulas.Add(StringTable.Get(-1933016785));
        Formulas.Add(StringTable.Get(-1933004723));
        Formulas.Add(StringTable.Get(-1933004680));
        Formulas.Add(StringTable.Get(-1933009083));
        AdjustmentValues = StringTable.Get(-1933004781);
        ConnectorLocations = StringTable.Get(-1932987056);
        ConnectorAngles = StringTable.Get(-1933012173);
        TextboxRectangle = StringTable.Get(-1932987016);
        Handles = new List<ShapeType.Handle>();
        ShapeType.Handle first = new ShapeType.Handle();
        first.position = StringTable.Get(-1933009264);
        first.xrange = StringTable.Get(-1933004596);
        Handles.Add(first);
        ShapeType.Handle second = new ShapeType.Handle();
        second.position = StringTable.Get(-1933000961);
        second.yrange = StringTable.Get(-1933004559);
        Handles.Add(second);
        ShapeType.Handle third = new ShapeType.Handle();
        third.position = StringTable.Get(-1933016651);
        third.xrange = StringTable.Get(-1933004645);
        third.yrange = StringTable.Get(-1933004566);
        Handles.Add(third);
    }
}
#endif

#if WG_DUPLICATE // EmbeddedImage: a copy of another part's class; the built copy stands elsewhere
internal sealed class EmbeddedImage : ContentSource
{
    private Uri uri;
    private byte[] data;

    public EmbeddedImage()
    {
    }

    public EmbeddedImage(Bitmap bitmap, ImageFormat format)
    {
        LoadImage(bitmap, format);
    }

    public EmbeddedImage(Stream stream, ImageFormat format)
    {
        LoadImage(stream, format);
    }

    public void LoadImage(Bitmap bitmap, ImageFormat format)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            bitmap.Save(stream, format);
            LoadImage(stream, format);
        }
    }

    /// <summary>
    /// Reads the whole stream from position zero into memory, whatever its current position was.
    /// Streams larger than int.MaxValue bytes are rejected because a byte array is indexed by int.
    /// </summary>
    public void LoadImage(Stream stream, ImageFormat format)
    {
        string extension = StringTable.Get(-1933014153) + format.ToString().ToLower();
        stream.Position = 0L;
        if (stream.Length > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException();
        }
        int length = (int)stream.Length;
        data = new byte[length];
        stream.Read(data, 0, length);
        // The uri is built from the MD5 of the bytes, so identical images get the same uri and can
        // be shared. The extension comes from the format name in lower case.
        uri = new Uri(StringTable.Get(-1932925145) + ComputeMd5Hex(data) + extension);
    }

    public override Stream OpenStream(RenderSession session, Options options)
    {
        // Each call wraps the same byte array in a new stream, so callers can read and dispose
        // their streams independently.
        return new MemoryStream(data);
    }

    public override Uri GetSourceUri()
    {
        return uri;
    }

    /// <summary>
    /// Returns one two-character text piece per hash byte, 32 characters for MD5's 16 bytes. Null
    /// input gets a fixed string rather than an exception.
    /// </summary>
    public static string ComputeMd5Hex(byte[] bytes)
    {
        if (bytes == null)
        {
            return StringTable.Get(-1932929243);
        }
        StringBuilder builder = new StringBuilder();
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(bytes);
            for (int i = 0; i < hash.Length; i++)
            {
                builder.Append(hash[i].ToString(StringTable.Get(-1932924966)));
            }
        }
        return builder.ToString();
    }
}
#endif

internal sealed class ReflectedPathWrapper
{
    private readonly object target;
    private readonly Type targetType;
    private readonly PropertyInfo valuesProperty;
    private readonly MethodInfo applyMethod;
    private readonly MethodInfo resetMethod;

    public ReflectedPathWrapper(object target)
    {
        try
        {
            this.target = target;
            targetType = this.target.GetType();
            if (targetType.Name != StringTable.Get(-1932975165) || !targetType.FullName.Contains(StringTable.Get(-1932973240)))
            {
                throw new ArgumentException(StringTable.Get(-1932974402));
            }
            valuesProperty = targetType.GetProperty(StringTable.Get(-1932975118));
            // The four-double overload is picked explicitly so that other overloads with the same
            // name are not matched.
            applyMethod = targetType.GetMethod(StringTable.Get(-1932975133), new Type[] { typeof(double), typeof(double), typeof(double), typeof(double) });
            resetMethod = targetType.GetMethod(StringTable.Get(-1932975211), new Type[0]);
        }
        catch (Exception ex)
        {
            throw new Exception(StringTable.Get(-1932975932), ex);
        }
    }

    public double[] GetValues()
    {
        return (double[])valuesProperty.GetValue(target, null);
    }

    public void SetValues(double[] values)
    {
        valuesProperty.SetValue(target, values, null);
    }

    public void Apply(double first, double second, double third, double fourth)
    {
        applyMethod.Invoke(target, new object[] { first, second, third, fourth });
    }

    public void Reset()
    {
        resetMethod.Invoke(target, null);
    }
}

#if WG_DUPLICATE // RetryCounter: a copy of another part's class; the built copy stands elsewhere
internal sealed class RetryCounter : CounterBase
{
    public int count;

    /// <summary>
    /// Returns true from the fourth call onward, so three attempts are allowed before the limit is
    /// reported.
    /// </summary>
    public bool IncrementAndCheckLimit()
    {
        return ++count > 3;
    }
}
#endif

#if WG_DUPLICATE // PositionedItem: a copy of another part's class; the built copy stands elsewhere
internal partial class PositionedItem
{
    private Rect bounds;
    private LayoutOwner context;
    private ItemKind anchor;

    public PositionedItem(Rect bounds, LayoutOwner context)
    {
        SetBounds(bounds);
        SetContext(context);
    }

    internal Rect GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(Rect value)
    {
        bounds = value;
    }

    internal LayoutOwner GetContext()
    {
        return context;
    }

    internal void SetContext(LayoutOwner value)
    {
        context = value;
    }

    internal ItemKind GetAnchor()
    {
        return anchor;
    }

    internal void SetAnchor(ItemKind value)
    {
        anchor = value;
    }

    public virtual void Arrange(Rect area)
    {
    }

    public virtual void Render(IRenderingContext renderingContext)
    {
    }

    /// <summary>
    /// The base item makes no size change. Derived items return the amount they adjust by.
    /// </summary>
    public virtual double AdjustWidth(double value)
    {
        return 0d;
    }

    public virtual double AdjustHeight(double value)
    {
        return 0d;
    }

    public virtual ItemKind ResolveAnchor()
    {
        return GetAnchor();
    }
}
#endif

#if WG_DUPLICATE // RecordDescriptor: a copy of CandidateReader; the built copy stands elsewhere
internal sealed class RecordDescriptor : TreeNode
{
    private RecordDescriptor()
    {
    }

    /// <summary>
    /// Tries a header first and then an expression, each from the same starting position. On
    /// failure the cursor is put back there, so a null result consumes no input.
    /// </summary>
    public static RecordDescriptor ReadDescriptor(SourceCursor cursor)
    {
        int position = cursor.Position();
        cursor.SetPosition(position);
        RecordDescriptor fromHeader = new RecordDescriptor();
        if (fromHeader.TryAddChild(HeaderReader2.TryCreate(cursor)))
        {
            return fromHeader;
        }
        cursor.SetPosition(position);
        RecordDescriptor fromExpression = new RecordDescriptor();
        if (fromExpression.TrySetText(TreeNode.ReadToken(cursor)))
        {
            return fromExpression;
        }
        cursor.SetPosition(position);
        return null;
    }
}
#endif

#if WG_DUPLICATE // KeepChainFrames: a copy of another part's class; the built copy stands elsewhere
internal static partial class KeepChainFrames
{
    private static IEnumerable<Frame> EnumeratePrevious(LinkedListNode<Frame> node)
    {
        // State -2 marks an enumerable that has not been handed out yet. GetEnumerator reuses this
        // instance only from that state and on the creating thread.
        return new KeepChainEnumerator(-2) { startNode = node };
    }

    /// <summary>
    /// A table row cannot be moved on its own, so the chain is anchored on the table that holds the
    /// row.
    /// </summary>
    private static Frame GetKeepTarget(Frame frame)
    {
        if (frame is TableRowFrame)
        {
            return frame.Parent;
        }
        return frame;
    }

    /// <summary>
    /// Walks backwards from the given frame through preceding siblings to find where a
    /// keep-with-next chain begins. Frames other than paragraphs and tables always start their own
    /// chain.
    /// </summary>
    public static Frame FindKeepChainStart(LinkedListNode<Frame> node)
    {
        if (!(node.Value is ParagraphFrame) && !(node.Value is TableFrame))
        {
            return node.Value;
        }
        Frame start = node.Value;
        foreach (Frame frame in EnumeratePrevious(node.Previous))
        {
            // A kept frame that forces a page break before itself is the hard start of the chain.
            if (HasKeepFlag(start, ParagraphKeepFlags.PageBreakBefore))
            {
                return GetKeepTarget(start);
            }
            // The first preceding frame without keep-with-next ends the walk, and the last frame
            // that did keep with the next one becomes the start. For example, with frames A,
            // B(keep), C(keep) and D, starting at D gives B.
            if (!HasKeepFlag(frame, ParagraphKeepFlags.KeepWithNext))
            {
                return GetKeepTarget(start);
            }
            start = frame;
        }
        // Running off the front of the sibling list means every earlier frame kept with the next
        // one, so the earliest frame reached is the start.
        return GetKeepTarget(start);
    }

    private sealed class PropertyPredicate
    {
        public ParagraphKeepFlags property;

        internal bool Matches(ParagraphFrame paragraph)
        {
            return HasKeepFlag(paragraph, property);
        }
    }

    private sealed partial class KeepChainEnumerator : IEnumerable<Frame>, IEnumerable, IEnumerator<Frame>, IEnumerator, IDisposable
    {
        private int state;
        private Frame current;
        private int initialThreadId;
        private LinkedListNode<Frame> node;
        public LinkedListNode<Frame> startNode;
        private LinkedListNode<Frame> previousNode;
        private IEnumerator<TableRowFrame> rowEnumerator;

        public KeepChainEnumerator(int state)
        {
            this.state = state;
            initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            int currentState = state;
            // States -3 and 2 are the ones in which the nested row enumerator may be live, so only
            // those release it before the state is set to finished.
            if (currentState == -3 || currentState == 2)
            {
                DisposeRows();
            }
            previousNode = null;
            rowEnumerator = null;
            state = -2;
        }

        private void DisposeRows()
        {
            state = -1;
            if (rowEnumerator != null)
            {
                rowEnumerator.Dispose();
            }
        }

        Frame IEnumerator<Frame>.Current
        {
            get
            {
                return current;
            }
        }

        void IEnumerator.Reset()
        {
            // The walk runs in one direction only and cannot be rewound, so Reset is not
            // supported.
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get
            {
                return current;
            }
        }

        IEnumerator<Frame> IEnumerable<Frame>.GetEnumerator()
        {
            KeepChainEnumerator enumerator;
            // A second enumeration, or one from another thread, gets a fresh enumerator so that
            // two walks never share position state.
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new KeepChainEnumerator(0);
            }
            enumerator.node = startNode;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Frame>)this).GetEnumerator();
        }
    }
}
#endif
