using System;
using Android.OS;
using System.IO;
using Velbeno.Droid;
using Xamarin.Forms;

[assembly:Dependency(typeof(SaveAndLoad))]

namespace Velbeno.Droid
{
    public class SaveAndLoad : ISaveAndLoad
    {
        public string message;

        public void SaveText(string filename, byte[] fileBytes)
        {


            try
            {
                // Files go to a Velbeno folder at the root of shared storage, created on first
                // save.
                var directory = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Velbeno/"); 

                if (!directory.Exists())
                {
                    directory.Mkdirs();
                }
                var filePath = System.IO.Path.Combine(directory.ToString(), filename);
                System.IO.File.WriteAllBytes(filePath, fileBytes);
                message = "Your Document Is Downloaded And Saved on Your Internal Storage";

            }

            catch (Exception)
            {
                // Any failure, including a denied storage permission, only sets this message;
                // nothing is thrown.
                message = "Error While Downloading";
            }


        }

        /// <summary>
        /// Reads a file that SaveText wrote, from the same Velbeno folder.
        /// </summary>
        public string LoadText(string filename)
        {
            var documentsPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Velbeno/";
            var filePath = Path.Combine(documentsPath, filename);
            return File.ReadAllText(filePath);
        }

        /// <summary>
        /// Returns the message from the most recent SaveText, or null before any save.
        /// </summary>
        public string LastSaveMessage()
        {
            return message;
        }
    }
}
