/*
 * Provides inclusive integer rectangles and sizes for pixel layout. A Rect spans Left..Right and
 * Bottom..Top, so each extent is the difference of its bounds plus one. Size converts row-major
 * linear indices to and from row and column subscripts, and grows or shrinks itself to meet area
 * bounds. It also fits itself inside a limit while keeping its aspect ratio, and places the fitted
 * size in a container Rect according to an Align.
 */
using Talmevel.Common;
using System;
using System.Linq;
using System.Xml.Serialization;
using Talmevel.Media.Layout;

namespace Talmevel.Numerics.Int2 {
  public class Rect {

    public int Bottom;

    public int Height {
      get {
        int height = this.Top - this.Bottom + 1;
        return height;
      }
    }

    public int Left;

    public int Right;

    public int Top;

    public int Width {
      get {
        int width = this.Right - this.Left + 1;
        return width;
      }
    }

    public Rect() {
    }

    public Rect(int left, int right, int top, int bottom) {
      this.Left = left;
      this.Right = right;
      this.Top = top;
      this.Bottom = bottom;
    }

    public Size Size() {
      int height = this.Top - this.Bottom + 1;
      int width = this.Right - this.Left + 1;
      Size size = new Size(width, height);
      return size;
    }

    // Return one of A x B sub rectangles.
    // Row major indexing.
    public Rect SubRect(int numRows, int numCols, int iRow, int iCol) {
      // Each cell is a fractional unit of this rect with its edges rounded half up, and
      // neighbouring cells share the same rounded edge, so they tile without gaps. Splitting 10
      // rows into 3 gives rows 0..2, 3..6 and 7..9. The result counts from 0 and does not add Left
      // or Bottom.
      double unitHeight = (double)this.Height / (double)numRows;
      double unitWidth = (double)this.Width / (double)numCols;
      int left = (int)(0.5 + iCol * unitWidth);
      int right = (int)(0.5 + (iCol + 1) * unitWidth) - 1;
      int bottom = (int)(0.5 + iRow * unitHeight);
      int top = (int)(0.5 + (iRow + 1) * unitHeight) - 1;
      Rect rect = new Rect(left, right, top, bottom);
      return rect;
    }

  }

  public class Size {

    public static bool CheckEqual(Size a, Size b) {
      if (a == null && b == null) {
        return true;
      }
      if (a == null || b == null) {
        return false;
      }
      return a.Height == b.Height && a.Width == b.Width;
    }

    public static Size FromAspectRatio(double ratio, int maxWidth, int maxHeight) {
      Size outSize;
      // The ratio is width over height, and a box wider than the ratio is limited by its height.
      // For 1920x1080 and a ratio of 4/3, the width becomes 1440 and the height stays 1080.
      if ((double)maxWidth / (double)maxHeight > ratio) {
        // Use full height, rescale width.
        outSize = new Size((int)(0.5 + maxHeight * ratio), maxHeight);
      }
      else {
        // Use full width, rescale height.
        outSize = new Size(maxWidth, (int)(0.5 + maxWidth / ratio));
      }
      return outSize;
    }

    public int Height;

    public int Width;

    public Size() {
    }

    public Size(int width, int height) {
      this.Width = width;
      this.Height = height;
    }

    public long Area() {
      long area = (long)this.Width * (long)this.Height;
      return area;
    }

    public Size Clone() {
      Size size = new Size(this.Width, this.Height);
      return size;
    }

    public Size EnforceMaximumArea(long max) {
      Size newSize;
      long currentArea = this.Area();
      if (currentArea <= max) {
        // We're already fine.
        newSize = this.Clone();
      } else {
        // Scale things down so we're bounded by `max`.
        double scaleFactor = Math.Sqrt((double)max / (double)currentArea);
        // Scaling both sides by the square root of max over area scales the area by max over area.
        // For example, 400x300 with max 30000 gives a factor of 0.5 and a size of 200x150.
        double scaledWidth = this.Width * scaleFactor;
        double scaledHeight = this.Height * scaleFactor;

        // The rounding might push us out of bounds. Check.
        newSize = new Size((int)(0.5 + scaledWidth), (int)(0.5 + scaledHeight));

        // If rounding half up pushed the area over max, both sides are truncated instead, which
        // can only make them smaller.
        if (newSize.Area() > max) {
          // Must round down.
          newSize.Width = (int)(scaledWidth);
          newSize.Height = (int)(scaledHeight);
        }
      }
      return newSize;
    }

    public Size EnforceMinimumArea(long min) {
      Size newSize;
      long currentArea = this.Area();
      if (currentArea >= min) {
        // We're already fine.
        newSize = this.Clone();
      }
      else {
        // Scale things up so we're bounded by `min`.
        double scaleFactor = currentArea > 0 ? Math.Sqrt((double)min / (double)currentArea) : 0.0;
        double scaledWidth = this.Width * scaleFactor;
        double scaledHeight = this.Height * scaleFactor;

        // The rounding might push us out of bounds. Check.
        newSize = new Size((int)(0.5 + scaledWidth), (int)(0.5 + scaledHeight));
        // If rounding left the area under min, both sides move to the next integer above their
        // scaled value. A zero-area size gets a factor of 0, becomes 0x0, and ends here as 1x1.
        if (newSize.Area() < min) {
          // Must round up.
          newSize.Width = (int)(1 + scaledWidth);
          newSize.Height = (int)(1 + scaledHeight);
        }
      }
      return newSize;
    }

