/*
 * Draws text centred in black 20-point Arial on a white bitmap of the given size, with
 * anti-aliased shapes and text. The graphics, format and font objects are disposed before
 * returning.
 */
namespace Website.MonitorDataService.Classes
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    public class StringImage
    {
        public static Bitmap CreateBitmapImage(string imageText, int width, int height)
        {
            Bitmap small = new Bitmap(1, 1);
            // The target bitmap is made by scaling a 1×1 bitmap up to width × height; the caller
            // owns the returned bitmap and must dispose it.
            Bitmap oBitmap = new Bitmap(small, new Size(width, height));
            small.Dispose();

            Graphics graphics = Graphics.FromImage(oBitmap);

            graphics.Clear(Color.White);

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            Font font = new Font("Arial", 20);
            // The layout rectangle covers the whole image, so long text wraps within it and
            // anything beyond the edges is clipped.
            graphics.DrawString(imageText, font, Brushes.Black, new RectangleF(0f, 0f, width, height), format);
            graphics.Flush();
            graphics.Dispose();
            format.Dispose();
            font.Dispose();

            return oBitmap;
        }
    }
}
