/*
 * Reads project metadata from named streams in the root storage of an OpenMcdf compound file. Each
 * stream's bytes are decoded as ASCII text. The version comes from two streams joined with a dot.
 * Name, version, description, date and time are then bundled into a ProjectInfo.
 */
using System;
using System.Globalization;
using System.Text;

using OpenMcdf;

namespace JaldeMex.ProcessExpert.Vjc.Tools.Utilities
{
   internal static class ProjectCitFile
   {
      internal static string ReadString( this CompoundFile compoundFile, string streamName )
      {
         byte[] buffer = compoundFile.RootStorage.GetStream( streamName ).GetData();

         // ASCII decoding turns bytes above 0x7F into '?' and keeps any terminating or padding
         // bytes as part of the string.
         return Encoding.ASCII.GetString( buffer );
      }

      internal static string ReadVjcTargetVersion( this CompoundFile compoundFile )
      {
         return compoundFile.ReadString( "VERSION" );
      }

      internal static string ReadProjectVersion( this CompoundFile compoundFile )
      {
         string majorNumber = compoundFile.ReadString( "MajorRev" );
         string minorNumber = compoundFile.ReadString( "MinorRev" );

         // MajorRev "2" and MinorRev "5" give "2.5"; the invariant culture keeps the result
         // independent of the current culture.
         return String.Format( CultureInfo.InvariantCulture, "{0}.{1}", majorNumber, minorNumber );
      }

      internal static string ReadProjectName( this CompoundFile compoundFile )
      {
         return compoundFile.ReadString( "NAME" );
      }

      internal static string ReadDescription( this CompoundFile compoundFile )
      {
         return compoundFile.ReadString( "DESC" );
      }

      internal static string ReadProjectState( this CompoundFile compoundFile )
      {
         return compoundFile.ReadString( "COMPSTATE" );
      }

      /// <summary>
      /// DATE and TIME are passed on as the raw stream text without parsing, in the constructor's
      /// order of name, version, description, date, time.
      /// </summary>
      internal static ProjectInfo ReadProjectInfo( CompoundFile compoundFile )
      {
         return new ProjectInfo( compoundFile.ReadProjectName(),
                                 compoundFile.ReadProjectVersion(),
                                 compoundFile.ReadDescription(),
                                 compoundFile.ReadString( "DATE" ),
                                 compoundFile.ReadString( "TIME" ) );
      }
   }
}
