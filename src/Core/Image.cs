/*
 * Turns a Bitmap into packed one-bit rows. Pixels are copied out as 32-bit values, reduced in
 * place to gray values from 0 to 255, dithered by error diffusion to pure 0 or 255, and packed
 * eight to a byte. DitherImage runs the first three steps and ToBlackAndWhite adds the packing, so
 * both share one array of width times height ints in row order.
 */
namespace ALNENORManager
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    internal class Image
    {
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_RIGHT = 2;

        private static void ConvertARGBToGrayscale(int[] argb, int width, int height)
        {
            int count = width * height;

            for (int i = 0; i < count; i++)
            {
                int red = (argb[i] >> 0x10) & 0xff;
                int green = (argb[i] >> 8) & 0xff;
                int blue = argb[i] & 0xff;
                // The weights 19, 38 and 7 add up to 64, so the shift by 6 keeps white at 255:
                // 16320 >> 6 is 255, and black stays 0.
                int gray = (((red * 0x13) + (green * 0x26)) + (blue * 7)) >> 6 & 0xff;

                argb[i] = gray;
            }
        }

        /// <summary>
        /// Works in one forward pass. Each pixel snaps to 0 below 128 and to 255 otherwise, and its
        /// error goes to unvisited neighbours: 7/16 to the right, and 3/16, 5/16 and 1/16 to
        /// lower-left, lower and lower-right, each clamped to 0–255. Example: a pixel of 100
        /// becomes 0, adds 43 to its right neighbour, and adds 18, 31 and 6 below.
        /// </summary>
        private static void DitherImageByFloydSteinberg(int[] grayscale, int width, int height)
        {
            int lastColumn = width - 1;
            int lastRow = height - 1;
            int[] weights = new int[] { 3, 5, 1 };
            int index = 0;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int pixel = grayscale[index];
                    int error;
                    if (pixel < 0x80)
                    {
                        grayscale[index] = 0;
                        error = pixel;
                    }
                    else
                    {
                        grayscale[index] = 0xff;
                        error = pixel - 0xff;
                    }
                    // At the image edges the share of error that would leave the row or the image
                    // is dropped.
                    if (j != lastColumn)
                    {
                        int value = grayscale[index + 1] + ((error * 7) / 0x10);
                        value = (value < 0) ? 0 : ((value > 0xff) ? 0xff : value);
                        grayscale[index + 1] = value;
                    }
                    if (i != lastRow)
                    {
                        int dx = -1;
                        int weightIndex = 0;
                        while (dx <= 1)
                        {
                            if (((j + dx) >= 0) && ((j + dx) < width))
                            {
                                int value = grayscale[(index + width) + dx] + ((error * weights[weightIndex]) / 0x10);
                                value = (value < 0) ? 0 : ((value > 0xff) ? 0xff : value);
                                grayscale[(index + width) + dx] = value;
                            }
                            dx++;
                            weightIndex++;
                        }
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Locks the bits in 32bpp format so each pixel copies as exactly one int, with rows back
        /// to back.
        /// </summary>
        public static int[] DitherImage(Bitmap bitmap)
        {
            var pixelFormat = PixelFormat.Format32bppRgb;

            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bitmapdata = bitmap.LockBits(rect, ImageLockMode.ReadOnly, pixelFormat);
            IntPtr source = bitmapdata.Scan0;

            int[] pixels = new int[bitmap.Width * bitmap.Height];
            Marshal.Copy(source, pixels, 0, pixels.Length);
            // The bits are unlocked before processing because all later work uses the managed
            // copy.
            bitmap.UnlockBits(bitmapdata);
            ConvertARGBToGrayscale(pixels, bitmap.Width, bitmap.Height);
            DitherImageByFloydSteinberg(pixels, bitmap.Width, bitmap.Height);
            return pixels;
        }

        public static byte[] ToBlackAndWhite(Bitmap bitmap, out int lineSize, bool inverse)
        {
            int[] pixels = DitherImage(bitmap);
            // Row length is the width divided by 8 and rounded up, so width 10 gives 2 bytes per
            // row.
            lineSize = bitmap.Width / 8;
            if ((bitmap.Width % 8) > 0)
            {
                lineSize++;
            }
            byte[] buffer = new byte[lineSize * bitmap.Height];
            int y = 0;
            while (y < bitmap.Height)
            {
                int x = 0;
                while (x < bitmap.Width)
                {
                    // Sets a bit for a dark pixel, or for a light one when inverse is true. Bits
                    // fill each byte from the lowest bit up, so x = 9 sets bit 1 of the row's
                    // second byte.
                    if ((pixels[(y * bitmap.Width) + x] < 0x80) != inverse)
                    {
                        int index = (y * lineSize) + (x >> 3);
                        buffer[index] = (byte)(buffer[index] | (1 << (x & 7)));
                    }
                    x++;
                }
                y++;
            }

            return buffer;
        }
    }
}
