namespace Website.MonitorDataService.Classes
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    public class StringImage
    {
        /// <summary>
        /// Draws text centred on a white bitmap of the given size, in 20 pt Arial.
        /// </summary>
        public static Bitmap CreateBitmapImage(string imageText, int width, int height)
        {
            // A 1x1 bitmap is resized to width by height; both must be positive or the Bitmap
            // constructor throws.
            Bitmap oBitmap = new Bitmap(1, 1);
            oBitmap = new Bitmap(oBitmap, new Size(width, height));

            Graphics graphics = Graphics.FromImage(oBitmap);

            graphics.Clear(Color.White);

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            graphics.DrawString(imageText, new Font("Arial", 20), Brushes.Black, new RectangleF(0f, 0f, width, height), format);
            graphics.Flush();

            return oBitmap;
        }
    }
}
