using System;
using System.Drawing;
using System.IO;

namespace XdsObjects.Resources
{
    /// <summary>
    /// The images the toolkit's forms show, embedded in the assembly
    /// </summary>
    internal class Resource1
    {
        /// <summary>Manifest name of the logo (Licensing/Resources/MC200.png)</summary>
        private const string MC200Name = "XdsObjects.Resources.MC200.png";

        private static Bitmap mc200;

        /// <summary>
        /// The logo shown by the licence dialog
        /// </summary>
        internal static Bitmap MC200
        {
            get
            {
                if (mc200 == null)
                    mc200 = LoadBitmap(MC200Name);
                return mc200;
            }
        }

        private static Bitmap LoadBitmap(string name)
        {
            Stream stream = typeof(Resource1).Assembly.GetManifestResourceStream(name);
            if (stream == null)
                throw new InvalidOperationException("Resource " + name + " is not embedded in " + typeof(Resource1).Assembly.GetName().Name);
            using (stream)
            {
                // Bitmap keeps reading its stream: copy the image into a stream it owns
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                return new Bitmap(copy);
            }
        }
    }
}
