/*
 * File helpers for app data: folder locations, bitmap loading, binary serialization of objects
 * into the template folder, and raw byte reads and writes. The template path is rebuilt on each
 * access and the folder is created when absent. StoreTemplateObject and LoadTemplateObject form a
 * pair keyed by filename, and both swallow errors. ReadFile and the byte-array WriteFile log
 * errors and rethrow them.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Android.Graphics;
using Android.Graphics.Drawables;
using Path = System.IO.Path;

namespace Dorronex.Core
{
    public class FileManager
    {
        public FileManager()
        {
        }
        
        public static string TemplateDirPath
        {
            get
            {
                var directory = "Template";
                // Resolves to the user's personal folder, giving <personal>/Template.
                var personal = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                var templatePath = System.IO.Path.Combine (personal, directory);
                
                // create template folder if it doesn't exist yet
                if (!System.IO.Directory.Exists (templatePath)) {
                    System.IO.Directory.CreateDirectory (templatePath);
                }
                
                return templatePath;
            }
        }
        
        public static string CacheDirPath
        {
            get
            {
                // Unlike TemplateDirPath, this does not create the folder.
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            }
        }

        public static Bitmap GetTemplateBitmap(string filename)
        {
            var filepath = TemplateDirPath + "/" + filename + "@2x.png";
            return BitmapFactory.DecodeFile(filepath);
        }

        public static void StoreTemplateObject(object objectToStore, string filename)
        {
            var filePath = Path.Combine (TemplateDirPath, filename);
            Stream stream = null;
            
            try {
                // FileMode.Create truncates any earlier file, so the old content is replaced.
                stream = File.Open (filePath, FileMode.Create);
                var formatter = new BinaryFormatter ();
                formatter.Serialize (stream, objectToStore);
                
            } catch (Exception e) {
                Console.WriteLine (e);
            } finally {
                if (stream != null) {
                    stream.Close ();
                }
            }
        }

        /// <summary>
        /// Returns null for a missing file or a failed deserialization. Callers cast the result to
        /// the type they stored.
        /// </summary>
        public static object LoadTemplateObject(string filename)
        {
            var filePath = Path.Combine(TemplateDirPath, filename);
            object toReturn = null;
            Stream stream = null;
            try
            {
                stream = File.Open(filePath, FileMode.Open);
                var formatter = new BinaryFormatter();
                toReturn = formatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return toReturn;
        }


        public static void WriteFile(string destinationDir, string filename, byte[] bytes)
        {
            var filePath = Path.Combine(destinationDir , filename);
            try
            {
                File.WriteAllBytes(filePath, bytes);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Unlike the byte-array overload, this one has no exception handling. ToArray copies the
        /// whole buffer regardless of the stream's Position.
        /// </summary>
        public static void WriteFile(string destinationDir, string filename, MemoryStream stream)
        {
            var filePath = Path.Combine(destinationDir, filename);
            File.WriteAllBytes(filePath, stream.ToArray());

        }

        public static byte[] ReadFile(string destinationDir, string filename)
        {
            var filePath = Path.Combine(destinationDir, filename);
            byte[] toReturn = null;
            try
            {
                toReturn = File.ReadAllBytes(filePath);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // Because of the rethrow, reaching the return means the read succeeded.
                throw;
            }
            
            return toReturn;
        }
        
    }
}
