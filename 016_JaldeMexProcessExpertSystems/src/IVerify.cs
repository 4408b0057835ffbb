/*
 * Generic contract over a reference type T: VerifyPassword takes and returns a List<T>,
 * CollectData yields string key/value pairs, and ForgotPassword maps one T to another T.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Systems
{
    public interface IVerify<T> where T : class
    {
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        List<T> VerifyPassword(List<T> dataList);

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "OK")]
        List<KeyValuePair<string, string>> CollectData();

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "OK")]
        T ForgotPassword(T engineInformation);
    }
}
