/*
 * Checks a qualified type name, which it may rewrite in place through ref.
 */
namespace SeltaVel.Core.JsonPlus
{
    public interface ICorrector
    {
        bool EvaluateAType(ref string qualifiedName);
    }
}
