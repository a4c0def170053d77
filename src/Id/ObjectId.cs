/*
 * An integer identifier where −1 means no linkage. Equality, == and hashing all compare only Id,
 * and the bool constructor can request a random id.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using Newtonsoft.Json;

namespace SeltaVel.Core.Id
{
  [System.Serializable]
  public class ObjectId
  {
    [JsonIgnore]
    public const int NoLinkageId = -1;
    public int Id = NoLinkageId;
    public static ObjectId IdZero { get; } = new ObjectId(0);

    [JsonIgnore]
    public bool AppearsValid => this.Id != ObjectId.NoLinkageId;

    [JsonIgnore]
    public bool HasNoLinkage => this.Id == ObjectId.NoLinkageId;

    /// <summary>
    /// Returns a new instance on every call, unlike AnIdWithNoLinkage, which is one shared
    /// instance.
    /// </summary>
    [JsonIgnore]
    public static ObjectId NoLinkage => new ObjectId(false);

    public static ObjectId AnIdWithNoLinkage = new ObjectId(false);

    public ObjectId()
    {
    }

    public ObjectId(bool makeValid)
    {
      if (!makeValid)
        return;
      // Without makeValid the id stays NoLinkageId. With it, a random id starting at 1 is
      // requested from Aux.Rnd.
      this.Id = Aux.Rnd.Next(1, int.MaxValue);
    }

    public ObjectId(int id) => this.Id = id;

    public ObjectId Copy() => new ObjectId() { Id = this.Id };

    public override int GetHashCode() => this.Id.GetHashCode();

    public static bool operator ==(ObjectId a, ObjectId b)
    {
      // The reference check comes first, so two nulls are equal; if only one side is null the
      // result is false.
      if ((object) a == (object) b)
        return true;
      return (object) a != null && (object) b != null && a.Id == b.Id;
    }

    public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);

    public override string ToString() => $"[{this.Id.ToString()}]";

    /// <summary>
    /// This agrees with ==: any two instances with the same Id are equal, and GetHashCode matches
    /// for them.
    /// </summary>
    public override bool Equals(object obj) => obj != null && obj is ObjectId && ((ObjectId) obj).Id == this.Id;

  }
}
