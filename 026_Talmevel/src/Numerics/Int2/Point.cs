namespace Talmevel.Numerics.Int2 {
  /// <summary>
  /// A point on an integer grid: X is the column, Y the row (Size.IndToSub).
  /// </summary>
  public class Point {

    public int X;

    public int Y;

    public Point(int x, int y) {
      this.X = x;
      this.Y = y;
    }
  }
}
