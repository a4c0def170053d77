/*
 * Collects text lines for Print, dropping a line equal to the one just appended; Wipe clears the
 * text, HasAnything and that check.
 */
using System.Text;

namespace SeltaVel.Core.IntegrationTests.Manager
{
    public class Logger : ILogger
    {
        private StringBuilder _log = new StringBuilder();

        private string _lastText = "";

        public string Print()
        {
            return _log.ToString();
        }

        public void Append(string text)
        {
            // Only back-to-back repeats are dropped, so a, a, b, a prints a, b, a.
            if (text != _lastText)
            {
                HasAnything = true;
                _log.AppendLine(text);
                _lastText = text;
            }
        }

        public string LastMessage => _lastText;
        
        public void Wipe()
        {
            HasAnything = false;
            _lastText = "";
            _log.Clear();
        }

        public bool HasAnything { get; private set; }
    }
}
