/*
 * Wraps a plain string as an ILocalString, with ToString returning the stored text unchanged.
 */
namespace SeltaVel.Core.JsonPlus.Converters
{
    public class NotALocalString : ILocalString
    {
        public string Contents { get; set; }

        public NotALocalString(string str)
        {
            Contents = str;
        }

        public override string ToString()
        {
            return Contents;
        }
    }
}
