/*
 * Declares user32 entry points that take a raw window handle and either bring that window to the
 * foreground or change how it is shown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
   internal static class NativeMethods
   {
      /// <summary>
      /// The native four-byte BOOL result is marshaled to a managed bool, so true means the
      /// foreground change succeeded.
      /// </summary>
      [DllImport( "USER32.DLL" )]
      [return: MarshalAs( UnmanagedType.Bool )]
      [SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Wnd", Justification = "Reviewed. Suppression is OK here." )]
      [SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "h", Justification = "Reviewed. Suppression is OK here." )]
      public static extern bool SetForegroundWindow( IntPtr hWnd );

      /// <summary>
      /// The result reports whether the window was visible before the call, not whether the call
      /// succeeded.
      /// </summary>
      [DllImport( "User32.dll" )]
      [SuppressMessage( "Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Reviewed. Suppression is OK here." )]
      public static extern bool ShowWindow( IntPtr handle, int nCmdShow );
   }
}
