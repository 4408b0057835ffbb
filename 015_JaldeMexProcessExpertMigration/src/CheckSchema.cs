/*
 * Reports persistent fields whose target type and declaring type disagree on Registry.IsShared. It
 * checks every assembly loaded in the current AppDomain that carries DataAssembly. The walk goes
 * assembly, then modules, then types, then declared instance fields, filtering out what doesn't
 * apply at each level. Each mismatch is written to the console and the logger as
 * "DeclaringType:FieldName". Nothing is changed, and Execute returns true whatever is found.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Reflection;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Migration
{
    [Export(typeof(Command))]
    public class CheckSchema : Migrate
    {
        #region Overrides of Command

        public override HelpInfo Help()
        {
            return new HelpInfo("Validate schema");
        }

        public override bool Execute(string[] args)
        {
            Validate();
            return true;
        }

        /// <summary>
        /// Only assemblies already loaded when the command runs are checked.
        /// </summary>
        private void Validate()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                Validate(assembly);
        }

        private void Validate(Assembly assembly)
        {
            if (!assembly.IsDefined(typeof (DataAssembly), true))
                return;

            foreach (var module in assembly.GetModules(false))
                Validate(module);
        }

        private static void Validate(Module module)
        {
            foreach (var type in module.GetTypes())
                Validate(type);
        }

        private static void Validate(Type type)
        {
            if (type.IsInterface || !Registry.IsPersistable(type))
                return;

            // DeclaredOnly means inherited fields are checked only when their own declaring type
            // is visited.
            foreach (var field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                Validate(field);
        }

        private static void Validate(FieldInfo field)
        {
            if (field.GetCustomAttributes(typeof (PersistentAttribute), true).Length == 0) 
                return;

            // For a generic field type the first type argument is judged instead, so a field of
            // List<T> is checked against T.
            var target = field.FieldType.IsGenericType ? field.FieldType.GetGenericArguments()[0] : field.FieldType;
            if (!Registry.IsPersistable(target))
                return;

            if (Registry.IsShared(target) != Registry.IsShared(field.DeclaringType))
                ConsoleManager.WriteToConsole(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", field.DeclaringType.ToString(), 
                    field.Name.Split(new[] {'<', '>'}, StringSplitOptions.RemoveEmptyEntries)[0]), 
                       SvcExecutionContext.Current.ServiceHub.Logger);
        }

        #endregion
    }
}
