/*
 * Small reflection and string helpers: a run of spaces, reading a named property of any object,
 * and turning a property lambda into its member name.
 */
namespace JaldeMex.ProcessExpert.Core
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;

    public static class Utils
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Types name is required for better code readability.")]
        public static string Whitespaces(int repeatCount)
        {
            // Whitespaces(3) gives "   " and 0 gives an empty string; a negative count makes
            // Append throw ArgumentOutOfRangeException.
            var builder = new StringBuilder();
            builder.Append(' ', repeatCount);
            return builder.ToString();
        }

        public static string GetIdentifier(this object item)
        {
            // Reads a public property named "Identifier" by reflection, so it works on any type
            // that has one; a null item or a missing property yields null rather than an
            // exception.
            object propValue = item.GetPropertyValue("Identifier");
            return propValue != null ? propValue.ToString() : null;
        }

        public static object GetPropertyValue(this object item, string propName)
        {
            if (item == null)
            {
                return null;
            }

            PropertyInfo property = item.GetType().GetProperty(propName);
            return property != null ? property.GetValue(item) : null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Passing LambdaExpression as argument is making method API cumbersome")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "OK")]
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // For () => tank.Name the body is a member access and "Name" is returned; a body that
            // is a method call or a constant is rejected.
            var body = propertyExpression.Body as MemberExpression;
            if (body == null)
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            return body.Member.Name;
        }
    }
}
