using SeltaVel.Core.Id;

namespace SeltaVel.Core.Handy.Collisions
{
    /// <summary>
    /// Tells one object to move towards TargetAltitude, in Direction, to avoid the other team's
    /// object until ExpiryGameTime.
    /// </summary>
    public class CollisionWarning
    {
        public IMovingAabb Object;
        public ObjectId OtherTeam;
        public float TargetAltitude;
        public float ExpiryGameTime;
        public AvoidDirection Direction;

        public CollisionWarning(IMovingAabb obj, ObjectId otherTeam, float targetAltitude, float expiryGameTime, AvoidDirection direction)
        {
            Object = obj;
            OtherTeam = otherTeam;
            TargetAltitude = targetAltitude;
            ExpiryGameTime = expiryGameTime;
            Direction = direction;
        }
    }
}
