/*
 * Declares Win32 P/Invoke signatures and flag enums for opening file or directory handles with
 * CreateFile, sending control codes to them with DeviceIoControl, and changing a window's show
 * state.
 */
using System;
using System.Runtime.InteropServices;

namespace JaldeMex.ProcessExpert.Vjc.Tools.Utilities
{
   internal class NativeMethods
   {
      /// <summary>
      /// These values are the Win32 generic access rights and can be combined, for example
      /// GenericRead | GenericWrite.
      /// </summary>
      [Flags]
      internal enum EFileAccess : uint
      {
         GenericRead         = 0x80000000,
         GenericWrite        = 0x40000000,
         GenericExecute      = 0x20000000,
         GenericAll          = 0x10000000,
      }

      [Flags]
      internal enum EFileShare : uint
      {
         None        = 0x00000000,
         Read        = 0x00000001,
         Write       = 0x00000002,
         Delete      = 0x00000004,
      }

      [Flags]
      internal enum EFileAttributes : uint
      {
         /// <summary>
         /// BackupSemantics is what lets CreateFile open a directory, and OpenReparsePoint opens
         /// the reparse point itself instead of the target it points to.
         /// </summary>
         BackupSemantics = 0x02000000,
         OpenReparsePoint = 0x00200000,
      }

      /// <summary>
      /// The numbers match the Win32 creation disposition constants, so they are passed through
      /// unchanged.
      /// </summary>
      internal enum ECreationDisposition : uint
      {
         New = 1,
         CreateAlways = 2,
         OpenExisting = 3,
         OpenAlways = 4,
         TruncateExisting = 5,
      }

      /// <summary>
      /// With SetLastError set, the error code behind a false return can be read through
      /// Marshal.GetLastWin32Error.
      /// </summary>
      [DllImport( "KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode )]
      internal static extern bool DeviceIoControl( IntPtr device, UInt32 controlCode, IntPtr buffer, int bufferSize, IntPtr outBuffer, int outBufferSize, out int bytesReturned, IntPtr overlapped );

      /// <summary>
      /// On failure this returns INVALID_HANDLE_VALUE (-1), not zero; the raw handle is not
      /// wrapped, so the caller must close it.
      /// </summary>
      [DllImport( "KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode )]
      internal static extern IntPtr CreateFile( string fileName, EFileAccess desiredAccess, EFileShare shareMode, IntPtr securityAttributes, ECreationDisposition creationDisposition, EFileAttributes flagsAndAttributes, IntPtr templateFile );


      /// <summary>
      /// nCmdShow takes a Win32 SW_ show command; the result reports the window's previous
      /// visibility, not success.
      /// </summary>
      [DllImport( "user32.dll" )]
      public static extern bool ShowWindow( IntPtr hWnd, int nCmdShow );
   }
}
