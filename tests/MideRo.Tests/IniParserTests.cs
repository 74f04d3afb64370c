/*
 * Checks how IniParser turns a text file into a Hashtable. Keys before any section go to the top
 * table, and each [section] becomes a nested Hashtable. The tests also check its error messages
 * with their line numbers. Each case is written to a temp file that is deleted afterwards.
 */
using System;
using System.Collections;
using System.IO;
using Dorronex.Core;
using Xunit;

namespace MideRo.Tests
{
    public class IniParserTests
    {
        /// <summary>
        /// The parser reads only from a path, so the text goes through a temp file; the finally
        /// block deletes it even when parsing throws.
        /// </summary>
        static Hashtable Parse(string text)
        {
            var path = Path.GetTempFileName();
            try {
                File.WriteAllText(path, text);
                return new IniParser(path).ProcessFile();
            } finally {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadsKeysIntoTheirSectionsAndSkipsComments()
        {
            // The indented host line and the commented "host=other" check trimming and comment
            // skipping; "query=a=b" checks that only the first '=' splits.
            var ini = Parse("# top comment\nversion=2\n\n[server]\n  host=127.0.0.1  \n# host=other\nquery=a=b\n[empty]\n");

            Assert.Equal("2", ini["version"]);
            var server = (Hashtable)ini["server"];
            // The commented host line added nothing, so the section holds two keys.
            Assert.Equal(2, server.Count);
            Assert.Equal("127.0.0.1", server["host"]);
            Assert.Equal("a=b", server["query"]);
            Assert.Empty((Hashtable)ini["empty"]);
            // The top table holds version plus the two sections, server and empty.
            Assert.Equal(3, ini.Count);
        }

        [Fact]
        public void RaisesItsErrorsWithTheLineNumber()
        {
            Assert.Equal("Section not properly closed on line 2",
                Assert.Throws<Exception>(() => Parse("a=1\n[server\n")).Message);
            Assert.Equal("Line 3 missing '=' sign.",
                Assert.Throws<Exception>(() => Parse("[server]\n# note\nhost\n")).Message);
            // Assert.Throws matches the exact type, so these errors are plain Exception.
            Assert.Equal("No config file defined.",
                Assert.Throws<Exception>(() => new IniParser(null).ProcessFile()).Message);
        }
    }
}
