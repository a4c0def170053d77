/*
 * Console helpers: one re-prompts until a caller-supplied parser succeeds, the other blocks until
 * a line is entered.
 */
using System;

namespace SeltaVel.Core.Misc
{
    public static class DataInput
    {
        public static T ReadUserInput<T>(string prompt, Func<string, T> fnParse, bool displayResultOfParse=false)
        {
            T result=default(T);
            while (true)
            {
                Console.Write(prompt);
                // Any exception thrown by fnParse is caught, so the only way out of the loop is a
                // parse that returns normally.
                try
                {
                    result = fnParse(Console.ReadLine());
                    if(displayResultOfParse)Console.WriteLine("You entered {0}- thanks.\n", result);
                    break;
                }
                catch
                {
                    Console.WriteLine("Parse failed- try again");
                }
            }
            return result;
        }
        public static void Wait(string prompt)
        {
            Console.Write(prompt);
            Console.ReadLine();

        }

    }
}
