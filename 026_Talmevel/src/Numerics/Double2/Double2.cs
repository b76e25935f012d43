using Talmevel.Common;
using System;
using System.Xml.Serialization;


namespace Talmevel.Numerics.Double2 {
  /// <summary>
  /// The line is Bx*x + By*y + A = 0.
  /// </summary>
  public class Line {

    public double A;

    public double By;

    // This needs to start as 1.0 otherwise slope and intercept will not compute.
    // It is zero by default.
    public double Bx = 1.0;

    public Line() {
    }

    public Line(double a, double bx, double by) {
      this.A = a;
      this.Bx = bx;
      this.By = by;
    }

    // Return the line defined by the two points.
    // Return null if either point is missing.
    public static Line FromPoints(Numerics.Double2.Point a, Numerics.Double2.Point b) {
      if (a == null || b == null) {
        return null;
      }

      Line o = new Line();
      double dx = b.X - a.X;
      double dy = b.Y - a.Y;
      double l = Math.Sqrt(dx * dx + dy * dy);
      // Coincident points give l = 0, so every coefficient becomes NaN. (Bx, By) is a unit normal,
      // which makes SignedDistance a true Euclidean distance.
      o.Bx = dy / l;
      o.By = -dx / l;
      o.A = -o.Bx * a.X - o.By * a.Y;
      return o;
    }

    public double Intercept() {
      // Assumes By is non-zero.
      // Solves for y at x=0.
      return -A / By;
    }

    public double SignedDistance(Numerics.Double2.Point p) {
      return Bx * p.X + By * p.Y + A;
    }

    public double Slope() {
      // Assumes `By` is non-zero.
      return -Bx / By;
    }

    // Assumes `Bx` is non-zero.
    public double SolveX(double y) {
      return -(By * y + A) / Bx;
    }

    // Assumes `By` is non-zero.
    public double SolveY(double x) {
      return -(Bx * x + A) / By;
    }
  }

  public class Point {

    public double X;

    public double Y;

    public Point() {
    }

    public Point(double x, double y) {
      this.X = x;
      this.Y = y;
    }
  }

}
