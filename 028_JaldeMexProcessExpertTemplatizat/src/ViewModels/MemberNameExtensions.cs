using System;
using System.Linq.Expressions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The name of the member a lambda on a view model reads (vm => vm.IsOptimized), for its
    /// change notices.
    /// </summary>
    public static class MemberNameExtensions
    {
        public static string GetMemberName<T, TResult>(this T sender, Expression<Func<T, TResult>> member)
        {
            var unary = member.Body as UnaryExpression;
            var body = (unary != null ? unary.Operand : member.Body) as MemberExpression;
            return body == null ? null : body.Member.Name;
        }
    }
}
