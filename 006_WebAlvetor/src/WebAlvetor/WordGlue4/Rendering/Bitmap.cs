using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// Abstraction of a bitmap class. Platform implementations lock onto
    /// a System.Drawing.Image or WPF Bitmap for example. RenderContexts
    /// can override the methods here to provide native rendering methods
    /// or load native images.
    /// </summary>
    public sealed class Bitmap : IDisposable, ICloneable
    {
//-----------------------------------------------------------------------------
// Private members
//-----------------------------------------------------------------------------

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Drawing.Bitmap drawingBitmap;       
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Windows.Media.Imaging.BitmapSource bitmapSource;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool disposed = false;
                
        private Stream stream;
        private Uri uri;

        private bool modified = false;
        
//-----------------------------------------------------------------------------
// Constructors
//-----------------------------------------------------------------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        public Bitmap()
        {}
                
//-----------------------------------------------------------------------------
// Public methods
//-----------------------------------------------------------------------------

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared, so this call only has an effect if a subclass adds one.
            // The class is sealed, so none can.
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposed) return;
            if (disposing)
            {
                // Only the GDI+ bitmap is released. The stream passed to FromStream is not
                // disposed here, and the caller keeps ownership of it.
                if (drawingBitmap != null)
                {
                    drawingBitmap.Dispose();
                    drawingBitmap = null;
                }                
            }
            disposed = true;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Create a copy of this bitmap. The bitmap's bits will be copied.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone shares the same stream and Uri instances, but gets its own copy of the
            // GDI+ bitmap.
            Bitmap result = ( Bitmap ) MemberwiseClone();
            if (result.drawingBitmap != null) result.drawingBitmap = ( System.Drawing.Bitmap ) result.drawingBitmap.Clone();
            result.bitmapSource = null; // No need to copy any more data            
            return result;
        }

        #endregion

        #region From* static constructors

        /// <summary>
        /// Load a bitmap and all related data from a stream.
        /// </summary>
        /// <param name="stream">Raw image data.</param>
        /// <param name="uri">Location of the image data.</param>
        /// <returns>Bitmap which was loaded from the stream.</returns>
        public static Bitmap FromStream(Stream stream, Uri uri)
        {
            Bitmap result = new Bitmap();
            result.StreamInternalSet(stream);
            result.UriInternalSet(uri);
            
            // Set drawing bitmap, with a drawing bitmap codec
            System.Drawing.Image i = System.Drawing.Image.FromStream(stream);
            result.drawingBitmap = i as System.Drawing.Bitmap;
            if (result.drawingBitmap == null)
            {
                result.drawingBitmap = new System.Drawing.Bitmap(i);
                i.Dispose();
            }

            return result;
        }
        
        #endregion

        /// <summary>
        /// The stream allowing original data to be reloaded.
        /// </summary>
        public Stream Stream
        {
            get { return stream; }
        }
        void StreamInternalSet(Stream value)
        {
            stream = value;
        }

        /// <summary>
        /// The Uri's parsed from the manifest and markup that point to this
        /// bitmap.
        /// </summary>
        public Uri Uri
        {
            get { return uri; }
        }
        void UriInternalSet(Uri value)
        {
            uri = value;
        }        

        /// <summary>
        /// True if this image has been modified, which means that
        /// a bitmap has been directly set with one of the Bitmap = properties.
        /// </summary>
        public bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
            }
        }

        /// <summary>
        /// Gets the PixelFormat of this bitmap.
        /// </summary>
        public PixelFormat Format
        {
            get
            {
                if (drawingBitmap == null)
                    return PixelFormat.None;
                return getPixelFormat(drawingBitmap.PixelFormat);
            }
        }

        /// <summary>
        /// Gets the Width of the bitmap, or 0 if no bitmap available.
        /// </summary>
        public int Width
        {
            get
            {
                if (drawingBitmap == null)
                    return 0;   
                return drawingBitmap.Width;
            }
        }

        /// <summary>
        /// Gets the Height of the bitmap, or 0 if no bitmap available.
        /// </summary>
        public int Height
        {
            get
            {
                if (drawingBitmap == null)
                    return 0;
                return drawingBitmap.Height;
            }
        }

        /// <summary>
        /// Gets or sets a System.Drawing.Bitmap representation of this image. This may be expensive to get
        /// if only a WPF value has been supplied.
        /// </summary>
        public System.Drawing.Bitmap DrawingBitmap
        {
            get
            {
                // The WPF source is converted lazily and the result is cached, so later reads
                // return the same instance.
                if (drawingBitmap == null && bitmapSource != null)
                    drawingBitmap = BitmapConverter.ToBitmap(bitmapSource);
                return drawingBitmap;
            }
            set
            {
                if (value == this.drawingBitmap) return;
                this.drawingBitmap = value;
                this.bitmapSource = null;                
                // Setting Modified stops DrawImage from passing the original JPEG bytes through,
                // because they no longer match the pixels.
                Modified = true;
            }
        }

        /// <summary>
        /// Gets or sets a WPF representation of this bitmap, this may be expensive to get
        /// if only a System.Drawing.Bitmap value has been supplied. Decodes bitmap in memory.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource BitmapSource
        {
            get
            {
                if (bitmapSource == null && drawingBitmap != null)
                    bitmapSource = ImageConverter.ToBitmapSource(drawingBitmap);
                return bitmapSource;
            }
            set
            {
                if (value == this.bitmapSource) return;                
                this.bitmapSource = value;
                this.drawingBitmap = null;
                // Currently only returns a GDI+ representation.
                this.drawingBitmap = BitmapConverter.ToBitmap(bitmapSource);
                Modified = true;
            }
        }
        /// <summary>
        /// Locks the in-memory drawing bitmap representation of this 
        /// bitmap into memory in a browsable buffer, if one is available. 
        /// Call UnlockBits to write changes.
        /// </summary>
        /// <returns>Data which is readable or writable, either through pointers,
        /// Marshal class functions, or via byte image copies (speed considerations).</returns>
        public BitmapData LockBits()
        {                                    
            if (drawingBitmap == null)
                return null;            

            // Convert a rendering PixelFormat into a framework PixelFormat
            System.Drawing.Imaging.PixelFormat f =getPixelFormat(Format);

            BitmapData result= null;
            // Locking the bitmap object only guards the LockBits call itself. Callers must pair
            // each LockBits with UnlockBits before the bitmap is locked again.
            lock (drawingBitmap)
            {
                result = new BitmapData(drawingBitmap.LockBits(
                    new System.Drawing.Rectangle(0, 0, Width, Height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite, f),
                    Format);
            }
            return result;
        }
        /// <summary>
        /// Unlocks the bitmap data buffer from memory so that it can be modified again.
        /// </summary>
        /// <param name="data">The previously locked data.</param>
        public void UnlockBits(BitmapData data)
        {
            if (drawingBitmap == null)
                return;
            drawingBitmap.UnlockBits(data.nativeData);
        }

        private PixelFormat getPixelFormat(System.Drawing.Imaging.PixelFormat f)
        {
            switch (f)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                    return PixelFormat.Format1bppIndexed;
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                    return PixelFormat.Format32bppArgb;
                // Every other GDI+ format is reported as 32bpp ARGB, to match the format LockBits
                // requests.
                default:
                    return PixelFormat.Format32bppArgb;
            }
        }

        private System.Drawing.Imaging.PixelFormat getPixelFormat(PixelFormat f)
        {
            switch (f)
            {
                case PixelFormat.Format1bppIndexed:
                    return System.Drawing.Imaging.PixelFormat.Format1bppIndexed;
                case PixelFormat.Format32bppArgb:
                    return System.Drawing.Imaging.PixelFormat.Format32bppArgb;
                default:
                    return System.Drawing.Imaging.PixelFormat.Format32bppArgb;
            }
        }
    }

    /// <summary>
    /// Locked and easily readable/writeable bitmap data. These are indicated by
    /// the underlying bitmaps.
    /// </summary>
    public sealed class BitmapData
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly System.Drawing.Imaging.BitmapData nativeData;

        /// <summary>
        /// The format of the data as returned by Bitmap.LockBits.
        /// </summary>
        public readonly PixelFormat Format;
        /// <summary>
        /// The width of the data, in pixels.
        /// </summary>
        public readonly int Width;
        /// <summary>
        /// The height of the data, in pixels.
        /// </summary>
        public readonly int Height;
        /// <summary>
        /// The size of each pixel in bits.
        /// </summary>
        public readonly int Step;
        /// <summary>
        /// The stride of the data (how many bytes, including padding, every
        /// scanline takes up).
        /// </summary>
        public readonly int Stride;
        /// <summary>
        /// A pointer to the beginning of the bitmap data.
        /// </summary>
        public readonly IntPtr Scan0;

        internal BitmapData(System.Drawing.Imaging.BitmapData bitmapData, PixelFormat format)
        {
            this.nativeData = bitmapData;
            this.Format = format;
            this.Width = bitmapData.Width;
            this.Height = bitmapData.Height;
            // Bits per pixel, for example 32 for ARGB. This is not a byte count.
            this.Step = System.Drawing.Image.GetPixelFormatSize(bitmapData.PixelFormat);
            this.Stride = bitmapData.Stride;
            this.Scan0 = bitmapData.Scan0;
        }

        /// <summary>
        /// Convenience method to read all the bytes in one swoop.
        /// </summary>
        /// <returns>An array of the total Stride * Height length in bytes.</returns>
        public byte[] GetBytes()
        {
            // The stride may be negative for bottom-up bitmaps, in which case this length is
            // invalid.
            byte[] bytes = new byte[Stride * Height];
            System.Runtime.InteropServices.Marshal.Copy(Scan0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Convenience method to write a full set of bytes. 
        /// </summary>
        /// <param name="bytes">An array of the same format as returned by GetBytes.</param>
        public void SetBytes(byte[] bytes)
        {
            // The caller has to supply at most Stride * Height bytes. Nothing checks the length,
            // so a longer array writes past the locked buffer.
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, Scan0, bytes.Length);
        }
    }

    /// <summary>
    /// A brush for painting, with a single color channel.
    /// </summary>
    public class Brush
    {
        Color color;

        private Brush()
        {}
        /// <summary>
        /// Constructs a new brush using a given Color.
        /// </summary>
        /// <param name="color">Color to paint with.</param>
        public Brush(Color color)
        {
            Color = color;
        }

        /// <summary>
        /// Represents the current brush's color.
        /// </summary>
        public virtual Color Color
        {
            get { return color; }
            set { color = value; }
        }
        /// <summary>
        /// Compares this Brush to another object for equality.
        /// </summary>
        /// <param name="obj">Other object to compare to.</param>
        /// <returns>True if the object is a Brush with the same color.</returns>
        public override bool Equals(object obj)
        {
            Brush other = obj as Brush;
            if (other != null)
                return other.Color.Equals(Color);
            return false;
        }
        /// <summary>
        /// Returns the hash code for a given brush.
        /// </summary>
        /// <returns>The default object hash code.</returns>
        public override int GetHashCode()
        {
            // Brushes with equal colours compare equal but can have different hash codes, so Brush
            // is not a dependable dictionary key.
            return base.GetHashCode();
        }
    }
}
