/*
 * Counts passes and failures and prints them with a whole-number pass rate; 2 passes and 1 failure
 * give 66%, and no attempts give 0%.
 */
namespace SeltaVel.Core.Widgets
{
    public class PassFail
    {
        public          int Pass, Fail;


        public override string ToString()
        {
            return $"{Pass}/{Pass+Fail} ({Fail} failures) ({(Pass + Fail == 0 ? 0 : Pass * 100 / (Pass + Fail))}%)";
        }
    }
}
