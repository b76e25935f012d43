using System;

namespace Talmevel.Numerics.Long1
{
  /// <summary>
  /// Fractions are not reduced, so 1/2 and 2/4 are not Equal.
  /// </summary>
  public class Fraction
  {
    /// \brief Cannot be zero. Must be < INT64_MAX.
    public long Denominator;

    /// \brief Must be < INT64_MAX.
    public long Numerator;

    /// Construct one of these and adjust the members or use Equals(Fraction,Fraction) instead of ==.
    public Fraction() { }

    public Fraction(long numerator, long denominator)
    {
      Numerator = numerator;
      Denominator = denominator;
    }

    public bool Equals(Fraction that) { return Equals(this, that); }
    public static bool Equals(Fraction a, Fraction b)
    {
      bool result = false;
      if (a == null && b == null) result = true;
      else if (a == null || b == null) result = false;
      else
      {
        result = a.Numerator == b.Numerator && a.Denominator == b.Denominator;
      }

      return result;
    }

    /// <summary>
    /// Creates an instance based on the provided floating-point value.
    /// </summary>
    /// <param name="real">The floating-point value to convert.</param>
    /// <param name="maxDenominator">The largest allowable denominator in the result.</param>
    /// <returns>A Fraction instance that best represents the provided floating-point value, or null if the
    /// floating-value could not be processed properly.</returns>
    public static Fraction FromFloat(double real, int maxDenominator = 10000)
    {
      Fraction result = null;

      if (double.IsNaN(real) || double.IsInfinity(real))
      {
        // Oops.
      }
      else
      {
        double absValue = Math.Abs(real);
        if (absValue < 1e-9)
        {
          return new Fraction(0, 1); // This is: [0/1]
        }

        // The search runs on the fractional part in [0,1) between 0/1 and 1/1, and the integer
        // part is added back at the end.
        double intPart = Math.Truncate(absValue);
        double fPart = absValue - intPart;

        if (fPart < 1e-9)
        {
          result = new Fraction((long) intPart, 1); // This is: ["intPart" / 1]
        }
        else
        {
          result = new Fraction(0, 0); // This is "[0/0]" which is NaN.
          Fraction mediant;

          Fraction a = new Fraction(0, 1);
          Fraction b = new Fraction(1, 1);

          bool didCloseEnough = false;

          // If we run out of iterations we'll wind up with NaN as we set up.
          int iteration = 0;
          while (a.Denominator <= maxDenominator && b.Denominator <= maxDenominator)
          {
            // The Stern–Brocot mediant always lies between a and b, which narrows the range around
            // fPart.
            mediant = new Fraction(a.Numerator + b.Numerator, a.Denominator + b.Denominator);
            double mediantReal = mediant.ToDouble();

            if (mediant.Denominator > maxDenominator) break;

            if(Math.Abs(fPart - mediantReal) <= 1e-9)
            {
              // got it close enough to just be a candidate.
              didCloseEnough = true;
              result = mediant;
              break;
            }
            else if(fPart < mediantReal)
            {
              b = mediant;
            }
            else
            {
              a = mediant;
            }

            iteration++;
          }

          // We were unable to hit close enough after many iterations. Use the closest result.
          if(!didCloseEnough)
          {
            // For example, 0.333333 with maxDenominator 10 ends at a = 3/10 and b = 1/3, and the
            // result is b, the nearer bound.
            if(Math.Abs(fPart - b.ToDouble()) < Math.Abs(fPart - a.ToDouble()))
            {
              result = b;
            }
            else
            {
              result = a;
            }
          }

          // For example, 2.5 gives fPart 1/2, which becomes (1 + 2*2)/2 = 5/2.
          result.Numerator += (((long) intPart) * result.Denominator);
        }
      }

      if (result != null && real < 0)
      {
        result.Numerator *= -1;
      }

      return result;
    }

    ///
    /// \brief Converts a string to an fraction
    /// 
    /// \param [in] str - String containing a fraction.
    /// 
    /// \return A new Fraction parsed from the string, or null if the string is null.
    ///
    public static Fraction FromString(String str)
    {
      return Parse(str);
    }

    ///
    /// \brief Converts a string to a fraction whose parts stand either side of the separator (ffprobe writes "16:9").
    ///
    public static Fraction Parse(String str, char separator = '/')
    {
      Fraction result = null;
      if (str != null)
      {
        // Only the "n/d" form is accepted; Int64.Parse throws on other numbers, and a zero
        // denominator is not rejected.
        String[] fraction = str.Split(separator);
        if (fraction.Length != 2)
        {
          throw new ArithmeticException(String.Format("Could not parse fraction from string \"{0}\".", str));
        }

        // WARNING: May throw an exception.
        long numerator = Int64.Parse(fraction[0].Trim());
        long denominator = Int64.Parse(fraction[1].Trim());
        result = new Fraction(numerator, denominator);
      }

      return result;
    }


    /// \brief Convert to a double.
    ///
    /// \return The value of the fraction as a double.
    public double ToDouble() { return ((double) Numerator / (double) Denominator); }

    /// \brief Converts the fraction, taken as seconds, to nanoseconds.
    ///
    /// \return The number of nanoseconds, rounded.
    public long ToNanos()
    {
      // For example, 1/30 gives 1e9/30 * 1, which is 33333333 ns after rounding.
      double nanoDenominator = (1000000000d) / Denominator;
      return (long) (0.5 + (nanoDenominator * Numerator));
    }

    public override string ToString()
    {
      return Numerator.ToString() + "/" + Denominator.ToString();
    }

    public static Fraction operator *(long a, Fraction b) { return new Fraction(b.Numerator * a, b.Denominator); }
    public static Fraction operator *(Fraction a, long b) { return new Fraction(a.Numerator * b, a.Denominator); }
    /// <summary>
    /// Multiplication does not reduce the result or check for overflow, so denominators can grow
    /// quickly.
    /// </summary>
    public static Fraction operator *(Fraction a, Fraction b) { return new Fraction(a.Numerator * b.Numerator, a.Denominator * b.Denominator); }
  }
}
