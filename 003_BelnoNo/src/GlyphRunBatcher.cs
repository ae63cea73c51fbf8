using System;
using System.Linq;

/// <summary>
/// Works out how many batches the glyph counts need, reserves them from the allocator, then writes
/// the encoded counts.
/// </summary>
internal sealed class GlyphRunBatcher : BatchCommand {
    private uint batchCount;
    private uint batchLimit = uint.MaxValue;

    internal GlyphRunBatcher(EntryOptions a) : base(a) { }

    internal uint GetBatchLimit() { return batchLimit; }

    internal uint GetBatchCount() { return batchCount; }

    internal override void Run() {
        // Each count takes four units, rounded up per page width: 10 counts on a width of 16 gives
        // ceil(40/16) = 3 batches.
        batchCount = (uint)Math.Ceiling((Counts.Count * 4d) / Settings.GetPage().GetWidth());
        // The allocator may grant a different number than requested; that result is kept as the
        // limit.
        batchLimit = Settings.GetAllocator().Allocate(batchCount);
        Settings.GetWriter().Write(Settings.GetEncoder().Encode(Counts).ToArray(), Settings.GetPage().GetWidth(), uint.MaxValue);
    }
}
