/*
 * Reads and writes pixels straight from a locked bitmap's memory through unsafe pointers. A caller
 * locks the image with LockImage, gets the bytes per pixel from GetPixelSize, reads or writes with
 * GetPixel and SetPixel, and must then call UnlockImage. The GetHeight overloads map a pixel's red
 * byte to a height between 0 and 1.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace cylerel.Components.ImageAccessor
{
	public class ImageAccessor
	{
		/// <summary>
		/// Only the 24-bit format and the three listed 32-bit formats are recognised; any other
		/// format gives 0.
		/// </summary>
		public static int GetPixelSize(BitmapData Data)
		{
			if (Data == null)
			{
				throw new ArgumentNullException("Data");
			}
			if (Data.PixelFormat == PixelFormat.Format24bppRgb)
			{
				return 3;
			}
			else if (Data.PixelFormat == PixelFormat.Format32bppArgb || Data.PixelFormat == PixelFormat.Format32bppPArgb || Data.PixelFormat == PixelFormat.Format32bppRgb)
			{
				return 4;
			}
			return 0;
		}

		public unsafe static Color GetPixel(BitmapData Data, int x, int y, int PixelSizeInBytes)
		{
			if (Data == null)
			{
				throw new ArgumentNullException("Data");
			}
			
			byte* pPixel = (byte*)(void*)Data.Scan0;
			// Rows are Stride bytes apart. Example: Stride 300, x 10, y 2 and 3 bytes per pixel
			// give byte 630. Nothing is bounds-checked, so x and y must lie inside the locked
			// area.
			pPixel += y * Data.Stride + x * PixelSizeInBytes;

			if (PixelSizeInBytes == 3)
			{
				// Pixel bytes are stored blue, green, red, then alpha, hence the reversed reads.
				return Color.FromArgb(*(pPixel + 2), *(pPixel + 1), *pPixel);
			}

			// 32bppX
			return Color.FromArgb(*(pPixel + 3), *(pPixel + 2), *(pPixel + 1), *pPixel);
		}

		public unsafe static void SetPixel(BitmapData Data, int x, int y, Color PixelColor, int PixelSizeInBytes)
		{
			if (Data == null)
			{
				throw new ArgumentNullException("Data");
			}

			byte* pPixel = (byte*)(void*)Data.Scan0;
			pPixel += y * Data.Stride + x * PixelSizeInBytes;
			if (PixelSizeInBytes == 3)
			{
				*(pPixel + 2) = PixelColor.R;
				*(pPixel + 1) = PixelColor.G;
				*(pPixel + 0) = PixelColor.B;
			}
			else
			{
				*(pPixel + 3) = PixelColor.A;
				*(pPixel + 2) = PixelColor.R;
				*(pPixel + 1) = PixelColor.G;
				*(pPixel + 0) = PixelColor.B;
			}
		}

		public static BitmapData LockImage(Bitmap Image)
		{
			if (Image == null)
			{
				throw new ArgumentNullException("Image");
			}
			return Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadWrite, Image.PixelFormat);
		}

		public static void UnlockImage(Bitmap Image, BitmapData ImageData)
		{
			if (Image == null)
			{
				throw new ArgumentNullException("Image");
			}
			if (ImageData == null)
			{
				throw new ArgumentNullException("ImageData");
			}
			Image.UnlockBits(ImageData);
		}

		/// <summary>
		/// A red byte of 255 gives 1.0, and 128 gives about 0.502.
		/// </summary>
		public static float GetHeight(Color Color)
		{
			return (float)Color.R / 255.0f;
		}

		public static float GetHeight(int x, int y, BitmapData BlackAndWhiteData, int BlackAndWhitePixelSize)
		{
			if (BlackAndWhiteData == null)
			{
				throw new ArgumentNullException("BlackAndWhiteData");
			}

			Color pixel = GetPixel(BlackAndWhiteData, x, y, BlackAndWhitePixelSize);

			float height = (float)pixel.R / 255.0f;
			return height;
		}
	}
}
