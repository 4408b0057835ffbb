/*
 * Decodes encoded image bytes into a WPF bitmap and shrinks bitmaps to fit within a square pixel
 * bound while keeping their aspect ratio.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace JaldeMex.ProcessExpert.Vjc.Tools.Utilities
{
   internal static class Graphics
   {
      internal static BitmapSource ToImageSource( this byte[] imgArray )
      {
         BitmapImage bi = new BitmapImage();

         using( MemoryStream ms = new MemoryStream( imgArray ) )
         {
            bi.BeginInit();
            // OnLoad decodes the whole stream during EndInit, which lets the MemoryStream be
            // disposed when the using block ends while the bitmap stays usable.
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.StreamSource = ms;
            bi.EndInit();
         }

         return bi;
      }

      internal static BitmapSource ScaleImage( this BitmapSource bmpImage, int maxPixel )
      {
         // Bitmaps already within the bound in both dimensions are returned as the same instance,
         // so smaller images are never enlarged.
         if( bmpImage.PixelWidth <= maxPixel && bmpImage.PixelHeight <= maxPixel )
         {
            return bmpImage;
         }

         // The zoom is computed from the pixel size, whatever the stored DPI: a
         // 400x200 image with maxPixel 100 gives zoom 0.25 and a 100x50 result.
         double zoomLevel = Math.Min( (double)maxPixel / bmpImage.PixelWidth, (double)maxPixel / bmpImage.PixelHeight );

         return new TransformedBitmap( bmpImage, new ScaleTransform( zoomLevel, zoomLevel ) );
      }
   }
}
