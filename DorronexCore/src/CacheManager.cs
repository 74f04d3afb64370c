/*
 * Stores HTTP responses on disk as binary-serialized CachedResponse objects, one file per request
 * path. Reading and writing both build the filename by hashing the URL's path and query, so a
 * lookup finds what CacheResponse wrote for the same path. The shared instance creates the cache
 * folder when it is constructed.
 */
using System;
using System.IO;
using System.Json;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dorronex.Core
{
    public class CacheManager
    {
        private static readonly CacheManager _instance = new CacheManager();

        private string _cacheDir;
        public static CacheManager Instance
        {
            get { return _instance; }
        }

        public CacheManager()
        {
            // The cache lives in a "dorronex" subfolder of the pictures folder that FileManager
            // reports.
            _cacheDir = System.IO.Path.Combine(FileManager.CacheDirPath, "dorronex");
            Console.WriteLine("Dorronex HTTP cache: {0}", _cacheDir);
            // create cache folder if it doesn't exist yet
            if (!System.IO.Directory.Exists(_cacheDir)) {
                System.IO.Directory.CreateDirectory(_cacheDir);
            }
        }

		/// <summary>
		/// Returns null when no file exists or deserialization fails; failures are only logged.
		/// </summary>
		public CachedResponse CachedResponse(Uri url)
		{
			// Scheme and host are not part of the name, so the same path on two hosts maps to one
			// file.
			string filename = url.PathAndQuery.GetMd5Hash ();
			string filePath = Path.Combine(_cacheDir, filename);
			CachedResponse toReturn = null;
			if(File.Exists(filePath))
			{

				FileStream stream = null;
				try{
					stream = File.OpenRead(filePath);
					var formatter = new BinaryFormatter();
					toReturn = (CachedResponse)formatter.Deserialize(stream);
				} catch (Exception e)
				{
					Console.WriteLine(e.Message);
				} finally {
					if(stream != null)
						stream.Close();
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Wraps the etag and body in a CachedResponse and serializes it. Any failure is logged and
		/// swallowed, so callers are not told whether caching worked.
		/// </summary>
		public void CacheResponse(Uri url, string etag, MemoryStream stream)
		{
			CachedResponse response = new CachedResponse (etag, stream);
			string filename = url.PathAndQuery.GetMd5Hash ();
			string filePath = Path.Combine(_cacheDir, filename);

			FileStream fileStream = null;
			try{
				fileStream = new FileStream(filePath, FileMode.OpenOrCreate);
				var formatter = new BinaryFormatter();
				formatter.Serialize(fileStream, response);
			} catch (Exception e)
			{
				Console.WriteLine(e.Message);
			} finally {
				if(fileStream != null)
					fileStream.Close();
			}
		}

    }
}
