using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using System.Text;

namespace obmevex.database
{
    /// <summary>
    /// 动态实体: C# source of an entity class from an EntitiesGen, compiled with Roslyn.
    /// </summary>
    public class SyntaxTreeHelper
    {
        /// <summary>
        /// 类代码: one auto-property per PropertyGen, named by its column (the name the table sync
        /// matches); value types are nullable where the column is.
        /// </summary>
        public static string GetClassString(EntitiesGen genentity)
        {
            var sb = new StringBuilder("using System;\nnamespace " + genentity.NameSpace + "\n{\n    public class " + genentity.ClassName + "\n    {\n");
            foreach (var item in genentity.PropertyGens)
            {
                string type = item.IsNullable && item.Type != "string" && item.Type != "byte[]" ? item.Type + "?" : item.Type;
                sb.Append("        public " + type + " " + item.DbColumnName + " { get; set; }\n");
            }
            return sb.Append("    }\n}\n").ToString();
        }

        /// <summary>
        /// 编译类代码 and returns its class named className; compile errors are thrown.
        /// </summary>
        public static Type GetModelTypeByClass(string classString, string className)
        {
            var references = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator).Select(p => MetadataReference.CreateFromFile(p));
            var compilation = CSharpCompilation.Create("Dynamic" + Guid.NewGuid().ToString("N"), new[] { CSharpSyntaxTree.ParseText(classString) },
                references, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            using (var stream = new MemoryStream())
            {
                var result = compilation.Emit(stream);
                if (!result.Success)
                {
                    throw new Exception(string.Join(Environment.NewLine, result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error)));
                }
                stream.Position = 0;
                return AssemblyLoadContext.Default.LoadFromStream(stream).GetTypes().First(t => t.Name == className);
            }
        }
    }
}
