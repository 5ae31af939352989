/*
 * Tests of jwVersion parsing, printing and comparison, and of UpdateInfo saving, loading and
 * downloading.
 */
using System;
using System.IO;
using PRILARIX.Programs.Versions;
using Xunit;

namespace Tests
{
    public class VersionsTests
    {
        [Fact]
        public void VersionIsParsedFromTwoOrThreePartsAndPrinted()
        {
            // Parsing keeps at most three parts and fills a missing release with 0. A single part
            // prints as 0.0.0, and a non-numeric part throws FormatException.
            Assert.Equal("1.2.3", new jwVersion("1.2.3").ToString());
            Assert.Equal("2.5.0", new jwVersion("2.5").ToString());
            Assert.Equal("1.2.3", new jwVersion("1.2.3.4").ToString());
            Assert.Equal("0.0.0", new jwVersion("7").ToString());
            Assert.Throws<FormatException>(() => new jwVersion("1.x"));
        }

        [Fact]
        public void VersionsAreOrderedByMajorMinorAndRelease()
        {
            // Comparison is numeric part by part, not textual, so 1.10.0 is above 1.9.5. A
            // two-part version equals the same version with release 0.
            Assert.True(new jwVersion(1, 10, 0) > new jwVersion(1, 9, 5));
            Assert.True(new jwVersion(2, 0, 0) > new jwVersion(1, 9, 9));
            Assert.True(new jwVersion(1, 2, 3) < new jwVersion(1, 2, 4));
            Assert.False(new jwVersion(1, 2, 4) < new jwVersion(1, 2, 3));
            Assert.False(new jwVersion(1, 2) > new jwVersion(1, 2, 0));
            Assert.True(new jwVersion(1, 2) == new jwVersion("1.2.0"));
            Assert.False(new jwVersion(1, 2) != new jwVersion("1.2.0"));
            Assert.True(new jwVersion(1, 2, 1) != new jwVersion(1, 2, 0));
        }

        [Fact]
        public void NullSideOfAComparison()
        {
            // A null operand makes ==, > and < false and != true, even when both sides are null.
            jwVersion none = null, otherNone = null;
            var version = new jwVersion(1, 0);
            Assert.False(version == none);
            Assert.False(none == otherNone);
            Assert.True(version != none);
            Assert.False(version > none);
            Assert.False(none < version);
        }

        /// <summary>
        /// Builds update info in memory with one change line per version naming that version, for
        /// the tests to save or inspect.
        /// </summary>
        static UpdateInfo Info(params jwVersion[] versions)
        {
            var info = new UpdateInfo { Program = "jwDVRMStoMPEG", Url = "http://localhost/setup.zip" };
            foreach (jwVersion v in versions)
            {
                var uiv = new UpdateInfoVersion { Major = v.Major, Minor = v.Minor, Release = v.Release };
                uiv.Changes.Add("Změna " + v);
                info.Versions.Add(uiv);
            }
            return info;
        }

        [Fact]
        public void UpdateInfoIsSavedAndLoadedBack()
        {
            string file = Path.GetTempFileName();
            Info(new jwVersion(1, 0), new jwVersion(1, 2, 1)).SaveToFile(file);
            UpdateInfo loaded = UpdateInfo.LoadFromFile(file);
            File.Delete(file);

            Assert.Equal("jwDVRMStoMPEG", loaded.Program);
            Assert.Equal("http://localhost/setup.zip", loaded.Url);
            Assert.Equal(2, loaded.Versions.Count);
            // Versions keep their order through the file, so index 1 is 1.2.1 with its single
            // change line.
            Assert.Equal(new[] { "Změna 1.2.1" }, loaded.Versions[1].Changes);
            // The file was deleted above, so loading it again must throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => UpdateInfo.LoadFromFile(file));
        }

        [Fact]
        public void DownloadFromWebReadsAnAddressAndGivesNullOnFailure()
        {
            string file = Path.GetTempFileName();
            Info(new jwVersion(1, 1)).SaveToFile(file);
            // DownloadFromWeb accepts a local file path as the address. Content that is not update
            // information, and an unreachable port, both give null instead of an exception.
            Assert.Equal("jwDVRMStoMPEG", UpdateInfo.DownloadFromWeb(file).Program);
            File.WriteAllText(file, "no update information");
            Assert.Null(UpdateInfo.DownloadFromWeb(file));
            File.Delete(file);
            Assert.Null(UpdateInfo.DownloadFromWeb("http://localhost:1/none.xml"));
        }

        [Fact]
        public void VerzeNaInternetuIsTheNewestOrNull()
        {
            UpdateInfo info = Info(new jwVersion(1, 9, 5), new jwVersion(1, 10), new jwVersion(1, 2));
            // VerzeNaInternetu picks the highest version in numeric order regardless of list
            // order, here 1.10 over 1.9.5, and is null for an empty list.
            Assert.True(info.VerzeNaInternetu == new jwVersion(1, 10));
            Assert.Null(Info().VerzeNaInternetu);
        }
    }
}
