namespace SeltaVel.Core.Enumerations
{
    /// <summary>
    /// How a resource relates to a room.
    /// </summary>
    public enum ResourceRelevanceToRoom
    {
        Irrelevant,
        UsedHere,
        MadeHere,
        Na
    }
}
