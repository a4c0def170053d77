/*
 * Gathers the loaders for the shaders and textures used by image effects into one static class,
 * each loader built from a resource path under R_ImageEffects/. All fields are created together by
 * their static initializers when the class is first used. How and when each path is actually
 * loaded is left to LoaderSimple and TexLoader.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

namespace SeltaVel.Core.ImageEffects
{
  public class R_ImageEffects
  {
    /// <summary>
    /// Every field is public, static and not readonly, so assigning a new loader to one changes it
    /// for all code that reads that field afterwards.
    /// </summary>
    public static LoaderSimple<Shader> BlurShader = new LoaderSimple<Shader>("R_ImageEffects/MobileBlur");
    public static LoaderSimple<Shader> GlobalFogShader = new LoaderSimple<Shader>("R_ImageEffects/GlobalFog");
    public static LoaderSimple<Shader> SimpleClear = new LoaderSimple<Shader>("R_ImageEffects/SimpleClear");
    public static LoaderSimple<Shader> SunShaftsComposite = new LoaderSimple<Shader>("R_ImageEffects/SunShaftsComposite");
    public static LoaderSimple<Shader> EdgeDetectShader = new LoaderSimple<Shader>("R_ImageEffects/EdgeDetectNormals");
    public static LoaderSimple<Shader> NoiseAndGrainShader = new LoaderSimple<Shader>("R_ImageEffects/NoiseAndGrain");
    /// <summary>
    /// Uses a separate DX11 path from the NoiseAndGrain field above; nothing here picks between the
    /// two.
    /// </summary>
    public static LoaderSimple<Shader> NoiseAndGrainShaderDx11 = new LoaderSimple<Shader>("R_ImageEffects/NoiseAndGrainDX11");
    /// <summary>
    /// Textures go through TexLoader rather than LoaderSimple; both constructors take only a path
    /// string, so a mistyped path compiles without error.
    /// </summary>
    public static TexLoader NoiseAndGrainImage = new TexLoader("R_ImageEffects/NoiseAndGrainTexture");
    public static TexLoader Random4x4 = new TexLoader("R_ImageEffects/Random4x4");
    public static TexLoader Dirt = new TexLoader("R_ImageEffects/Dirt_Simple_4");
    public static TexLoader StarBurst = new TexLoader("R_ImageEffects/Starburst_Color_2");
    public static TexLoader OilBleed = new TexLoader("R_ImageEffects/OilBleed");
    public static TexLoader NormalBleed = new TexLoader("R_ImageEffects/NormalBleed");
    public static LoaderSimple<Shader> BleedShader = new LoaderSimple<Shader>("R_ImageEffects/ImageBlendEffect");
    public static TexLoader LutTexture = new TexLoader("R_ImageEffects/LutTexture");
    /// <summary>
    /// The Ac shaders come in pairs whose paths differ only by a Linear suffix: Base, Blend, Mask
    /// and BlendMask. BlendCache has no Linear partner.
    /// </summary>
    public static LoaderSimple<Shader> AcShaderBase = new LoaderSimple<Shader>("R_ImageEffects/Base");
    public static LoaderSimple<Shader> AcShaderBase_Linear = new LoaderSimple<Shader>("R_ImageEffects/BaseLinear");
    public static LoaderSimple<Shader> AcShaderBlend = new LoaderSimple<Shader>("R_ImageEffects/Blend");
    public static LoaderSimple<Shader> AcShaderBlend_Linear = new LoaderSimple<Shader>("R_ImageEffects/BlendLinear");
    public static LoaderSimple<Shader> AcShaderBlendCache = new LoaderSimple<Shader>("R_ImageEffects/BlendCache");
    public static LoaderSimple<Shader> AcShaderMask = new LoaderSimple<Shader>("R_ImageEffects/Mask");
    public static LoaderSimple<Shader> AcShaderMask_Linear = new LoaderSimple<Shader>("R_ImageEffects/MaskLinear");
    public static LoaderSimple<Shader> AcShaderBlendMask = new LoaderSimple<Shader>("R_ImageEffects/BlendMask");
    public static LoaderSimple<Shader> AcShaderBlendMask_Linear = new LoaderSimple<Shader>("R_ImageEffects/BlendMaskLinear");
    /// <summary>
    /// Each loader is reached by its field name, so adding an asset means adding a field with its
    /// own path.
    /// </summary>
    public static LoaderSimple<Shader> SimpleColorCorrectionShader = new LoaderSimple<Shader>("R_ImageEffects/ColorCorrectionCurvesSimple");
  }
}
