using System.IO;
using DataModel.Utilities;
using dorroTix.Models;
using Xunit;

namespace dorroTix.Tests
{
    /// <summary>
    /// Each test reaches ApplicationData only through SerializeHelper and its own serial checks, so
    /// no file is written beside the program.
    /// </summary>
    public class ApplicationDataTests
    {
        [Fact]
        public void SavedApplicationDataLoadsWithItsRecentFiles()
        {
            // SaveToXml and LoadFromXml put the file beside the program through its CodeBase URI,
            // which only Windows paths parse; this is the serialization they run.
            var path = Path.GetTempFileName();
            var appData = new ApplicationData { LicenceHolder = "Someone", LastAddress = "-37.8,144.9" };
            appData.RecentFiles.Add(new WindRosesProject(InputFileTypes.Calmet, @"C:\data\calmet.dat"));
            appData.RecentFiles.Add(new WindRosesProject(InputFileTypes.AermodSurface, @"C:\data\site.sfc"));

            SerializeHelper.SerializeToXml<ApplicationData>(appData, path);
            var loaded = SerializeHelper.DeserializeFromXml<ApplicationData>(path);
            File.Delete(path);

            Assert.Equal(2, loaded.RecentFiles.Count);
            // RecentFiles keep the order they were added through the round trip, so index 1 is the
            // surface file.
            Assert.Equal(InputFileTypes.AermodSurface, loaded.RecentFiles[1].InputFileType);
            Assert.Equal(@"C:\data\site.sfc", loaded.RecentFiles[1].InputFilePath);
            Assert.Equal("Someone", loaded.LicenceHolder);
            Assert.Equal("-37.8,144.9", loaded.LastAddress);
        }

        [Fact]
        public void SerialChecksRefuseAMismatchAWrongLengthAndAnExpiredDate()
        {
            // Each serial is 32 characters then an eight-digit date. This one carries a far date,
            // so only the mismatch can fail it.
            var mismatch = new ApplicationData { LicenceHolder = "Someone", SerialNumber = "0123456789ABCDEF0123456789ABCDEF20991231" };
            var wrongLength = new ApplicationData { LicenceHolder = "Someone", SerialNumber = "0123456789ABCDEF" };
            var expired = new ApplicationData { LicenceHolder = "Someone", SerialNumber = "0123456789ABCDEF0123456789ABCDEF20000101" };

            Assert.False(mismatch.IsSerialValid());
            Assert.False(mismatch.IsSerialExpired());
            Assert.False(wrongLength.IsSerialValid());
            // A serial too short to hold a date counts as expired.
            Assert.True(wrongLength.IsSerialExpired());
            Assert.True(expired.IsSerialExpired());
            // With no licence holder and no serial the check returns false.
            Assert.False(new ApplicationData().IsSerialValid());
        }
    }
}
