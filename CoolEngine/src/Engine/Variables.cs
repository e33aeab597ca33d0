/*
 * Console-style string variables. Each registered name gets a container, a setter, and a command
 * registered with CommandParser: with no arguments the command reads the value, and with one
 * argument it writes it. Variables are registered by hand, or found by reflection on public static
 * properties marked with BoundVariableAttribute, whose values then go through the property.
 * GetVariable and SetVariable reach the same containers by name. A separate dictionary stores GUI
 * controls by name.
 */
using System;
using System.Collections.Generic;
using CoolEngine.Gui;

namespace CoolEngine.Engine
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BoundVariableAttribute : Attribute
    {
        /// <summary>
        /// Becomes the variable and command name; the parameterless constructor leaves both
        /// properties null unless they are set where the attribute is applied.
        /// </summary>
        public string VariableName { get; set; }
        public string DefaultValue { get; set; }

        public BoundVariableAttribute()
        {
        }

        public BoundVariableAttribute(string variableName, string defaultValue)
        {
            this.VariableName = variableName;
            this.DefaultValue = defaultValue;
        }
    }

    public static class Variables
    {
        /// <summary>
        /// Keyed by variable name; RegisterVariable uses Add, so each name can be registered only
        /// once.
        /// </summary>
        private static Dictionary<string, VariableDataContainer> variables = new Dictionary<string,VariableDataContainer>();
        private static Dictionary<string, GuiControl> controls = new Dictionary<string, GuiControl>();
        private static Dictionary<string, Action<string>> setters = new Dictionary<string, Action<string>>();

        public static void ScanForBoundVariables()
        {
            ScanForBoundVariables(AppDomain.CurrentDomain.GetAssemblies());
        }

        public static void ScanForBoundVariables(System.Reflection.Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    // Only public static properties are scanned, because the delegates below are
                    // created with no target object.
                    foreach (var property in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                    {
                        var attributes = property.GetCustomAttributes(typeof(BoundVariableAttribute), false);
                        foreach (var attribute in attributes)
                        {
                            var vaAttribute = (BoundVariableAttribute)attribute;
                            // The last argument makes CreateDelegate throw on a mismatch, so a
                            // bound property must be a string with a set accessor.
                            var setDelegate = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), property.GetSetMethod(true), true);
                            // The container is ignored here: a property-bound variable keeps its
                            // value in the property itself.
                            Action<string, VariableDataContainer> setter = (data, container) => setDelegate(data);
                            var getDelegate = (Func<string>)Delegate.CreateDelegate(typeof(Func<string>), null, property.GetGetMethod(true), true);
                            Func<VariableDataContainer, string> getter = (container) => getDelegate();

                            // DefaultValue only goes into the container; the property itself is
                            // not assigned it here.
                            RegisterVariable(vaAttribute.VariableName, vaAttribute.DefaultValue,
                                             null,
                                             setter,
                                             getter);
                        }
                    }
                }
            }
        }

        public static void RegisterControl(string name, GuiControl control)
        {
            // Add throws on a duplicate name, and GetControl throws KeyNotFoundException for an
            // unknown one.
            controls.Add(name, control);
        }

        public static GuiControl GetControl(string name)
        {
            return controls[name];
        }

        public static void RegisterVariable(string name, string defaultData)
        {
            // Goes through the three-argument overload with a null validityCheck, so any string is
            // accepted.
            RegisterVariable(name, defaultData, null);
        }

        public static void RegisterVariable(string name, string defaultData, Func<string, string> validityCheck, Action<string, VariableDataContainer> setter, Func<VariableDataContainer, string> getter)
        {
            // One container is shared by the command closure, the setters entry and the variables
            // entry, so all three see the same Data.
            VariableDataContainer container = new VariableDataContainer(defaultData);
            Func<string[], string> execute;
            if (validityCheck == null)
            {
                // The argument count picks the action. For example, ["5"] stores "5" and returns
                // null, [] returns getter(container), and two or more arguments throw.
                execute = (args) =>
                {
                    if (args.Length == 1)
                    {
                        // Written before the setter, so even a custom setter leaves the raw string
                        // in the container.
                        container.Data = args[0];
                        setter(args[0], container);
                        return null;
                    }else if (args.Length == 0)
                    {
                        return getter(container);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("args", "Can't have more than one argument.");
                    }
                };
            }
            else
            {
                execute = (args) =>
                {
                    if (args.Length == 1)
                    {
                        string value = args[0];
                        // A null or empty result means the value is valid; any other string
                        // becomes the ArgumentException message.
                        string error = validityCheck(value);
                        if (string.IsNullOrEmpty(error))
                        {
                            // Only the setter writes on this path; with the default setter from
                            // the three-argument overload, that still updates the container.
                            setter(args[0], container);
                            return null;
                        }

                        throw new ArgumentException(error);
                    }

                    if (args.Length == 0)
                    {
                        return getter(container);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("args", "Can't have more than one argument.");
                    }
                };
            }

            // variables.Add throws on a duplicate before anything else changes, so an earlier
            // registration under that name is left intact.
            variables.Add(name, container);
            setters.Add(name, data => setter(data, container));

            // The name is both the command's name and its key in CommandParser, and the help text
            // is formatted with InstalledUICulture.
            Command setCommand = new Command(name, String.Format(System.Globalization.CultureInfo.InstalledUICulture, "Gets or sets the {0} variable.", name), null, execute);
            CommandParser.RegisterCommand(name, setCommand);
        }

        /// <summary>
        /// A mutable reference holder, so closures and the dictionary share one value.
        /// </summary>
        public class VariableDataContainer
        {
            public VariableDataContainer(string data)
            {
                Data = data;
            }
            
            public string Data { get; set; }
        }

        public static void RegisterVariable(string name, string defaultData, Func<string, string> validityCheck)
        {
            // The default setter and getter just write and read the container.
            RegisterVariable(name, defaultData, 
                validityCheck, 
                (string data, VariableDataContainer container) => container.Data = data, 
                (VariableDataContainer container) => container.Data);
        }

        /// <summary>
        /// Reads the container directly. Property-bound variables do not see a change made to the
        /// property itself here, and an unknown name throws KeyNotFoundException.
        /// </summary>
        public static string GetVariable(string name)
        {
            return Variables.variables[name].Data;
        }

        public static void SetVariable(string name, string data)
        {
            // No validityCheck runs on this path, and an unknown name throws KeyNotFoundException
            // before the setter is reached.
            Variables.variables[name].Data = data;
            // The variable's own setter, so a property-bound variable changes its property too.
            Variables.setters[name](data);
        }
    }
}
