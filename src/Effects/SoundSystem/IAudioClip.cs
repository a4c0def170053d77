namespace SeltaVel.Effects.SoundSystem
{
    /// <summary>
    /// A clip as the sound system plays it. SeltaVel.Core calls no member of it.
    /// </summary>
    public interface IAudioClip
    {
    }
}
