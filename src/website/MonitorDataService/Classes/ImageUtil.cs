/*
 * Reads, converts and resizes images through System.Drawing. GetImageBytes picks the first
 * existing file among the requested path, the error image and a site default, and returns it
 * re-encoded as PNG through imageToByteArray.
 */
using System;
using System.Linq;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;

namespace Website.MonitorDataService.Classes
{
    public class ImageUtil
    {
        /// <summary>
        /// Falls back from path to errorImagePath to images/noimagefound.gif under the site root;
        /// that last step needs a current HTTP context and throws if that file is also absent.
        /// </summary>
        static public byte[] GetImageBytes(string path, string errorImagePath)
        {
            byte[] bytes;

            bool imageFileExists = File.Exists(path);
            bool errorFileExists = File.Exists(errorImagePath);

            string imagePath = errorImagePath;

            if (imageFileExists)
                imagePath = path;
            else
                if (errorFileExists)
                    imagePath = errorImagePath;
                else
                    imagePath = HttpContext.Current.Server.MapPath("~/") + "images/noimagefound.gif";

            using (System.Drawing.Image image = System.Drawing.Image.FromFile(imagePath))
            {
                bytes = imageToByteArray(image);
            }

            return bytes;
        }

		static public byte[] imageToByteArray(System.Drawing.Image imageIn)
		{
			MemoryStream ms = new MemoryStream();
			imageIn.Save(ms,System.Drawing.Imaging.ImageFormat.Png);
			return  ms.ToArray();
		}

        /// <summary>
        /// The stream is left open because GDI+ reads from it for the life of the returned image.
        /// </summary>
        static public Image byteArrayToImage(byte[] byteArrayIn)
		{

			MemoryStream ms = new MemoryStream(byteArrayIn);
			Image returnImage = Image.FromStream(ms);
			return returnImage;
            

		}

        public void ResizeImage(String OriginalFile, String NewFile, int NewWidth, int MaxHeight, bool OnlyResizeIfWider)
        {
            System.Drawing.Image FullsizeImage = System.Drawing.Image.FromFile(OriginalFile);

            // Prevent using images internal thumbnail
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            FullsizeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);

            if (OnlyResizeIfWider)
            {
                // An image that is already narrow enough keeps its own width, so it is not
                // enlarged.
                if (FullsizeImage.Width <= NewWidth)
                {
                    NewWidth = FullsizeImage.Width;
                }
            }

            // Height keeps the aspect ratio with integer division; a 1000x800 image with NewWidth
            // 500 and MaxHeight 300 gives 400, which is too tall, so the width becomes
            // 1000*300/800 = 375 and the height 300.
            int NewHeight = FullsizeImage.Height * NewWidth / FullsizeImage.Width;
            if (NewHeight > MaxHeight)
            {
                // Resize with height instead
                NewWidth = FullsizeImage.Width * MaxHeight / FullsizeImage.Height;
                NewHeight = MaxHeight;
            }

            System.Drawing.Image NewImage = FullsizeImage.GetThumbnailImage(NewWidth, NewHeight, null, IntPtr.Zero);

            // Clear handle to original file so that we can overwrite it if necessary
            FullsizeImage.Dispose();

            // Save resized picture
            NewImage.Save(NewFile);
            NewImage.Dispose();
        }

    }
}
