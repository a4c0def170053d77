/*
 * Applies a run of additive or compounding steps to a value, where each step's size is scaled by a
 * roll-off factor; the float-count overload gives the additive sum in closed form.
 */
using UnityEngine;

namespace SeltaVel.Core.Help
{
  public static class Adjustments
  {
    public static float BiAM(float input, int count, float addition, float rollOff)
    {
      for (int index = 0; index < count; ++index)
      {
        input += addition;
        addition *= rollOff;
      }
      return input;
    }

    public static float BiAM(float input, float count, float addition, float rollOff)
    {
      if ((double) count > 0.0)
        return input + addition * (Mathf.Pow(rollOff, count) - 1f) / (rollOff - 1f);
      return input;
    }

    public static float BiM(float input, int count, float factor) => input * 
      Mathf.Pow(factor, (float) count);

    /// <summary>
    /// Each step compounds on the last: factor 0.1 with rollOff 0.5 and count 2 multiplies by 1.1,
    /// then by 1.05.
    /// </summary>
    public static float BiMM(float input, int count, float factor, float rollOff)
    {
      for (int index = 0; index < count; ++index)
      {
        input *= 1f + factor;
        factor *= rollOff;
      }
      return input;
    }
  }
}
