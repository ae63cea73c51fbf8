/*
 * Converts a compound-file Word document into a WordprocessingML output file, bounded by a
 * deadline. ConvertFile opens the storage reader, builds the parsed document and the output, and
 * hands both to a ConversionWorker that runs the conversion on its own thread. The worker stores
 * any exception in its ConversionError field instead of letting it escape. The calling thread
 * waits until the deadline, then rethrows that error or a timeout as wrapped exceptions. Warnings
 * that DebugX records against the worker thread are copied into the warnings field after every
 * call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using BelnoNo.b2xtranslator.Tools;
using BelnoNo.b2xtranslator.StructuredStorage.Reader;
using BelnoNo.b2xtranslator.DocFileFormat;
using BelnoNo.b2xtranslator.OpenXmlLib.WordprocessingML;
using BelnoNo.b2xtranslator.WordprocessingMLMapping;
using BelnoNo.b2xtranslator.StructuredStorage.Common;

internal sealed class DocumentConverter {
	private String warnings;
	private DateTime deadline = DateTime.MaxValue;

	private DocumentConverter() {}

	public static DocumentConverter Open() {
		return DocumentConverter.Open( DateTime.MaxValue );
	}
	public static DocumentConverter Open( DateTime deadline ) {
		// Open returns null unless the platform value casts to 0, so callers must check for null.
		if( ( Int32 )PlatformInfo.GetPlatform() != 0 ) return null;
		// Registering the code page provider lets Encoding.GetEncoding resolve legacy code pages
		// such as 1252.
		System.Text.Encoding.RegisterProvider( CodePageProvider.Instance );
		System.Text.Encoding.GetEncoding( 1252 );
		DocumentConverter converter = new DocumentConverter();
		converter.SetDeadline( deadline );
		return converter;
	}

	public DateTime GetDeadline() {
		return this.deadline;
	}
	public void SetDeadline( DateTime value ) {
		this.deadline = value;
	}

	public String GetWarnings() {
		return this.warnings;
	}
	public void SetWarnings( String value ) {
		this.warnings = value;
	}

	public void ConvertFile( String inputPath, String outputPath ) {
		Thread thread = null;
		try {
			this.SetWarnings( null );
			using( StructuredStorageReader reader = new StructuredStorageReader( inputPath ) ) {
				ConversionWorker worker = new ConversionWorker();
				HashSet<String> streamNames = new HashSet<String>( reader.FullNameOfAllStreamEntries );
				// A file that has the first named stream but not the second is refused before any
				// parsing.
				if( streamNames.Contains( ResourceStrings.GetString( -1833416582 ) ) && !streamNames.Contains( ResourceStrings.GetString( -1833416688 ) ) ) throw new NotImplementedException( ResourceStrings.GetString( -1833416700 ) );
				worker.Document = new WordDocument( reader );
				worker.OutputDocument = WordprocessingDocument.Create( outputPath, Converter.DetectOutputType( worker.Document ) );
				worker.ConversionError = null;
				thread = new Thread( new ThreadStart( worker.Run ) );
				// Warnings are cleared before Start so the thread's list holds only this
				// conversion's warnings.
				DebugX.ClearWarnings( thread );
				thread.Start();
				Double remaining = this.GetDeadline().Subtract( DateTime.Now ).TotalMilliseconds;
				// A deadline of DateTime.MaxValue gives a wait far beyond Int32, so it is clamped
				// to 2147483647 ms. A deadline already past gives a negative value, which is
				// raised to 0, so Join only checks whether the thread has finished.
				Int32 timeout = Math.Max( 0, ( Int32 )Math.Min( remaining, 2147483647.0 ) );
				if( !thread.Join( timeout ) ) {
					// The piece table and data stream are dropped while the worker may still be
					// reading them. The worker then gets 15 more seconds before Abort, and
					// TimeoutException is thrown either way.
					worker.Document.PieceTable = null;
					worker.Document.DataStream = null;
					if( !thread.Join( new TimeSpan( 0, 0, 15 ) ) ) thread.Abort();
					throw new TimeoutException();
				}
				// The worker's exception is rethrown on the calling thread, where the general
				// catch below wraps it.
				if( worker.ConversionError != null ) throw worker.ConversionError;
			}
		}
		catch(TimeoutException) {
			// Rethrown unchanged so the general Exception handler does not wrap it.
			throw;
		}
		catch(MagicNumberException ex) {
			throw new FileFormatException( StreamHelper.DetectFileKind( StreamHelper.PeekFileHeaderFromPath( inputPath ) ), ex );
		}
		catch(Exception ex) {
			// An input with no header bytes gets a format error of its own. Every other failure is
			// wrapped in a plain Exception.
			if( StreamHelper.PeekFileHeaderFromPath( inputPath ).Length == 0 ) throw new FileFormatException( ResourceStrings.GetString( -1833415993 ), ex );
			throw new Exception( ResourceStrings.GetString( -1833416488 ), ex );
		}
		finally {
			// Runs on success, timeout and failure, so the warnings always reflect the last call.
			this.SetWarnings( DebugX.GetWarnings( thread ) );
			DebugX.ClearWarnings( thread );
		}
	}

	/// <summary>
	/// Catches everything so no exception escapes the worker thread. The error is written through
	/// ref into the worker's ConversionError field.
	/// </summary>
	private static void ConvertDocument( WordDocument document, WordprocessingDocument outputDocument, ref Exception error ) {
		try {
			Converter.Convert( document, outputDocument );
		}
		catch(Exception ex) {
			error = ex;
		}
	}

	private sealed class ConversionWorker {
		public WordDocument Document;
		public WordprocessingDocument OutputDocument;
		public Exception ConversionError;

		internal void Run() {
			DocumentConverter.ConvertDocument( this.Document, this.OutputDocument, ref this.ConversionError );
		}
	}
}
