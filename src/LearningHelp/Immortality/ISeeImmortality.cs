/*
 * Answers whether a given object is marked immortal.
 */
namespace SeltaVel.Core.LearningHelp.Immortality
{
    public interface ISeeImmortality
    {
        bool IsImmortal(object obj);
    }
}
