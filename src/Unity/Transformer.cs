using UnityEngine;

namespace SeltaVel.Core.Unity
{
    /// <summary>
    /// Lazily creates one shared parent transform named "TRANSFORMER".
    /// </summary>
    public class Transformer
    {
        /// <summary>
        /// Creates a transform that children can be placed under.
        /// Originally created so that meshes can be semi-static
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public static Transform Instance
        {
            get
            {
                // Unity's == also reports a destroyed object as null, so a new one is made after
                // destruction.
                if (_instance == null)
                {
                    _instance = new GameObject("TRANSFORMER").transform;
                }
                return _instance;
            }
        }

        private static Transform _instance;

    }
}
