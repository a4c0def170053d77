/*
 * Compiles C# source text with the CodeDOM C# provider into an executable or library, on disk or
 * in memory, as chosen in the constructor. References are added before CompileCode, which writes
 * any errors or a completion line to the console and returns the compiler results in both cases.
 */
using System.CodeDom.Compiler;
using System.IO;
using System;
using Microsoft.CSharp;

namespace SeltaVel.Core.Compilation
{
    public class CodeCompilation
    {
        private readonly CSharpCodeProvider _codeProvider;

        private readonly CompilerParameters _parameters;

        public CodeCompilation(string outputFileName, OutputType type, Location location)
        {
            _codeProvider = new CSharpCodeProvider();
            _parameters = new CompilerParameters();
            _parameters.GenerateExecutable = type == OutputType.Exe;
            _parameters.OutputAssembly = outputFileName;
			_parameters.GenerateInMemory = location == Location.Memory;
        }

        public void AddAssemblyReference(string dllPath)
        {
            _parameters.ReferencedAssemblies.Add(dllPath);
        }

        public CompilerResults CompileCode(string code)
        {
            CompilerResults results = _codeProvider.CompileAssemblyFromSource(_parameters, code);
            if (results.Errors.Count > 0)
            {
                string errors = "";
                foreach (CompilerError error in results.Errors)
                {
                    // Each error contributes its line, error number and message, followed by a
                    // blank line.
                    errors += "Line number " + error.Line +
                              ", Error Number: " + error.ErrorNumber +
                              ", '" + error.ErrorText + ";" +
                              Environment.NewLine + Environment.NewLine;
                }

                Console.WriteLine(errors);
            }
            else
            {
                Console.WriteLine("Done!");

                // Runs only for an on-disk build; a reference is copied only when its path names
                // an existing file, so references not given as file paths are skipped, and earlier
                // copies are overwritten.
                if (_parameters.GenerateInMemory == false)
                {
                    var directory = Path.GetDirectoryName(_parameters.OutputAssembly);

                    // The referenced assemblies are copied into the same directory as the output assembly
                    foreach (var dependencyPath in _parameters.ReferencedAssemblies)
                    {
                        var outputPath = Path.Combine(directory, Path.GetFileName(dependencyPath));
                        if (File.Exists(dependencyPath))
                            File.Copy(dependencyPath, outputPath, true);
                    }
                }
            }
            return results;
        }
    }
}
