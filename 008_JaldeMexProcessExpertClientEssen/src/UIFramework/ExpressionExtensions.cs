using System;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Names the property a lambda expression reads, for property change notifications.
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// Gets the name of the property the expression reads, e.g. () => this.IsLoading.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            return PropertyExpressionHelper.GetPropertyName(propertyExpression);
        }
    }
}
