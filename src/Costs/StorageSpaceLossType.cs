/*
 * A storage loss hits capacity only, or capacity and a share of the stored quantity.
 */
namespace SeltaVel.Core.Costs
{
    public enum StorageSpaceLossType
    {
        CapacityOnly,
        CapacityAndProportionOfQuantity
    }
}