    // Return the row and column subscripts from a row-major linear index.
    public static Point IndToSub(int numRows, int numCols, int index) {
      if (index < 0) {
        throw new ArithmeticException("The index cannot be negative.");
      }
      if (index >= numRows * numCols) {
        throw new ArithmeticException("The index is past the last element of the grid.");
      }

      // No need to multiply iRow by nCols.
      Point p = new Point(index % numCols, index / numCols);
      // In a grid with 4 columns, index 9 gives column 9 % 4 = 1 and row 9 / 4 = 2. The Point
      // takes the column first and the row second.
      return p;
    }

    public Point IndToSub(int index) {
      // Height is the row count and Width is the column count.
      Point p = Size.IndToSub(this.Height, this.Width, index);
      return p;
    }

    public Size Scale(double scalar) {
      Size scaledSize = new Size((int)(0.5 + scalar * (float)this.Width), (int)(0.5 + scalar * (float)this.Height));
      return scaledSize;
    }

    public Size ScaleToLimit(Size limit) {
      Size scaledSize = null;
      if (limit != null) {
        // Using the smaller ratio makes both sides fit inside the limit. Fitting 800x600 into
        // 400x400 gives ratios 0.5 and about 0.67, so 0.5 is used and the result is 400x300. A
        // null limit returns null.
        float hRatio = (float)limit.Width / (float)this.Width;
        float vRatio = (float)limit.Height / (float)this.Height;
        if (hRatio < vRatio) {
          scaledSize = this.Scale(hRatio);
        }
        else {
          scaledSize = this.Scale(vRatio);
        }
      }
      return scaledSize;
    }

    public Rect ScaleToLimit(Rect container, Align align) {
      Rect rect = null;
      if (container != null && align != null) {
        Size scaledSize = this.ScaleToLimit(container.Size());
        rect = new Rect();
        // Left alignment starts at 0, and right alignment ends at container.Right. Centering
        // offsets from 0 by half the unused width, so a 60-wide result in a container with Right
        // 99 spans 20..79. The vertical branch follows the same pattern with Bottom and Top, and
        // any other alignment value throws.
        if (align.Horizontal == HorizontalAlign.Left) {
          rect.Left = 0;
          rect.Right = scaledSize.Width - 1;
        } else if (align.Horizontal == HorizontalAlign.Right) {
          rect.Left = container.Right - scaledSize.Width + 1;
          rect.Right = container.Right;
        } else if (align.Horizontal == HorizontalAlign.Center) {
          rect.Left = (container.Right - scaledSize.Width + 1) / 2;
          rect.Right = rect.Left + scaledSize.Width - 1;
        } else {
          throw new ApplicationException(string.Format("Failed to handle horizontal alignment: {0}", align.Horizontal));
        }

        if (align.Vertical == VerticalAlign.Down) {
          rect.Bottom = 0;
          rect.Top = scaledSize.Height - 1;
        } else if (align.Vertical == VerticalAlign.Up) {
          rect.Bottom = container.Top - scaledSize.Height + 1;
          rect.Top = container.Top;
        } else if (align.Vertical == VerticalAlign.Center) {
          rect.Bottom = (container.Top - scaledSize.Height + 1) / 2;
          rect.Top = rect.Bottom + scaledSize.Height - 1;
        } else {
          throw new ApplicationException(string.Format("Failed to handle vertical alignment: {0}", align.Vertical));
        }
      }
      return rect;
    }

    // Return the row major offset for row and column subscripts.
    public static int SubToInd(int numRows, int numCols, int iRow, int iCol) {
      // The offset numCols * iRow + iCol is the inverse of IndToSub, so row 2, column 1 in a
      // 4-column grid gives 9.
      if (iRow < 0 || iRow >= numRows || iCol < 0 || iCol >= numCols) {
        throw new ArithmeticException("The subscripts were outside the grid range.");
      }

      // Row major to get offset.
      int offset = numCols * iRow + iCol;
      return offset;
    }

    public int SubToInd(int iRow, int iCol) {
      int offset = Size.SubToInd(this.Height, this.Width, iRow, iCol);
      return offset;
    }

    public string ToHlsResolutionString() {
      return string.Format("{0}x{1}", Width, Height);
    }

    public Size ToMultipleOf(int widthFactor, int heightFactor) {
      Size size = new Size(this.Width, this.Height);
      // Each side is rounded to the nearest multiple of its factor. A width of 1918 with factor 16
      // is 119.875 units, which rounds to 120 and gives 1920.
      size.Width = (int)(0.5 + (double)size.Width / (double)widthFactor);
      size.Height = (int)(0.5 + (double)size.Height / (double)heightFactor);
      size.Width = size.Width * widthFactor;
      size.Height = size.Height * heightFactor;
      return size;
    }

    public Rect ToRect() {
      Rect rect = new Rect();
      rect.Right = Width - 1;
      rect.Top = Height - 1;
      return rect;
    }

    public override string ToString() {
      return string.Format("{0},{1}", Width, Height);
    }

  }
}
