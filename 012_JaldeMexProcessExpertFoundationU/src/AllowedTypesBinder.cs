namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Lets a BinaryFormatter read a file only into the types such files hold; any other type named
    /// in the file is refused. Versions of the assemblies are not compared.
    /// </summary>
    public sealed class AllowedTypesBinder : SerializationBinder
    {
        private readonly HashSet<string> allowedTypes;
        private readonly string fileDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="AllowedTypesBinder"/> class.
        /// </summary>
        /// <param name="fileDescription">The kind of file read, as the refusal names it.</param>
        /// <param name="allowedTypes">The types such files hold.</param>
        public AllowedTypesBinder(string fileDescription, params Type[] allowedTypes)
        {
            this.fileDescription = fileDescription;
            this.allowedTypes = new HashSet<string>(allowedTypes.Select(t => WithoutVersions(t.AssemblyQualifiedName)));
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            if (!this.allowedTypes.Contains(WithoutVersions(typeName + ", " + assemblyName)))
            {
                throw new SerializationException(string.Format(CultureInfo.InvariantCulture, "The type {0} is not allowed in {1}.", typeName, this.fileDescription));
            }

            // Null lets the formatter bind the allowed type as it always has.
            return null;
        }

        private static string WithoutVersions(string name)
        {
            return Regex.Replace(name, @", (?:Version|Culture|PublicKeyToken)=[^,\]]*", string.Empty);
        }
    }
}
