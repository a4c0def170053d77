using System;
using System.CodeDom.Compiler;
using System.IO;
using Newtonsoft.Json;
using SeltaVel.Core.Compilation;
using Xunit;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// Job 4: C# source built by ClassCode, compiled at run time by CodeCompilation (CodeDom runs
    /// Mono's C# compiler) and run, in this domain or in a sandbox domain.
    /// </summary>
    public class CompilationTests : FilesWorld
    {
        [Fact]
        public void SnippetCompiledInMemoryReturnsItsValue()
        {
            var code = new ClassCode("Snippet");
            code.MakeMethod("Area", "int width, int height", "int", "return width * height;");
            var compilation = new CodeCompilation(Path.Combine(Dir, "snippet.dll"), OutputType.Dll, Location.Memory);

            CompilerResults results = compilation.CompileCode(code.Finish());

            Assert.Empty(results.Errors);
            Type type = results.CompiledAssembly.GetType("Snippet");
            Assert.Equal(42, type.GetMethod("Area").Invoke(Activator.CreateInstance(type), new object[] { 6, 7 }));
        }

        /// <summary>
        /// Built to disk, the output gets its references copied beside it, so a sandbox domain can
        /// load it from there and call it; the call runs in that domain.
        /// </summary>
        [Fact]
        public void SnippetCompiledToDiskRunsInASandboxDomain()
        {
            string output = PathIn("out/snippet.dll");
            var code = new ClassCode("Snippet");
            code.MakeMethod("Pair", "int a, int b", "string",
                "return System.AppDomain.CurrentDomain.FriendlyName + Newtonsoft.Json.JsonConvert.SerializeObject(new[] { a, b });");
            var compilation = new CodeCompilation(output, OutputType.Dll, Location.Disk);
            compilation.AddAssemblyReference(typeof(JsonConvert).Assembly.Location);
            // Named only, found by the compiler: there is nothing to copy beside the output.
            compilation.AddAssemblyReference("System.dll");

            CompilerResults results = compilation.CompileCode(code.Finish());

            Assert.Empty(results.Errors);
            Assert.True(File.Exists(output));
            Assert.True(File.Exists(Path.Combine(Dir, "out", "Newtonsoft.Json.dll")));

            AppDomain domain = MakeDomain.MakeThisDomain("snippets");
            try
            {
                Sandboxer sandboxer = MakeDomain.CreateSandboxer(domain);
                sandboxer.LoadDodgyAssembly(output);
                sandboxer.MakeClassGetMethod("Snippet", "Pair");
                Assert.Equal("snippets[6,7]", sandboxer.GetReturn(6, 7));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void CodeThatDoesNotCompileReportsErrorsAndWritesNothing()
        {
            string output = PathIn("bad/snippet.dll");
            var code = new ClassCode("Snippet");
            code.MakeMethod("Broken", "", "int", "return \"text\";");
            var compilation = new CodeCompilation(output, OutputType.Dll, Location.Disk);
            compilation.AddAssemblyReference(typeof(JsonConvert).Assembly.Location);

            CompilerResults results = compilation.CompileCode(code.Finish());

            Assert.True(results.Errors.HasErrors);
            Assert.Equal("CS0029", results.Errors[0].ErrorNumber);
            Assert.Empty(Directory.GetFiles(Path.Combine(Dir, "bad")));
        }
    }
}
