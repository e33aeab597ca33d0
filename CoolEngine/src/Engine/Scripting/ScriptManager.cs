using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Scripting.Hosting;
using IronPython.Hosting;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace CoolEngine.Engine.Scripting
{
    /// <summary>
    /// Owns the single Python engine and the shared scope that all generated glue code and
    /// published modules run in.
    /// </summary>
    public static class ScriptManager
    {
        private static ScriptEngine engine;

        public static ScriptEngine Engine
        {
            get { return ScriptManager.engine; }
            private set { ScriptManager.engine = value; }
        }

        /// <summary>
        /// This field MUST REMAIN or the GC will delete it!!!
        /// </summary>
        private static Microsoft.Scripting.Hosting.CompiledCode scopeCode;

        private static ContentManager content;
        private static string scopeString;
        private static ScriptScope scope;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ScriptManager()
        {
            Engine = Python.CreateEngine();
            // All glue functions and published modules are executed into this one scope.
            scope = Engine.CreateScope();
        }

        /// <summary>
        /// Must run before anything that loads modules, because the content manager is taken from
        /// the game here.
        /// </summary>
        public static void SetUpScripts(CoolGame game)
        {
            content = game.Content;
            PublishModules();
        }

        private static void PublishModules()
        {
            LoadAndPublishModule("Script");
            LoadAndPublishModule("Camera");
        }

        /// <summary>
        /// Expects a compiled PythonSourceFile under the Scripts content folder, which supplies
        /// both the module name and its source.
        /// </summary>
        private static void LoadAndPublishModule(string file)
        {
            PythonSourceFile source = content.Load<PythonSourceFile>("Scripts\\" + file);
            PublishModule(source.Module, source.Text);
        }

        /// <summary>
        /// The source and name go in as temporary scope variables read by the ImportNewModule
        /// script, then are removed so they do not leak into the shared scope.
        /// </summary>
        private static void PublishModule(string name, string text)
        {
            // Windows line endings are normalised first.
            scope.SetVariable("moduleSource", text.Replace(Environment.NewLine, "\n"));
            scope.SetVariable("moduleName", name);
            Engine.CreateScriptSourceFromString(Resources.ImportNewModule, Microsoft.Scripting.SourceCodeKind.Statements).Execute(scope);
            scope.RemoveVariable("moduleSource");
            scope.RemoveVariable("moduleName");
        }

        private static ScriptSource CreateScriptSourceFromContent(string file, string module)
        {
            var text = content.Load<string>(file);
            return Engine.CreateScriptSourceFromString(text, module, Microsoft.Scripting.SourceCodeKind.InteractiveCode);
        }

        /*
         * Goes through the given assemblies, looking for classes and methods
         * that are marked as bound to python, and dynamically creates a module
         * with the appropriately bound methods.  This is done so that we can use
         * a mix of IronPython and native .NET functions in core game scripts without
         * having to mark all of the native functions by hand.
         */
        public static void SearchForBoundFunctions(IEnumerable<Assembly> assemblies)
        {
            //we use this to add all the class references, since we need to
            //have full namespaced class definitions in order to actually call
            //any methods in the classes
            var builder = new StringBuilder();
            builder.AppendLine("import clr");

            //the Dictionary is keyed on the module the bound method is intended to
            //go in; this allows us to use a single pool for the classes/methods that
            //we actually find from the reflections search, while still allowing them
            //to go into multiple modules
            var allBoundMethods = new Dictionary<string, List<MethodAndPythonMethodAttribute>>();

            //find all the members
            foreach (Assembly assembly in assemblies)
            {
                // The assembly reference is emitted only once per assembly, and only if it has at
                // least one marked method.
                bool first = true;
                foreach (var type in assembly.GetTypes())
                {
                    foreach (var method in type.GetMethods())
                    {
                        // One method may carry several attributes and so be published under
                        // several names or modules.
                        var attributes = method.GetCustomAttributes(typeof(PythonMethodAttribute), false).Cast<PythonMethodAttribute>().ToArray();

                        if (first && attributes.Length > 0)
                        {
                            AppendAssemblyImport(builder, assembly);
                            first = false;
                        }

                        foreach (var attribute in attributes)
                        {
                            //if the module is null, then we want all the modules to have this function; otherwise
                            //we want to sort it into the correct module pool
                            if (attribute.Module == null)
                            {
                                AppendGlueMethod(builder, type, method, attribute);
                            }
                            else
                            {
                                // Methods sharing a module name are grouped here, across all
                                // assemblies, and published together.
                                if (!allBoundMethods.ContainsKey(attribute.Module))
                                {
                                    allBoundMethods.Add(attribute.Module, new List<MethodAndPythonMethodAttribute>());
                                }

                                var moduleList = allBoundMethods[attribute.Module];
                                moduleList.Add(new MethodAndPythonMethodAttribute() { Attribute = attribute, Info = method });
                            }
                        }
                    }
                }
            }

            //go through and create all the modules and publish them when we're done
            PublishBoundModules(allBoundMethods);

            //get the glue (as compiled code) to the scope
            scopeString = builder.ToString();
            // The compiled code is kept in a static field so it stays referenced after execution.
            scopeCode = Engine.CreateScriptSourceFromString(scopeString, Microsoft.Scripting.SourceCodeKind.Statements).Compile();
            scopeCode.Execute(scope);
        }

        /// <summary>
        /// Each module gets its own script with one clr.AddReference per distinct assembly,
        /// followed by a def per method.
        /// </summary>
        private static void PublishBoundModules(Dictionary<string, List<MethodAndPythonMethodAttribute>> modules)
        {
            foreach (var module in modules)
            {
                var builder = new StringBuilder();
                builder.AppendLine("import clr");
                var visited = new List<Assembly>();

                foreach (var function in module.Value)
                {
                    if (!visited.Contains(function.Info.DeclaringType.Assembly))
                    {
                        visited.Add(function.Info.DeclaringType.Assembly);
                        AppendAssemblyImport(builder, function.Info.DeclaringType.Assembly);
                    }

                    AppendGlueMethod(builder, function.Info.DeclaringType, function.Info, function.Attribute);
                }

                PublishModule(module.Key, builder.ToString());
            }
        }

        /// <summary>
        /// Writes a Python def that imports the declaring type and forwards its arguments by
        /// position. For randomIntOneParam this gives "def randomIntOneParam(i):", then "from
        /// CoolEngine.Engine.Scripting import TestOfBoundPythonMethods", then "return
        /// TestOfBoundPythonMethods.RandomInt(i)".
        /// </summary>
        private static void AppendGlueMethod(StringBuilder builder, Type type, MethodInfo method, PythonMethodAttribute attribute)
        {
            builder.Append("def ");
            builder.Append(attribute.Name);
            var parameters = method.GetParameters();
            GenerateParameterString(builder, parameters);
            builder.AppendLine(":");

            builder.Append("    ");
            EmitNamespaceImport(builder, type);

            builder.Append("    ");
            // A void method gets no return, so the Python function returns None.
            if (method.ReturnType != typeof(void))
            {
                builder.Append("return ");
            }

            builder.Append(type.Name);
            builder.Append('.');
            builder.Append(method.Name);
            GenerateParameterString(builder, parameters);
            builder.AppendLine("");
        }

        private static void AppendAssemblyImport(StringBuilder builder, Assembly assembly)
        {
            builder.Append("clr.AddReference(\"");
            builder.Append(assembly.GetName().Name);
            builder.AppendLine("\")");
        }

        private static void EmitNamespaceImport(StringBuilder builder, Type type)
        {
            builder.Append("from ");
            builder.Append(type.Namespace);
            builder.Append(" import ");
            builder.AppendLine(type.Name);
        }

        /// <summary>
        /// Writes the parameter names comma separated in parentheses, "()" when there are none and
        /// "(i, j, k)" for three.
        /// </summary>
        private static void GenerateParameterString(StringBuilder builder, ParameterInfo[] parameters)
        {
            builder.Append('(');

            for (int i = 0; i < parameters.Length - 1; i++)
            {
                builder.Append(parameters[i].Name);
                builder.Append(", ");
            }

            if (parameters.Length > 0)
            {
                builder.Append(parameters[parameters.Length - 1].Name);
            }

            builder.Append(')');
        }

        /// <summary>
        /// Only assemblies marked with ContainsBoundPythonCommands are searched.
        /// </summary>
        public static void SearchForBoundFunctions()
        {
            SearchForBoundFunctions(AppDomain.CurrentDomain.GetAssemblies().
                                    Where(assm => assm.GetCustomAttributes(typeof(ContainsBoundPythonCommands), false).Length > 0));
        }

        private struct MethodAndPythonMethodAttribute
        {
            public PythonMethodAttribute Attribute;
            public MethodInfo Info;
        }
    }
}
