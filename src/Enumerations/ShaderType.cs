/*
 * Four shader kinds: three block shaders and a plain GlassShader.
 */
namespace SeltaVel.Core.Enumerations;

public enum ShaderType
{
	FullBlockShader,
	SimpleBlockShader,
	GlassBlockShader,
	GlassShader
}
