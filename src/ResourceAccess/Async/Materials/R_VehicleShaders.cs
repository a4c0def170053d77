/*
 * Holds one shared lazy shader loader per vehicle shader path. Each loader loads on the first Get,
 * or starts an async load the first time GetIfASyncLoaded is polled. Every caller shares the same
 * cached shader.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Materials
{
    public class R_VehicleShaders
    {
        /// <summary>
        /// Static initialisation only records the path; nothing is loaded until a getter runs.
        /// </summary>
        public static LoaderSimple<Shader> TriplanarBlocks = new LoaderSimple<Shader>("R_VehicleShaders/TriplanarBlocks");
        public static LoaderSimple<Shader> Blocks = new LoaderSimple<Shader>("R_VehicleShaders/Blocks");
        public static LoaderSimple<Shader> SimpleBlocks = new LoaderSimple<Shader>("R_VehicleShaders/SimpleBlocks");
        public static LoaderSimple<Shader> SimpleTriplanarBlocks = new LoaderSimple<Shader>("R_VehicleShaders/SimpleTriplanarBlocks");
        public static LoaderSimple<Shader> GlassBlocks = new LoaderSimple<Shader>("R_VehicleShaders/GlassBlocks");
        public static LoaderSimple<Shader> Glass = new LoaderSimple<Shader>("R_VehicleShaders/Glass");
        public static LoaderSimple<Shader> LowLod = new LoaderSimple<Shader>("R_VehicleShaders/LowLod");
    }
}
