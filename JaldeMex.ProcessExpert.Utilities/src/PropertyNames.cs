using System;
using System.Linq.Expressions;

namespace JaldeMex.ProcessExpert.Utilities
{
    /// <summary>
    /// The name of the property an expression reads, for property change notifications.
    /// </summary>
    public static class ViewModelHelpers
    {
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            return PropertyNameExtractor.MemberName(property.Body);
        }
    }

    /// <summary>
    /// The name of the property a lambda on an object of type T reads (vm => vm.IsExpanded).
    /// </summary>
    public static class PropertyNameExtractor
    {
        public static string GetPropertyName<T>(Expression<Func<T, object>> property)
        {
            return MemberName(property.Body);
        }

        internal static string MemberName(Expression body)
        {
            var unary = body as UnaryExpression;
            var member = (unary != null ? unary.Operand : body) as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a property.", "body");
            }

            return member.Member.Name;
        }
    }
}
