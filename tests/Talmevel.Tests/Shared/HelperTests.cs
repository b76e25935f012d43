/*
 * Exercises shared helpers one at a time. It covers a CSV writer and reader round trip, and
 * crontab schedules built from a start time and a period and mapped back to that period. It also
 * checks Windows time zone ids mapped to IANA names, image resizing, and editing application
 * settings in a config XML. The last two tests refuse a forms request without a CSRF cookie and
 * withhold SameSite=None from one browser.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using NCrontab;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Xunit;

namespace Talmevel.Tests.Shared
{
    public class HelperTests
    {
        [Fact]
        public void Csv_WriterAndReader_RoundTripQuotedFields()
        {
            // The bytes are taken with ToArray after the writer is disposed, which still works on
            // a closed MemoryStream.
            var stream = new MemoryStream();
            using (var writer = new CsvWriter(stream))
            {
                writer.WriteLine("name", "note", 3);
                // A comma, quotes and a newline force the fields to be quoted; null is written as
                // an empty field and read back as "".
                writer.WriteLine("Smith, Jo", "said \"hi\"\nthen left", null);
            }

            using (var reader = new CsvReader(new MemoryStream(stream.ToArray())))
            {
                Assert.Equal(new[] { "name", "note", "3" }, reader.ReadLine());
                Assert.Equal(new[] { "Smith, Jo", "said \"hi\"\nthen left", "" }, reader.ReadLine());
                Assert.True(reader.EndOfStream);
                // After the last record, ReadLine returns null instead of throwing.
                Assert.Null(reader.ReadLine());
            }
        }

        [Fact]
        public void CrontabSchedule_TryCreate_SchedulesFromTheStart_AndGuessesTheFrequencyBack()
        {
            var start = new DateTime(2021, 3, 17, 9, 30, 0);
            CrontabSchedule weekly = CrontabScheduleExtensions.TryCreate(start, Period.Week);
            // The start is Wednesday 17 March 2021 at 09:30, and the weekly schedule falls at
            // midnight on the next Wednesday, the 24th, dropping the time of day.
            Assert.Equal(new DateTime(2021, 3, 24), weekly.GetNextOccurrence(start));
            CrontabSchedule twiceMonthly = CrontabScheduleExtensions.TryCreate(start, Period.Bimonthly);
            // Twice a month, on the 17th and the 3rd: counting from one second before midnight on
            // the 17th up to 18 April gives 17 March, 3 April and 17 April.
            Assert.Equal(new[] { new DateTime(2021, 3, 17), new DateTime(2021, 4, 3), new DateTime(2021, 4, 17) },
                twiceMonthly.GetNextOccurrences(start.Date.AddSeconds(-1), new DateTime(2021, 4, 18)).ToArray());

            foreach (Period period in new[] { Period.Second, Period.Minute, Period.Hour, Period.Day, Period.Week, Period.Bimonthly, Period.Month, Period.Quarter, Period.Year })
            {
                // Each period must be recovered from the schedule made for it.
                Assert.Equal(period, CrontabScheduleExtensions.GetApproximateFrequency(CrontabScheduleExtensions.TryCreate(start, period)));
            }
        }

        [Fact]
        public void TimeZoneInfo_GetIanaName_MapsWindowsZones_AndFallsBackToUtc()
        {
            var berlin = TimeZoneInfo.CreateCustomTimeZone("W. Europe Standard Time", TimeSpan.FromHours(1), "W. Europe Standard Time", "W. Europe Standard Time");
            var unknown = TimeZoneInfo.CreateCustomTimeZone("Nowhere Time", TimeSpan.Zero, "Nowhere Time", "Nowhere Time");
            // Only the id matters: a custom zone with the Windows id maps to Europe/Berlin, and an
            // id outside the mapping falls back to Etc/UTC.
            Assert.Equal("Europe/Berlin", berlin.GetIanaName());
            Assert.Equal("Etc/UTC", unknown.GetIanaName());
        }

        [Fact]
        public void ImageHelpers_ResizesAPng_ToSizeOrPixelCount()
        {
            using (var source = new Bitmap(40, 20))
            {
                using (var graphics = Graphics.FromImage(source))
                {
                    graphics.Clear(Color.Red);
                }

                var png = new MemoryStream();
                source.Save(png, ImageFormat.Png);
                // The PNG is reloaded from its bytes, so the resizes work on a decoded image as
                // they would on one read from a file.
                using (var image = Image.FromStream(new MemoryStream(png.ToArray())))
                using (Bitmap half = ImageHelpers.ResizeImage(image, 20, 10))
                using (Bitmap byPixels = ImageHelpers.ResizeImageByPixelCount(image, 200))
                {
                    Assert.Equal(new Size(20, 10), half.Size);
                    // The resized image must keep the source's resolution, not just its pixels.
                    Assert.Equal(image.HorizontalResolution, half.HorizontalResolution);
                    Assert.Equal(Color.Red.ToArgb(), half.GetPixel(10, 5).ToArgb());
                    // Asking for 200 pixels from the 40 by 20 (800-pixel) image keeps the 2:1
                    // ratio, and 20 by 10 is exactly 200 pixels.
                    Assert.Equal(new Size(20, 10), byPixels.Size);
                }
            }
        }

        [Fact]
        public void XmlHelpers_EditTheApplicationSettingsOfAConfigFile()
        {
            var config = new XmlDocument();
            config.LoadXml("<configuration><applicationSettings><Talmevel.Recorder.Properties.Settings>" +
                           "<setting name=\"Server\" serializeAs=\"String\"><value>old.example</value></setting>" +
                           "</Talmevel.Recorder.Properties.Settings></applicationSettings></configuration>");

            XmlNode recorder = config.FindApplicationSettingsNode("Talmevel.Recorder.Properties.Settings");
            recorder.FillSetting("Server", "talmevel.example");
            recorder.FillSetting("Port", "Int32", "443");
            // No shared settings node exists yet, so it is added before being filled.
            Assert.Null(config.FindTalmevelSharedSettingsNode());
            config.AddTalmevelSharedSettingsNode().FillSetting("appRoot", "/Talmevel");

            Assert.Equal("talmevel.example", recorder.GetSettingValue("Server"));
            Assert.Equal("443", recorder.GetSettingValue("Port"));
            // Filling Server edits the existing setting rather than adding a second one, so there
            // are two settings: Server and the new Port.
            Assert.Equal(2, recorder.SelectNodes("setting").Count);
            Assert.Equal("/Talmevel", config.FindTalmevelSharedSettingsNode().GetSettingValue("appRoot"));
        }

        [Fact]
        public void WebSecurityHelpers_RefusesAFormsRequestWithoutTheCsrfCookie()
        {
            // With the second argument null, a forms request is refused.
            Assert.False(WebSecurityHelpers.ValidateCSRFTokenFromRequest("token", null, "Forms", Guid.NewGuid(), false));
        }

        [Fact]
        public void SameSiteNone_IsWithheldFromACurrentUcBrowserOnIos12()
        {
            // UCBrowser 12.13.5 on iOS 12 must be treated as a browser that does not get
            // SameSite=None.
            Assert.True("Mozilla/5.0 (iPhone; CPU iPhone OS 12_4 like Mac OS X) AppleWebKit/605.1.15 (KHTML, like Gecko) UCBrowser/12.13.5.1209 Mobile Safari/605.1.15".DisallowsSameSiteNone());
        }
    }
}
