/*
 * Reads and adds custom SOAP headers on the current WCF operation's incoming or outgoing messages,
 * always under the namespace in WcfMessageHeaderNames. Reads return default(T) when the header is
 * absent, when no operation context exists, or when the content cannot be converted. The add call
 * silently keeps an existing header. The #define keeps the SuppressMessage attributes, which are
 * compiled only when CODE_ANALYSIS is defined.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class WcfHeaderHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok here")]
        public static T GetHeaderValue<T>(string identifier)
        {

            try
            {
                var headers = OperationContext.Current.IncomingMessageHeaders;
                var index = headers.FindHeader(identifier, WcfMessageHeaderNames.Namespace);
                if (index >= 0)
                {
                    var reader = headers.GetReaderAtHeader(index);
                    // ReadElementContentAs converts the header text to T. A failed conversion is
                    // caught below, so a caller cannot tell a bad or missing header from one
                    // holding default(T), for example 0 for int.
                    var result = (T)reader.ReadElementContentAs(typeof(T), null);
                    reader.Close();
                    return result;
                }
            }
            catch (Exception)
            {
                return default(T);
            }

            return default(T);

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok here")]
        public static T GetOutHeaderValue<T>(string identifier)
        {

            try
            {
                var headers = OperationContext.Current.OutgoingMessageHeaders;
                var index = headers.FindHeader(identifier, WcfMessageHeaderNames.Namespace);
                if (index >= 0)
                {
                    var reader = headers.GetReaderAtHeader(index);
                    var result = (T)reader.ReadElementContentAs(typeof(T), null);
                    reader.Close();
                    return result;
                }
            }
            catch (Exception)
            {
                return default(T);
            }

            return default(T);

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok here")]
        public static void AddOutHeaderValue(string identifier, object value)
        {

            try
            {
                var headers = OperationContext.Current.OutgoingMessageHeaders;
                var index = headers.FindHeader(identifier, WcfMessageHeaderNames.Namespace);
                // An existing header is left as it is: adding "x" with 1 and then with 2 keeps 1.
                if (index < 0)
                {
                    // CreateHeader serializes value with DataContractSerializer.
                    var header = MessageHeader.CreateHeader(identifier, WcfMessageHeaderNames.Namespace, value);
                    headers.Add(header);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
