/*
 * An empty class with only a parameterless constructor; it holds no data.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Gifs
{
    public class GifDescription
    {
        public GifDescription()
        {
        }
    }
}
