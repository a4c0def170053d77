/*
 * Holds a pair of amounts, m and en, that can be summed, checked against a demand and compared by
 * value.
 */
using UnityEngine;

public class RawAndProcessedResourcePacket
{
    public float m;
    public float en;

    public void Add(RawAndProcessedResourcePacket P)
    {
        this.m += P.m;
        this.en += P.en;
    }

    public bool HasSomethingToGiveTo(RawAndProcessedResourcePacket P)
    {
        float num = 10f;
        float num2 = 10f;
        // True when P holds at most 10 of both; otherwise true only if P is above 10 in a field
        // where this also has more than 10.
        if (P.m <= num && P.en <= num)
        {
            return true;
        }
        if (P.m > num && this.m > num2)
        {
            return true;
        }
        return P.en > num && this.en > num2;
    }

    public bool IsAnyPresent()
    {
        return this.m > 0f || this.en > 0f;
    }

    /// <summary>
    /// Gives the share of P's positive amounts that this covers; with P at m=4, en=6 and this at
    /// m=2, en=10, the result is (2+6)/10 = 0.8.
    /// </summary>
    public float GetFractionalComparedTo(RawAndProcessedResourcePacket P)
    {
        float covered = 0f;
        float needed = 0f;
        if (P.m > 0f)
        {
            needed += P.m;
            covered += Mathf.Min(P.m, this.m);
        }
        if (P.en > 0f)
        {
            needed += P.en;
            covered += Mathf.Min(P.en, this.en);
        }
        // When P asks for nothing, the demand counts as fully covered.
        if (needed <= 0f)
        {
            return 1f;
        }
        return covered / needed;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) { return false; }
        if (ReferenceEquals(this, obj)) { return true; }
        // Only an exact type match can be equal, so a subclass instance never equals a base
        // instance.
        if (obj.GetType() != GetType()) { return false; }
        return Equals((RawAndProcessedResourcePacket)obj);
    }

    protected bool Equals(RawAndProcessedResourcePacket other)
    {
        return m.Equals(other.m) && en.Equals(other.en);
    }

    public override int GetHashCode()
    {
        int hash = m.GetHashCode();
        hash = (hash * 397) ^ en.GetHashCode();
        return hash;
    }
}
