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
            int num = width * height;

            for (int i = 0; i < num; i++)
            {
                int num3 = (argb[i] >> 0x10) & 0xff;
                int num4 = (argb[i] >> 8) & 0xff;
                int num5 = argb[i] & 0xff;
                int num6 = (((num3 * 0x13) + (num4 * 0x26)) + (num5 * 7)) >> 6 & 0xff;

                argb[i] = num6;
            }
        }

        private static void DitherImageByFloydSteinberg(int[] grayscale, int width, int height)
        {
            int num = width - 1;
            int num2 = height - 1;
            int[] numArray = new int[] { 3, 5, 1 };
            int index = 0;

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int num5 = grayscale[index];
                    int num6;
                    if (num5 < 0x80)
                    {
                        grayscale[index] = 0;
                        num6 = num5;
                    }
                    else
                    {
                        grayscale[index] = 0xff;
                        num6 = num5 - 0xff;
                    }
                    if (j != num)
                    {
                        int num7 = grayscale[index + 1] + ((num6 * 7) / 0x10);
                        num7 = (num7 < 0) ? 0 : ((num7 > 0xff) ? 0xff : num7);
                        grayscale[index + 1] = num7;
                    }
                    if (i != num2)
                    {
                        int num8 = -1;
                        int num9 = 0;
                        while (num8 <= 1)
                        {
                            if (((j + num8) >= 0) && ((j + num8) < width))
                            {
                                int num10 = grayscale[(index + width) + num8] + ((num6 * numArray[num9]) / 0x10);
                                num10 = (num10 < 0) ? 0 : ((num10 > 0xff) ? 0xff : num10);
                                grayscale[(index + width) + num8] = num10;
                            }
                            num8++;
                            num9++;
                        }
                    }
                    index++;
                }
            }
        }

        public static int[] DitherImage(Bitmap bitmap)
        {
            var pixelFormat = PixelFormat.Format32bppRgb;

            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bitmapdata = bitmap.LockBits(rect, ImageLockMode.ReadOnly, pixelFormat);
            IntPtr source = bitmapdata.Scan0;

            int[] destination = new int[bitmap.Width * bitmap.Height];
            Marshal.Copy(source, destination, 0, destination.Length);
            bitmap.UnlockBits(bitmapdata);
            ConvertARGBToGrayscale(destination, bitmap.Width, bitmap.Height);
            DitherImageByFloydSteinberg(destination, bitmap.Width, bitmap.Height);
            return destination;
        }

        public static byte[] ToBlackAndWhite(Bitmap bitmap, out int lineSize, bool inverse)
        {
            int[] numArray = DitherImage(bitmap);
            lineSize = bitmap.Width / 8;
            if ((bitmap.Width % 8) > 0)
            {
                lineSize++;
            }
            byte[] buffer = new byte[lineSize * bitmap.Height];
            int num = 0;
            while (num < bitmap.Height)
            {
                int num2 = 0;
                while (num2 < bitmap.Width)
                {
                    if ((numArray[(num * bitmap.Width) + num2] < 0x80) != inverse)
                    {
                        int num3 = (num * lineSize) + (num2 >> 3);
                        buffer[num3] = (byte)(buffer[num3] | ((byte)(((int) 1) << (num2 & 7))));
                    }
                    num2++;
                }
                num++;
            }

            return buffer;
        }
    }
}
