/*
 * Builds a GDI+ Region from a bitmap's opaque area. When the top-left pixel is exactly RGB (255,
 * 0, 255), that color is treated as transparent and the region is built from runs of other pixels.
 * Any other corner color yields the full bounding rectangle.
 */
using System;
using System.Drawing;

namespace Telerik.WebControls.Design.Treeview
{
	internal class BitmapToRegion
	{
		private BitmapToRegion()
		{
		}

		public static Region Convert(Bitmap bitmap)
		{
			if (bitmap == null)
			{
				throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");
			}

			Color transparencyKey = bitmap.GetPixel(0, 0);

			GraphicsUnit pixelUnit = GraphicsUnit.Pixel;
			RectangleF rectangle = bitmap.GetBounds(ref pixelUnit);

			int height = (int)rectangle.Height;
			int width = (int)rectangle.Width;

			System.Drawing.Drawing2D.GraphicsPath resultPath = new System.Drawing.Drawing2D.GraphicsPath();

			if (transparencyKey != Color.FromArgb(255, 0, 255))
			{
				resultPath.AddRectangle(new Rectangle(0, 0, width, height));
				Region rectangleRegion = new Region(resultPath);
				resultPath.Dispose();
				return rectangleRegion;
			}

			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					// A run of non-key pixels becomes one rectangle one pixel tall. For example,
					// in a row K X X K the run gives x=1, width 2.
					if (bitmap.GetPixel(i, j) != transparencyKey)
					{
						int start = i;
						while ((i < width) && (bitmap.GetPixel(i, j) != transparencyKey)) i++;
						resultPath.AddRectangle(new Rectangle(start, j, (i - start), 1));

					}
				}

			}

			Region region = new Region(resultPath);
			resultPath.Dispose();
			return region;
		}
	}
}
