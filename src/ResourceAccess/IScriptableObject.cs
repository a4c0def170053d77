namespace SeltaVel.Core.ResourceAccess
{
    /// <summary>
    /// Lets an object do further setup once it has been read from Json.
    /// </summary>
    public interface IScriptableObject
    {
        /// <summary>
        /// When a script object is derived from the file system it is initalised with empty space that needs filling from Json. The Json Preset delserialiser handles the Json parsing but there are times when you want to do more complex operations once you know the Json has been correctlly serialised.
        /// </summary>
        void OnLoaded();
    }
}
