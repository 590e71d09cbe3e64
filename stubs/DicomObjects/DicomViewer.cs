// Stand-in for DicomObjects.DicomViewer, DicomImage and DicomImageCollection of DicomObjects (the product
// maker's own DICOM toolkit, not served and not to be fetched). The viewer stores its images and grid settings
// and paints only an empty frame per grid cell: no pixel rendering. A DicomImage is a data set; one made from a
// bitmap is a Secondary Capture data set holding the bitmap's RGB pixels.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DicomObjects
{
    public class DicomViewer : Control
    {
        private int currentIndex;
        private short multiRows = 1, multiColumns = 1;

        public DicomViewer()
        {
            Images = new DicomImageCollection(Invalidate);
            BackColor = Color.Black;
            ResizeRedraw = true;
        }

        public DicomImageCollection Images { get; }

        /// <summary>Index of the image shown in the first grid cell.</summary>
        public int CurrentIndex
        {
            get { return currentIndex; }
            set { currentIndex = value; Invalidate(); }
        }

        public short MultiRows
        {
            get { return multiRows; }
            set { multiRows = Math.Max((short)1, value); Invalidate(); }
        }

        public short MultiColumns
        {
            get { return multiColumns; }
            set { multiColumns = Math.Max((short)1, value); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int w = ClientSize.Width / multiColumns, h = ClientSize.Height / multiRows;
            for (int i = 0; i < multiRows * multiColumns && currentIndex + i < Images.Count; i++)
                e.Graphics.DrawRectangle(Pens.Gray, (i % multiColumns) * w, (i / multiColumns) * h, w - 1, h - 1);
        }
    }

    public class DicomImageCollection : Collection<DicomImage>
    {
        private readonly Action changed;

        internal DicomImageCollection(Action changed)
        {
            this.changed = changed;
        }

        /// <summary>Reads a DICOM Part 10 file from the stream and adds it as an image.</summary>
        public DicomImage Read(Stream stream)
        {
            DicomImage image = new DicomImage(new DicomDataSet(stream));
            Add(image);
            return image;
        }

        protected override void InsertItem(int index, DicomImage item) { base.InsertItem(index, item); changed(); }
        protected override void SetItem(int index, DicomImage item) { base.SetItem(index, item); changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed(); }
        protected override void ClearItems() { base.ClearItems(); changed(); }
    }

    public class DicomImage
    {
        public DicomImage(DicomDataSet dataSet)
        {
            DataSet = dataSet ?? throw new ArgumentNullException(nameof(dataSet));
        }

        /// <summary>A Secondary Capture image (RGB, 8 bits per sample, new UIDs) holding the bitmap's pixels.</summary>
        public DicomImage(Bitmap bitmap)
        {
            int width = bitmap.Width, height = bitmap.Height;
            byte[] rgb = new byte[width * height * 3];
            using (Bitmap copy = bitmap.Clone(new Rectangle(0, 0, width, height), PixelFormat.Format24bppRgb))
            {
                BitmapData bits = copy.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                try
                {
                    for (int y = 0; y < height; y++)
                        Marshal.Copy(bits.Scan0 + y * bits.Stride, rgb, y * width * 3, width * 3);
                }
                finally { copy.UnlockBits(bits); }
            }
            for (int i = 0; i < rgb.Length; i += 3) // GDI+ holds BGR
            {
                byte b = rgb[i]; rgb[i] = rgb[i + 2]; rgb[i + 2] = b;
            }
            DataSet = new DicomDataSet();
            DataSet.SOPClass = DicomDataSet.SecondaryCaptureImageStorage;
            DataSet.InstanceUID = DicomDataSet.NewUid();
            DataSet.StudyUID = DicomDataSet.NewUid();
            DataSet.SeriesUID = DicomDataSet.NewUid();
            DataSet.Add(0x0028, 0x0002, 3);            // Samples per Pixel
            DataSet.Add(0x0028, 0x0004, "RGB");        // Photometric Interpretation
            DataSet.Add(0x0028, 0x0006, 0);            // Planar Configuration
            DataSet.Add(0x0028, 0x0010, height);       // Rows
            DataSet.Add(0x0028, 0x0011, width);        // Columns
            DataSet.Add(0x0028, 0x0100, 8);            // Bits Allocated
            DataSet.Add(0x0028, 0x0101, 8);            // Bits Stored
            DataSet.Add(0x0028, 0x0102, 7);            // High Bit
            DataSet.Add(0x0028, 0x0103, 0);            // Pixel Representation
            DataSet.Add(0x7FE0, 0x0010, rgb);          // Pixel Data
        }

        public DicomDataSet DataSet { get; }
    }
}
