namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using JaldeMex.ProcessExpert.FoundationUtils.Resource;

    /// <summary>
    /// PropertyExpressionHelper provides a mechanism to get a list of properties names in the form of Expression objects.
    /// </summary>
    /// <remarks>For properties with non-existent getter, exception is thrown.</remarks>
    public static class PropertyExpressionHelper
    {
        /// <summary>
        /// Gets the property name.
        /// </summary>
        /// <typeparam name="T">Generic parameter type.</typeparam>
        /// <param name="propertyExpression">Lambda expression containing property list.</param>
        /// <returns>String containing list of property.</returns>
        /// <exception cref="ArgumentException">If input parameter contains invalid expression.</exception>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Passing LambdaExpression as argument is making method API cumbersome")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Suppression is OK, Passing LambdaExpression as argument is making method API cumbersome")]
        public static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // Only a direct member access body is accepted, e.g. () => this.Speed. A boxing
            // conversion, such as a value-type property behind object, gives a UnaryExpression and
            // throws.
            MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException(GlobalResources.PropertyExpressionNotFoundMessage);
            }

            // This is the member's own name without its owner, so fields are accepted as well as
            // properties.
            return memberExpression.Member.Name;
        }
    }
}
