/*
 * Keeps numbers within bounds for int, float and double, and has a loop mode that moves a value
 * past one bound back in from the other bound.
 */
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Core.Help
{
  public static class Clamping
  {
    public static float ClampThis(float x, ClampMode ClampMode, float min, float max)
    {
      if (ClampMode == ClampMode.Clamp)
        return Clamp(x, min, max);
      // In loop mode, with min 0 and max 10, x 12 gives 2 and x −3 gives 7. It wraps only once, so
      // x 25 gives 15, which is still out of range.
      if ((double) x > (double) max)
        return min + (x - max);
      return (double) x < (double) min ? max + (x - min) : x;
    }

    public static float ClampThis(
      float x,
      ClampMode ClampMode,
      NoLimitMode noLimit,
      float min,
      float max)
    {
      // Loop mode goes to the wrapping overload; every other mode clamps to min and max.
      return ClampMode == ClampMode.Loop ?
        Clamping.ClampThis(x, ClampMode.Loop, min, max) :
        Clamp(x, min, max, noLimit);
    }

    public static int FloorToInt(double x) => (int) Math.Floor(x);

    /// <summary>
    /// This int extension checks the upper bound first, so when m exceeds M, a value above M
    /// returns M.
    /// </summary>
    public static int Clamp(this int x, int m, int M)
    {
      if (x > M)
        x = M;
      else if (x < m)
        x = m;
      return x;
    }

    public static float Clamp(float x, float min, float max)
    {
      // The comparisons are done in double. A NaN x fails both tests and is returned unchanged.
      if ((double) x > (double) max)
        x = max;
      else if ((double) x < (double) min)
        x = min;
      return x;
    }

    public static float Clamp(float x, float min, float max, NoLimitMode noLimit) => Clamping.Clamp(x, min, max);

    public static float Max(float x1, float x2) => (double) x1 > (double) x2 ? x1 : x2;
    

    public static int Max(int x1, int x2) => x1 > x2 ? x1 : x2;

    public static float Min(float x1, float x2) => (double) x1 < (double) x2 ? x1 : x2;
    

    public static double Clamp(double x, double min, double max)
    {
      if (x > max)
        x = max;
      else if (x < min)
        x = min;
      return x;
    }

    public static double Clamp01(double d)
    {
      if (d > 1.0)
        d = 1.0;
      else if (d < 0.0)
        d = 0.0;
      return d;
    }

    public static float Clamp01(this float d)
    {
      if ((double) d > 1.0)
        d = 1f;
      else if ((double) d < 0.0)
        d = 0.0f;
      return d;
    }

    /// <summary>
    /// Limits an int to the inclusive range 0 to 100.
    /// </summary>
    public static int Clamp0100(int i)
    {
      if (i > 100)
        i = 100;
      else if (i < 0)
        i = 0;
      return i;
    }
  }
}
