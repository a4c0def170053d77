/*
 * Delimiter kinds for the double-array serialisation; None, at 0, stands for no type in use.
 */
namespace SeltaVel.Core.Serialisation.AsDouble
{
    public enum DelimiterType
    {
        None, // none of the types used

        Pid,
        ControlableBlock,
        AdvCannonFiringPiece,
        AdvCannonAmmoClip,
        CramFiringPiece,
        CramFusingBox,
        AdvCannonAmmoIntake,
        AntiMissileCannonController,
        ParticleCannon,
        WirelessCamera,
        LaserMissileDefence,
        Drill,
        OnOffBlock,
        LaserWarner,
        SparesProcessor,
        LandAi,
        BaseTier,
        FirstTier,
        SecondTier,
        ThirdTier,
        WavefrontCoder,
        ShieldProjector,
        Mainframe,
        AiDetectionComponent,
        Card,
        SpinBlock,
        TelescopicPiston,
        Turret,
        AimPointCard,
        Mantlet,
        HologramProjector,
        HologramProjectorName,
        LWC,
        ACB_General,
        ACB_Pattern,
        ACB_Conditions,
        ACB_Actions,
        BlockName,
        Color,
        BlockUId,
        Chair,
        NumberOfTYPOS,
        UIParameterBag,
        MissileControl,
        /// <summary>
        /// Values are implicit and consecutive, so inserting or reordering a member renumbers every
        /// member after it; MissileControl is 44, and this last member is 45, the count of the
        /// members before it.
        /// </summary>
        NumberOfTypes
    }
}
