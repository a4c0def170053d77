/*
 * Builds C# source text for one public class. The constructor writes the class header and opening
 * brace, MakeMethod appends public methods in call order, and Finish adds the closing brace and
 * returns the text.
 */
using System.Text;

namespace SeltaVel.Core.Compilation
{
    public class ClassCode
    {
        private StringBuilder _sb = new StringBuilder();
        
        public ClassCode( string className )
        {
            _sb.AppendLine( "public class " + className );
            _sb.AppendLine( "{" );
        }

        public void MakeMethod( string methodName, string args, string returnType, string methodContents )
        {
            _sb.AppendLine( "public " + returnType + " " + methodName + "(" + args + ")" );
            _sb.AppendLine( "{" );
            _sb.AppendLine( methodContents );
            _sb.AppendLine( "}" );
        }

        /// <summary>
        /// Each call appends another closing brace, so call this once, after the last MakeMethod.
        /// </summary>
        public string Finish()
        {
            _sb.AppendLine( "}" );
            return _sb.ToString();
        }
    }
}
