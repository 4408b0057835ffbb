/*
 * Server exception that carries a failed tool command result: the message is taken from the
 * result's Error and the whole result stays reachable through Result. A null result throws
 * NullReferenceException while reading Error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.VmEssentials.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "ok here")]
    public class ExecuteException : ServerException
    {
        public ToolCommandResultBase Result { get; private set; }

        public ExecuteException(ToolCommandResultBase result)
            : base(result.Error)
        {
            Result = result;
        }
    }
}
