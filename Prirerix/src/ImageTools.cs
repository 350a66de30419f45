/*
 * Reads an image embedded as a manifest resource in the executing assembly and wraps its bytes in
 * a Xamarin.Forms ImageSource.
 */
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace Prirerix
{
    public class imageTools
    {
        public static ImageSource dosyadanResimAl(String path_and_imagefileName)
        {
            //.Net assembly yardımı ile Rsimleri alıyoruz. imagesPath :resimlerinizin bulunduğu yol

            path_and_imagefileName = path_and_imagefileName.Replace("/", ".");

            // Slashes have already become dots, so "img/a.png" is looked up as "img.a.png".
            var assembly = Assembly.GetExecutingAssembly();
            byte[] data;

            using (Stream stream = assembly.GetManifestResourceStream(path_and_imagefileName))
            {
                long stream_length;
                stream_length = stream.Length;
                data = new byte[stream_length];
                stream.Read(data, 0, (int)stream_length);
            }

            // The factory builds a new MemoryStream over the same buffer each time the source is
            // read.
            return ImageSource.FromStream(() => new MemoryStream(data));
        }
    }
}
