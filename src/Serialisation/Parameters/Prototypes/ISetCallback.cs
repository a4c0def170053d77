/*
 * Change hooks that take the PrototypeSystem and each return a bool, plus a flag for writing the
 * header.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public interface ISetCallback
    {
        bool WeHaveChanged(PrototypeSystem prototypeSystem);

        bool CallLocalChangeFunction(PrototypeSystem prototypeSystem);

        bool WriteHeader { get; }
    }
}
