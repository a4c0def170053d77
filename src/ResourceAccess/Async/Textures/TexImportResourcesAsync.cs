/*
 * Starts an asynchronous Resources load in its constructor. Ready turns true once the request
 * finishes. Until then, or if no texture was found, GetTexture returns the shared empty texture.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public class TexImportResourcesAsync : TexImportAbstract
    {
        private bool _done;

        public TexImportResourcesAsync(string resourcePath, bool highPriority)
        {
            // Keeps the text before the first dot, because Resources paths carry no extension:
            // Textures/rock.png becomes Textures/rock.
            string filename = resourcePath.Split('.').FirstOrDefault();

            Timing.CoroutineLaunch.StartThisCoroutine(LoadAsync(filename, highPriority));
        }

        private IEnumerator LoadAsync(string filename, bool highPriority)
        {
            ResourceRequest loader = UnityEngine.Resources.LoadAsync<Texture2D>(filename);
            // Among pending asynchronous loads, higher values are loaded sooner.
            loader.priority = highPriority ? 10 : 1;
            yield return loader;

            Texture = loader.asset as Texture2D;
            _done = true;
        }

        public override bool Ready => _done;

        public override Texture2D GetTexture()
        {
            return Texture ?? EmptyTexture;
        }

        public override void Destroy()
        {
            // The asset is shared by every load of this path, so it is not destroyed.
            Texture = null;
        }
    }
}
