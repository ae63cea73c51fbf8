/// <summary>
/// Converts a binary Word file into a WordprocessingML package on a worker thread that is bounded
/// by a deadline. Create checks the platform, registers an encoding provider and stores the
/// deadline. ConvertFile builds the source model and the output package, then hands both to a
/// ConversionState whose Run calls RunConversion on the worker. The worker reports failure only
/// through ConversionError, which ConvertFile rethrows after the join. The warning text is cleared
/// when a conversion starts and set from the worker's warnings when it ends.
/// </summary>
internal sealed class WordDocumentLoader {
    private string warningText;
    private System.DateTime deadline = System.DateTime.MaxValue;
    private WordDocumentLoader() {
    }
    public static WordDocumentLoader Create() {
        return Create(System.DateTime.MaxValue);
    }
    public static WordDocumentLoader Create(System.DateTime deadline) {
        // Any platform value other than 0 yields null, so callers must check the result.
        if ((RuntimeHelpers.GetPlatform()) != 0) {
            return null;
        }
        System.Text.Encoding.RegisterProvider(ExtraEncodingProvider.Instance);
        System.Text.Encoding.GetEncoding(1252);
        WordDocumentLoader loader = new WordDocumentLoader();
        loader.SetDeadline(deadline);
        return loader;
    }
    public System.DateTime GetDeadline() {
        return this.deadline;
    }
    public void SetDeadline(System.DateTime value) {
        this.deadline = value;
    }
    public string GetWarningText() {
        return this.warningText;
    }
    public void SetWarningText(string value) {
        this.warningText = value;
    }
    public void ConvertFile(string inputPath, string outputPath) {
        System.Threading.Thread worker = null;
        try {
            this.SetWarningText(null);
            using (BelnoNo.b2xtranslator.StructuredStorage.Reader.StructuredStorageReader reader = new BelnoNo.b2xtranslator.StructuredStorage.Reader.StructuredStorageReader(inputPath)) {
                WordDocumentLoader.ConversionState state = new WordDocumentLoader.ConversionState();
                var streamNames = new System.Collections.Generic.HashSet<string>(reader.FullNameOfAllStreamEntries);
                // A file with the first stream but not the second is rejected before any model is
                // built.
                if (streamNames.Contains(StringTable.Get(301729183)) && !streamNames.Contains(StringTable.Get(301729157))) {
                    throw new System.NotImplementedException(StringTable.Get(301729137));
                }
                state.WordDoc = new BelnoNo.b2xtranslator.DocFileFormat.WordDocument(reader);
                state.OutputDoc = BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML.WordprocessingDocument.Create(outputPath, BelnoNo.b2xtranslator.WordprocessingMLMapping.Converter.DetectOutputType(state.WordDoc));
                state.ConversionError = null;
                worker = new System.Threading.Thread(state.Run);
                BelnoNo.b2xtranslator.Tools.DebugX.ClearWarnings(worker);
                worker.Start();
                // Example: a deadline 2.5 s away gives 2500 ms. The default MaxValue clamps to
                // int.MaxValue. A past deadline gives 0, so Join returns at once unless the worker
                // has already finished.
                var remaining = (this.GetDeadline().Subtract(System.DateTime.Now)).TotalMilliseconds;
                int timeout = System.Math.Max(0, (int)System.Math.Min(remaining, int.MaxValue));
                if (!worker.Join(timeout)) {
                    // On timeout, two fields of the document the worker is converting are nulled,
                    // and the worker gets 15 more seconds. Abort throws on runtimes that lack it,
                    // and that exception is ignored. A TimeoutException follows either way.
                    state.WordDoc.PieceTable = null;
                    state.WordDoc.DataStream = null;
                    if (!worker.Join(new System.TimeSpan(0, 0, 15))) {
                        try {
                            worker.Abort();
                        } catch (System.PlatformNotSupportedException) {
                        }
                    }
                    throw new System.TimeoutException();
                }

                if (state.ConversionError != null) {
                    // Thrown inside the try, so the general catch below wraps it.
                    throw state.ConversionError;
                }
            }
        } catch (System.TimeoutException) {
            // Lets timeouts through unwrapped, ahead of the general catch.
            throw;
        } catch (BelnoNo.b2xtranslator.StructuredStorage.Common.MagicNumberException magicError) {
            throw new System.IO.FileFormatException(StreamUtil.DetectFormat(StreamUtil.ReadHeader(inputPath)), magicError);
        } catch (System.Exception error) {
            // An empty header read gives a FileFormatException. Every other failure is wrapped
            // with the original as its inner exception.
            if (StreamUtil.ReadHeader(inputPath).Length == 0) {
                throw new System.IO.FileFormatException(StringTable.Get(301729618), error);
            }
            throw new System.Exception(StringTable.Get(301729085), error);
        } finally {
            this.SetWarningText(BelnoNo.b2xtranslator.Tools.DebugX.GetWarnings(worker));
            BelnoNo.b2xtranslator.Tools.DebugX.ClearWarnings(worker);
        }
    }
    /// <summary>
    /// Catches everything so that nothing escapes the worker thread. ConvertFile reads the error
    /// through the ref field after Join.
    /// </summary>
    private static void RunConversion(BelnoNo.b2xtranslator.DocFileFormat.WordDocument wordDoc, BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML.WordprocessingDocument outputDoc, ref System.Exception conversionError) {
        try {
            BelnoNo.b2xtranslator.WordprocessingMLMapping.Converter.Convert(wordDoc, outputDoc);
        } catch (System.Exception error) {
            conversionError = error;
        }
    }

    private sealed class ConversionState {
        public BelnoNo.b2xtranslator.DocFileFormat.WordDocument WordDoc;
        public BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML.WordprocessingDocument OutputDoc;
        public System.Exception ConversionError;
        public ConversionState() {
        }
        internal void Run() {
            WordDocumentLoader.RunConversion(this.WordDoc, this.OutputDoc, ref this.ConversionError);
        }
    }
}
