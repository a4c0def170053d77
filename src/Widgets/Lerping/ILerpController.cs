namespace SeltaVel.Core.Widgets.Lerping
{
    /// <summary>
    /// Moves Current towards the Target given to AimFor as Update is called.
    /// </summary>
    public interface ILerpController
    {
        float Current { get; }

        float Target { get; }

        void AimFor(float x);

        float LerpTime { get; set; }

        void Update(float dt);
    }
}
