/*
 * Builds hashes in the FNV-1a style over ranges of a list or a string, and combines pairs of
 * values. It uses the standard FNV offset and prime, but applies each step to a whole element hash
 * code instead of to bytes.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Help
{
  /// <summary>
  /// Provides methods to generate hash-only, that is not cryptographic, hashes.
  /// </summary>
  public static class Hashing
  {
    public const uint Offset = 2166136261;
    /// <summary>
    /// This is the same bit pattern as Offset, read as a signed int.
    /// </summary>
    public const int OffsetInt = -2128831035;
    public const uint Prime = 16777619;

    public static int Hash<T>(params T[] array) => Hashing.Hash<T>((IList<T>) array, 0, array.Length);

    public static int Hash<T>(IList<T> array, int start, int end, bool reverse = false)
    {
      // The reverse option mirrors the range from the end of the list: count 10, start 2, end 5
      // becomes 5 to 8. The elements are still read from front to back.
      if (reverse)
      {
        int originalStart = start;
        start = array.Count - end;
        end = array.Count - originalStart;
      }
      // Bounds outside the list are clamped. An empty or inverted range returns Offset cast to
      // int.
      int clampedEnd = Math.Min(end, array.Count);
      int clampedStart = Math.Max(start, 0);
      uint hash = Hashing.Offset;
      for (int index = clampedStart; index < clampedEnd; ++index)
        hash = (hash ^ (uint) array[index].GetHashCode()) * Prime;
      return (int) hash;
    }

    public static int Hash<T>(
      IList<T> array,
      int start,
      int end,
      Func<T, int> getHash,
      bool reverse = false)
    {
      if (reverse)
      {
        int originalStart = start;
        start = array.Count - end;
        end = array.Count - originalStart;
      }
      int clampedEnd = Math.Min(end, array.Count);
      int clampedStart = Math.Max(start, 0);
      uint hash = Hashing.Offset;
      // The caller chooses the value hashed for each element, in place of GetHashCode.
      for (int index = clampedStart; index < clampedEnd; ++index)
        hash = (hash ^ (uint) getHash(array[index])) * Prime;
      return (int) hash;
    }

    /// <summary>
    /// Hashes a piece of text. Interior uses you should be careful
    /// as collisions are possible and could be easily introduced.
    /// </summary>
    public static int Hash(string array, int start, int end, bool reverse = false)
    {
      if (reverse)
      {
        int originalStart = start;
        start = array.Length - end;
        end = array.Length - originalStart;
      }
      int clampedEnd = Math.Min(end, array.Length);
      int clampedStart = Math.Max(start, 0);
      uint hash = Hashing.Offset;
      for (int index = clampedStart; index < clampedEnd; ++index)
        hash = (hash ^ (uint) array[index].GetHashCode()) * Prime;
      return (int) hash;
    }

    /// <summary>
    /// This is one FNV step: Combine(Combine(Offset, a), b) matches the range hash of two elements
    /// whose hash codes are a and b.
    /// </summary>
    public static uint Combine(uint a, uint b) => (a ^ b) * Prime;

    public static int Combine(int a, int b) => (a ^ b) * 16777619;
  }
}
