/*
 * Receives notice that something changed, along with a ChangeResponseType.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public interface IPrototypeCallback
    {
        void SomethingChanged(ChangeResponseType responseType);
    }
}
