/*
 * A method-only attribute that holds a free-text reason. It is allowed once per method and is not
 * inherited.
 */
using System;

namespace SeltaVel.Core.Threading
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ExtraThread : Attribute
    {
        public string Reason;

        public ExtraThread(string reason)
        {
            Reason = reason;
        }
    }
}
