/*
 * Builds a material from a shader kind, some numeric settings and up to nine optional texture
 * importers. The shader comes from the vehicle shader table, and any other kind falls back to a
 * legacy diffuse shader. Colour and float properties are set next. Then each non-null importer
 * either sets its texture at once when ready, or starts a coroutine that polls it every tenth of a
 * second for up to a minute. Shader keywords are turned on straight away, even while a texture is
 * still pending.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using System;
using System.Collections;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Materials
{
    public class MaterialCreator
    {
        private UnityEngine.Material _material;

        public Core.ResourceAccess.Async.Textures.ITexImporter Color { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Normal { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Paint { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Damage { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Parallax { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Ao { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Metallic { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Smoothness { get; set; }
        public Core.ResourceAccess.Async.Textures.ITexImporter Emission { get; set; }

        /// <summary>
        /// Every call replaces the kept material; a texture coroutine still running from an
        /// earlier call sets its texture on the material it was started for.
        /// </summary>
        public UnityEngine.Material GenerateMaterial(Core.Enumerations.ShaderType type, bool triplanar, UnityEngine.Color color, float height, float occlusion, float bump, float texScale, float metallic,
            float smoothness)
        {
            // Clearing first makes the fallback below apply whenever none of the listed kinds
            // matched.
            _material = null;

            if (type == Core.Enumerations.ShaderType.FullBlockShader)
            {
                if (triplanar)
                {
                    _material = new UnityEngine.Material(R_VehicleShaders.TriplanarBlocks.Get());
                }
                else
                {
                    _material = new UnityEngine.Material(R_VehicleShaders.Blocks.Get());
                }
            }
            else if (type == Core.Enumerations.ShaderType.GlassBlockShader)
            {
                _material = new UnityEngine.Material(R_VehicleShaders.GlassBlocks.Get());
            }
            else if (type == Core.Enumerations.ShaderType.SimpleBlockShader)
            {
                if (triplanar)
                {
                    _material = new UnityEngine.Material(R_VehicleShaders.SimpleTriplanarBlocks.Get());
                }
                else
                {
                    _material = new UnityEngine.Material(R_VehicleShaders.SimpleBlocks.Get());
                }
            }
            else if (type == Core.Enumerations.ShaderType.GlassShader)
            {
                _material = new UnityEngine.Material(R_VehicleShaders.Glass.Get());
            }

            if (_material == null)
            {
                _material = new UnityEngine.Material(UnityEngine.Shader.Find("Legacy Shaders/Diffuse"));
            }

            _material.enableInstancing = true;

            _material.SetColor("_Color", color);

            _material.SetFloat("_Parallax", height);
            _material.SetFloat("_OcclusionStrength", occlusion);
            _material.SetFloat("_BumpScale", bump);

            _material.SetFloat("_Metal", metallic);
            _material.SetFloat("_Smooth", smoothness);

            // A scale of exactly 1 skips the setter. Any exception from setting the scale is
            // logged, and the build continues.
            if (texScale != 1)
            {
                try { _material.mainTextureScale = new UnityEngine.Vector2(texScale, texScale); }
                catch (Exception e) { AdvLogger.LogException($"Cannot rescale main texture shader type {type}: triplanar: {triplanar}", e, LogOptions._AlertDevInGame); }
            }
            
            // An empty keyword means the texture needs no shader keyword.
            Handle(Color, "_MainTex", "");
            Handle(Normal, "_BumpMap", "_NORMALMAP");
            Handle(Paint, "_PaintMap", "");
            Handle(Damage, "_DamageMap", "_DAMAGE");
            Handle(Parallax, "_ParallaxMap", "_PARALLAXMAP");
            Handle(Ao, "_OcclusionMap", "_OCCLUSION");
            Handle(Metallic, "_MetalMap", "_METALMAP");
            Handle(Smoothness, "_SmoothMap", "_SMOOTHMAP");
            Handle(Emission, "_EmissionMap", "_EMISSION");

            return _material;
        }

        /// <summary>
        /// Works on the _material field, so it only makes sense after GenerateMaterial has created
        /// the material; the coroutine is given that material directly.
        /// </summary>
        private void Handle(Core.ResourceAccess.Async.Textures.ITexImporter importer, string texName, string keyword)
        {
            if (importer != null)
            {
                if (importer.Ready)
                {
                    _material.SetTexture(texName, importer.GetTexture());
                }
                else
                {
                    CoroutineLaunch.StartThisCoroutine(AsyncAddTexture(importer, texName, _material));
                }

                if (!string.IsNullOrEmpty(keyword))
                {
                    _material.EnableKeyword(keyword);
                }
            }
        }

        /// <summary>
        /// Polls every 0.1 s, and the first check comes only after one wait. totalTime counts only
        /// the waits, so there are about 600 checks before it gives up a little after 60 seconds.
        /// </summary>
        private IEnumerator AsyncAddTexture(Core.ResourceAccess.Async.Textures.ITexImporter importer, string texName, UnityEngine.Material material)
        {
            float totalTime = 0;
            const float stepTime = .1f;

            while (true)
            {
                yield return new WaitForSeconds(stepTime);
                totalTime += stepTime;

                if (importer.Ready)
                {
                    material.SetTexture(texName, importer.GetTexture());
                    yield break;
                }
                else if (totalTime > 60)
                {
                    // Giving up only logs a message; the material keeps whatever texture it had,
                    // and its keyword stays on.
                    Debug.LogFormat("After 60 seconds still no {0}", texName);
                    yield break;
                }
            }
        }
    }
}
