namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    /*
	 * An interface that allows for the value to be stored inside a wrapping class. For block parameters this is used for block fields which are wrapped by their blocks.
	 */
    public interface IBackingSource<T>
    {
        /// <summary>
        /// Reads and writes go to the wrapping object supplied through ProvidebackingObject.
        /// </summary>
        T TheValue { get; set; }

        /// <summary>
        /// Settable, so the default a value is compared against can change after creation.
        /// </summary>
        T Initial { get; set; }

        bool IsDefault { get; }

        void ResetToDefault();

        void ProvidebackingObject(object o);
    }
}
