/*
 * Finds the source text of a type or named member by scanning .cs files under a repository folder
 * located relative to the working directory. Find lists the files with the given name, then
 * SearchFile scans each one for the first line containing the search text. It copies the
 * brace-delimited body that follows, with indentation trimmed. The repository root is worked out
 * once in the static constructor and is publicly writable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SeltaVel.DocWriting
{
    public static class CodeFinder
    {
        public static string RepoDirectory;

        /// <summary>
        /// Drops the generic arity suffix after the backtick, so List`1 becomes List.
        /// </summary>
        public static string NicksName(this Type T) => T.Name.Split('`').FirstOrDefault();

        static CodeFinder()
        {
            string workingFolder = Path.GetFullPath(".");
            // Goes up three levels from the working folder, and one level more if that lands in a
            // folder named Sensitive.
            string folder = Path.GetFullPath(workingFolder + "/../../../");
            string folderName = new DirectoryInfo(folder).Name;
            if (folderName == "Sensitive")
                folder = Path.GetFullPath(folder + "../");

            RepoDirectory = folder;
        }

        public static string Find(Type t)
        {
            string typeName = NicksName(t);
            // Searches for a file named after the type, using the type name as the search text.
            return Find($"{typeName}.cs", typeName);
        }

        public static string Find(string fileName, string methodName)
        {
            // Searches recursively. It throws when no file has the name, and also when no matching
            // file contains the text.
            string[] matchingFiles = Directory.GetFiles(RepoDirectory, fileName, SearchOption.AllDirectories);

            if (matchingFiles.Length == 0)
                throw new Exception($"Did not find any files matching the name {fileName}");

            for (int i = 0; i < matchingFiles.Length; i++)
                if (SearchFile(matchingFiles[i], methodName, out string contents))
                    return contents;

            throw new Exception($"Did not find any TEXT matching the search query {methodName}");
        }

        static bool SearchFile(string file, string methodName, out string methodContents)
        {
            List<string> lines = new List<string>();

            string[] contents = File.ReadAllLines(file);

            int indentcount = -1;

            bool startedMeter = false;
            int bracketmeter = 0;

            bool startedWritingmeter = false;

            for (int i = 0; i < contents.Length; i++)
            {
                string codeLine = contents[i];

                //Start the search
                if (!startedMeter && codeLine.Contains(methodName))
                {
                    startedMeter = true;

                    // The matching line itself is never copied, and any braces on it are not
                    // counted.
                    continue;
                }


                if (!startedMeter)
                    continue;


                // The trim width comes from the first line after the match. It counts every space
                // in that line, not only leading ones, and adds three, so "    {" gives 7.
                if(indentcount == -1)
                {
                    indentcount = 0;
                    for (int j = 0; j < codeLine.Length; j++)
                    {
                        if(codeLine[j] == ' ')
                        {
                            indentcount++;
                        }
                    }

                    indentcount += 3;
                }

                // Closing braces are subtracted before opening ones are added, so a line like "}
                // else {" leaves the count unchanged.
                bracketmeter -= codeLine.Count(t => t == '}');
                bracketmeter += codeLine.Count(t => t == '{');

                // Once copying has begun, the line that brings the count back to zero or below
                // ends the scan and is not copied, so the body's closing brace is left out.
                if (startedWritingmeter && bracketmeter <= 0)
                    break;

                if (startedWritingmeter)
                {
                    // Lines no longer than the trim width, such as blank ones, are kept whole.
                    if (indentcount > 0 && indentcount < codeLine.Length)
                        codeLine = codeLine.Substring(indentcount);

                    lines.Add(codeLine);
                }

                // Copying starts from the line after the one that first opens a brace, so that
                // opening line is excluded too.
                if (bracketmeter > 0)
                    startedWritingmeter = true;
            }

            // Only a file with no matching line reports failure. A match with no body still
            // succeeds with an empty string.
            if(!startedMeter)
            {
                methodContents = "";
                return false;
            }

            methodContents = "";
            // Joins the lines with newlines and leaves no trailing newline.
            for (int i = 0; i < lines.Count; i++)
            {
                if (i < lines.Count- 1)
                    methodContents = $"{methodContents}{lines[i]}\n";
                else
                    methodContents = $"{methodContents}{lines[i]}";
            }

            return true;
        }

    }
}
