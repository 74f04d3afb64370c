/*
 * Parses an INI-style text file into a Hashtable. Keys that come before any section go at the top
 * level, and each [section] maps to its own nested Hashtable of string keys and values.
 * ProcessFile opens the file and hands the reader to ProcessFileInternal, which throws on a
 * malformed line and reports its line number.
 */
using System;
using System.Collections;
using System.IO;

namespace Dorronex.Core
{
	public class IniParser
	{
		public string FilePath {get;private set;}

		public IniParser (string filePath)
		{
			FilePath = filePath;
		}
		public Hashtable ProcessFile()
		{
			if(FilePath == null)
				throw new Exception("No config file defined.");
			StreamReader reader = null;
			Hashtable toReturn = null;
			try
			{
				reader = new StreamReader(FilePath);	
				toReturn = ProcessFileInternal(reader);
					
			} catch(Exception e)
			{
				System.Console.WriteLine(e);
				// Errors are logged and rethrown, and the finally block still closes the reader.
				throw;
			} finally{
				if(reader != null)
					reader.Close();
			}
			return toReturn;
						
		}
		private Hashtable ProcessFileInternal(StreamReader reader)
		{
			var result = new Hashtable();
			int lineCount = 0;
			Hashtable currentSection = null;
			while(!reader.EndOfStream)
			{
				string currentLine = reader.ReadLine();
				currentLine = currentLine.Trim();
				// The count is raised before the comment check, so line numbers in errors match
				// the file, counting comments and blank lines.
				lineCount++;
				Console.WriteLine(currentLine);
				if(currentLine.StartsWith("#"))//it is a comment
					continue;
				if(currentLine.StartsWith("["))//new section
				{
					if(currentLine.EndsWith("]"))
					{
						// Trim strips every leading and trailing bracket, so "[[net]]" gives
						// "net". Hashtable.Add throws on a repeated section name.
						string key = currentLine.Trim(new[] {'[', ']'});
						currentSection = new Hashtable ();
						result.Add(key,currentSection);
					}
					else
					{
						string errorMsg = string.Format("Section not properly closed on line {0}", lineCount);
						throw new Exception(errorMsg);
					}
						
				}
				else if (currentLine.Length > 0)
				{
					if(currentLine.Contains("="))
					{
						int pos = currentLine.IndexOf('=');
						string key = currentLine.Substring(0, pos).Trim();
						
						// Splits at the first '=' only: "url = a=b" gives key "url" and value
						// "a=b". A key repeated in the same table throws from Add.
						string val = currentLine.Remove(0, pos + 1).Trim();
						if(currentSection != null)
						{
							currentSection.Add(key, val);
						}
						else
						{
							result.Add(key, val);
						}
						
						
					} 
					else
					{
						string errorMsg = string.Format("Line {0} missing '=' sign.", lineCount);
						throw new Exception(errorMsg);
					}
				}
				
			}
			return result;
		}
		
	}
}
