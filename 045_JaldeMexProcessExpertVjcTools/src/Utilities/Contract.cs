/*
 * Guard helpers that throw a caller-chosen exception type when a condition is false.
 */
using System;
using System.Diagnostics;

namespace JaldeMex.ProcessExpert.Vjc.Tools.Utilities
{
   internal static class Contract
   {
      [DebuggerStepThrough()]
      public static void Requires<T>( bool condition, string message = null ) where T : Exception, new()
      {
         if( condition == false )
         {
            T exception = message == null ? new T() : (T) Activator.CreateInstance( typeof( T ), new object[] { message } );
            throw exception;
         }
      }

      /// <summary>
      /// Calls are compiled out unless DEBUG is defined; in debug builds a false condition throws
      /// InvalidOperationException with no message.
      /// </summary>
      [Conditional( "DEBUG" )]
      public static void Assume( bool condition )
      {
         Requires<InvalidOperationException>( condition );
      }
   }
}
