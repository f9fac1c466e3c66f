/*
 * Drives the power monitor part of the website over HTTP and checks the results against a SQLite
 * sample database. The tests cover page redirects, the Setup and EnabledChannels postbacks, and
 * SOAP calls to MonitorDataService.asmx. The database is built once per class from schema.sql and
 * sample.sql through the sqlite3 command. Most tests call Configure first, which writes a
 * configuration.xml pointing at that database, and Dispose writes the shipped file back. Tests
 * that change rows with Sql undo the change in a finally block, because every test of the class
 * shares the one static database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Tests.Shared;
using Website.MonitorDataService;
using Xunit;

namespace Website.Tests
{
    /// <summary>
    /// The power monitor over HTTP. Behind the product key check: each test writes configuration.xml itself (the sample
    /// database, a key that is not the product key) and puts the shipped one back when it ends.
    /// </summary>
    [Collection("website")]
    public class PowerMonitorTests : IDisposable
    {
        /// <summary>
        /// Tests rewrite this file in place, so the running site picks up each test's settings.
        /// </summary>
        static readonly string Config = Path.Combine(WebHost.Root, "src/website/configuration.xml");
        /// <summary>
        /// Read when the class is first used, before any test writes Config; Dispose restores this
        /// text, and SetupRefusesMissingDatabaseAndWrongKey asserts the file still equals it.
        /// </summary>
        static readonly string Shipped = File.ReadAllText(Config);
        /// <summary>
        /// Built once for the class; tests that alter rows restore them so later tests see the
        /// sample values.
        /// </summary>
        static readonly string Db = SampleDatabase();
        /// <summary>
        /// SOAP request and response elements are qualified by this namespace, so Soap, V and D all
        /// look names up under it.
        /// </summary>
        static readonly XNamespace T = "http://tempuri.org/";
        /// <summary>
        /// The naming-container prefix of controls in the content placeholder; PostBack prepends
        /// it, so "txtKey" is posted under its full control name.
        /// </summary>
        const string P = "ctl00$ContentPlaceHolder1$";
        readonly WebsiteFixture site;

        public PowerMonitorTests(WebsiteFixture site) { this.site = site; }

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so every test ends
        /// with the shipped configuration back, even one that fails.
        /// </summary>
        public void Dispose() { File.WriteAllText(Config, Shipped); }

        static string SampleDatabase()
        {
            string db = Path.Combine(WebHost.Root, "run", "monitor-tests.db");
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            // Deleting first makes the scripts run against an empty file; the schema runs before
            // the sample rows that fill its tables.
            File.Delete(db);
            foreach (var script in new[] { "schema.sql", "sample.sql" })
                Sql(db, File.ReadAllText(Path.Combine(WebHost.Root, "src/website/MonitorDataService", script)));
            return db;
        }

        static void Sql(string db, string sql)
        {
            // The SQL is piped through standard input.
            var p = Process.Start(new ProcessStartInfo("sqlite3", db) { RedirectStandardInput = true });
            p.StandardInput.Write(sql);
            // Closing the input ends the sqlite3 session, so WaitForExit can return.
            p.StandardInput.Close();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        /// <summary>
        /// Replaces the whole configuration.xml: by default the encrypted form of a key that is not
        /// the product key, the sample database and a carbon factor of 0.5; disabled is spliced in
        /// raw before the closing tag. For example, Configure(key: "not-encoded") writes that text
        /// as it is.
        /// </summary>
        static void Configure(string db = null, string key = null, string disabled = "")
        {
            File.WriteAllText(Config, "<SetupProperties><Key>" + (key ?? Encryption.Encrypt("WRONG-KEY-1")) + "</Key><DatabasePath>"
                + (db ?? Db) + "</DatabasePath><Carbon>0.5</Carbon>" + disabled + "</SetupProperties>");
        }

        string Location(string page)
        {
            // Returns the Location header of the response, or null when it has none.
            using (var r = site.Client.GetAsync(page).Result) return r.Headers.Location?.ToString();
        }

        /// <summary>
        /// Emulates a browser postback: it GETs the page, collects its hidden inputs, HTML-decodes
        /// their values because they were read from markup, then sets the given fields under P.
        /// Given fields overwrite hidden ones of the same name.
        /// </summary>
        HttpResponseMessage PostBack(string page, Dictionary<string, string> fields)
        {
            string html = site.Client.GetStringAsync(page).Result;
            // Matches only hidden inputs whose attributes come in exactly this order: type, name,
            // id, value.
            var form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (var f in fields) form[P + f.Key] = f.Value;
            return site.Client.PostAsync(page, new FormUrlEncodedContent(form)).Result;
        }

        /// <summary>
        /// Wraps body in a SOAP 1.1 envelope under the method's element and sends the matching
        /// SOAPAction header. A non-success status fails the test with the response XML as the
        /// message. Single fails unless exactly one &lt;method&gt;Response element comes back.
        /// </summary>
        XElement Soap(string method, string body)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "MonitorDataService.asmx")
            {
                Content = new StringContent("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                    + method + " xmlns=\"http://tempuri.org/\">" + body + "</" + method + "></soap:Body></soap:Envelope>", Encoding.UTF8, "text/xml")
            };
            request.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
            using (var r = site.Client.SendAsync(request).Result)
            {
                string xml = r.Content.ReadAsStringAsync().Result;
                Assert.True(r.IsSuccessStatusCode, xml);
                return XElement.Parse(xml).Descendants(T + method + "Response").Single();
            }
        }

        /// <summary>
        /// First throws when the element is absent; D parses with the invariant culture, so "0.6"
        /// reads as 0.6 on any machine.
        /// </summary>
        static string V(XElement e, string name) { return e.Descendants(T + name).First().Value; }
        static double D(XElement e, string name) { return double.Parse(V(e, name), CultureInfo.InvariantCulture); }

        void AssertPng(string url)
        {
            byte[] png = site.Client.GetByteArrayAsync(url).Result;
            Assert.Equal("\u0089PNG", Encoding.Latin1.GetString(png, 0, 4));
        }

        /// <summary>
        /// One ChartInfo for device 1 of application HOME: "ch1watt,ch2watt" becomes two string
        /// elements inside Channels.
        /// </summary>
        static string Chart(string channels) =>
            "<ApplicationID>HOME</ApplicationID><DeviceAddress>1</DeviceAddress><Channels>"
            + string.Concat(channels.Split(',').Select(c => "<string>" + c + "</string>")) + "</Channels>";

        static string Size => "<chartWidth>400</chartWidth><chartHeight>300</chartHeight>";

        [Fact]
        public void DefaultSendsFirstVisitToSetupAndWrongKeyToError()
        {
            // This test has not called Configure yet, so the site still reads the shipped
            // configuration.
            Assert.Equal("/Setup.aspx", Location("Default.aspx"));
            Configure();
            Assert.Equal("/Error.aspx", Location("Default.aspx"));
            Configure(db: "/no/such/monitor.db");
            Assert.Equal("/Error.aspx", Location("Default.aspx"));
            // a key that is not in the file's format reads as no settings at all
            Configure(key: "not-encoded");
            Assert.Equal("/Setup.aspx", Location("Default.aspx"));
        }

        [Fact]
        public void SetupRefusesMissingDatabaseAndWrongKey()
        {
            // The key is posted in plain text. With a missing database path only the database
            // error shows; once the path is valid, the wrong key is reported instead.
            var fields = new Dictionary<string, string> { ["txtKey"] = "WRONG-KEY-1", ["txtDBPath"] = "/no/such/monitor.db", ["txtCO2Constant"] = "0.5", ["Button1"] = "Save" };
            string html = PostBack("Setup.aspx", fields).Content.ReadAsStringAsync().Result;
            Assert.Contains("Cannot find database", html);
            Assert.DoesNotContain("lblProductKeyError", html);
            fields["txtDBPath"] = Db;
            html = PostBack("Setup.aspx", fields).Content.ReadAsStringAsync().Result;
            Assert.Contains("lblProductKeyError", html);
            Assert.DoesNotContain("lblDBError", html);
            // Neither refused save changed configuration.xml.
            Assert.Equal(Shipped, File.ReadAllText(Config));
        }

        [Fact]
        public void EnabledChannelsSavesUntickedChannelAsDisabled()
        {
            Configure();
            string html = site.Client.GetStringAsync("EnabledChannels.aspx").Result;
            // Captures each checked box's control-name suffix and the channel from values such as
            // "1|aux1"; with the configuration Configure writes, all seven channels start ticked.
            var boxes = Regex.Matches(html, "name=\"[^\"]+\\$(chkListDisabledChannels\\$\\d+)\" checked=\"checked\" value=\"1\\|(\\w+)\"");
            Assert.Equal(new[] { "ch1", "ch2", "aux1", "aux2", "aux3", "aux4", "aux5" }, boxes.Select(m => m.Groups[2].Value));
            // An unticked checkbox posts nothing, so leaving aux1 out of the dictionary unticks
            // it.
            var ticked = boxes.Where(m => m.Groups[2].Value != "aux1").ToDictionary(m => m.Groups[1].Value, m => "1|" + m.Groups[2].Value);
            ticked["Button1"] = "Save";
            using (var r = PostBack("EnabledChannels.aspx", ticked))
                Assert.Equal("/Default.aspx", r.Headers.Location?.ToString());
            var config = XElement.Parse(File.ReadAllText(Config));
            // The unticked channel is saved as a single ChannelName "aux1kwh", and the encrypted
            // key is kept unchanged.
            Assert.Equal("aux1kwh", config.Descendants("ChannelName").Single().Value);
            Assert.Equal(Encryption.Encrypt("WRONG-KEY-1"), config.Element("Key").Value);
            // The disabled channel is then missing from GetApplicationInfo, and the page renders
            // its box unchecked.
            var names = Soap("GetApplicationInfo", "<applicationID>HOME</applicationID>").Descendants(T + "Name").Select(n => n.Value);
            Assert.Equal(new[] { "ch1", "ch2", "aux2", "aux3", "aux4", "aux5" }, names);
            Assert.Contains("value=\"1|aux1\" /><label", site.Client.GetStringAsync("EnabledChannels.aspx").Result);
        }

        [Fact]
        public void GetApplicationInfoListsTheChannelsWithTheirAliases()
        {
            Configure();
            var info = Soap("GetApplicationInfo", "<applicationID>HOME</applicationID>");
            Assert.Equal("1", V(info, "DeviceAddress"));
            // The aliases follow channel order: ch1, ch2, then aux1 to aux5.
            Assert.Equal(new[] { "House", "Heating", "Kitchen", "Lights", "Washer", "Office", "Garage" }, info.Descendants(T + "Alias").Select(a => a.Value));
        }

        [Fact]
        public void GetCurrentWattGivesTheLatestReading()
        {
            Configure();
            Assert.Equal(1350, D(Soap("GetCurrentWatt", "<applicationID>HOME</applicationID>"), "GetCurrentWattResult"));
        }

        [Fact]
        public void WattChartsAreServedAsPng()
        {
            Configure();
            // "OTHER" is included to check that a chart type outside the known three still yields
            // a PNG.
            foreach (var type in new[] { "LINE", "COLUMN", "AREA", "OTHER" })
            {
                var r = Soap("GetLastWatt", "<pgSQLInterval>2 hours</pgSQLInterval>" + Size + "<chartInfos><ChartInfo>" + Chart("ch1watt,ch2watt") + "</ChartInfo></chartInfos><chartType>" + type + "</chartType>");
                Assert.Equal("1350", V(r, "Watts"));
                AssertPng(V(r, "ChartURL"));
            }
            // Two hours back, cut to the whole hour by the "HH:00" format.
            DateTime at = DateTime.Now.AddHours(-2);
            foreach (var method in new[] { "GetWattHour", "GetLastWattHour" })
            {
                var r = Soap(method, "<date>" + at.ToString("yyyy-MM-dd") + "</date><time>" + at.ToString("HH:00") + "</time>" + Size + "<chartInfos><ChartInfo>" + Chart("ch1watt") + "</ChartInfo></chartInfos>");
                Assert.Equal("230", V(r, "Voltage"));
                AssertPng(V(r, "ChartURL"));
            }
        }

        /// <summary>
        /// Each row gives the method, its body and the expected House power in kWh, where 0.0 only
        /// demands a positive value. Dates are relative to today.
        /// </summary>
        public static IEnumerable<object[]> KwhViews()
        {
            DateTime hour = DateTime.Now.AddHours(-2), yesterday = DateTime.Today.AddDays(-1), days10 = DateTime.Today.AddDays(-10);
            string charts = "<chartInfos><ChartInfo>" + Chart("ch1kwh,ch2kwh") + "</ChartInfo></chartInfos><isStacked>false</isStacked>";
            yield return new object[] { "GetHourlyKWH", "<date>" + hour.ToString("yyyy-MM-dd") + "</date><hour>" + hour.Hour + "</hour>" + Size + charts, 0.6 };
            // Replace turns the only "false" in charts into "true", so the daily view is requested
            // stacked.
            yield return new object[] { "GetDailyKWH", "<date>" + yesterday.ToString("yyyy-MM-dd") + "</date>" + Size + charts.Replace("false", "true"), 33.0 };
            yield return new object[] { "GetWeeklyKWH", "<date>" + days10.ToString("yyyy-MM-dd") + "</date>" + Size + charts, 231.0 };
            // Asks for the month that contains the day ten days ago, starting from its first day.
            yield return new object[] { "GetMonthlyKWH", "<date>" + days10.ToString("yyyy-MM-01") + "</date>" + Size + charts, 0.0 };
            yield return new object[] { "GetYearlyKWH", Size + charts, 7.5 };
            yield return new object[] { "GetDaysKWH", "<chartInfo>" + Chart("ch1kwh") + "</chartInfo>" + Size + "<subtractDays>7</subtractDays>", 0.0 };
            yield return new object[] { "GetDaysKWH", "<chartInfo>" + Chart("ch1kwh") + "</chartInfo>" + Size + "<subtractDays>1</subtractDays>", 0.0 };
        }

        [Theory]
        [MemberData(nameof(KwhViews))]
        public void KwhViewsSummarisePowerCostAndCo2(string method, string body, double house)
        {
            Configure();
            var r = Soap(method, body);
            AssertPng(V(r, "ChartURL"));
            var summary = r.Descendants(T + "DataSummery").First(s => V(s, "ChannelName") == "House");
            double power = D(summary, "Power");
            // Two decimal places of precision.
            if (house > 0) Assert.Equal(house, power, 2);
            else Assert.True(power > 0);
            // Cost is 0.2 per kWh and CO2 is 0.5 per kWh, the Carbon value from Configure. For
            // example, 33.0 kWh gives a cost of 6.6 and 16.5 of CO2; CO2 is compared to one
            // decimal place.
            Assert.Equal(Math.Round(power * 0.2, 2), D(summary, "PowerCost"), 2);
            Assert.Equal(Math.Round(power * 0.5, 2), D(summary, "CO2Value"), 1);
            // the data of each period, the house's adding up to its summary
            Assert.Equal(power, r.Descendants(T + "KWHData").Sum(d => D(d, "Ch1KWH")), 2);
        }

        [Fact]
        public void DaysKwhHasEveryDayEvenOneWithoutReadings()
        {
            Configure();
            // Moves the hourly readings from three days ago to device 9, so device 1 has none that
            // day; the finally block moves them back.
            Sql(Db, "UPDATE monitordata_hourly SET deviceaddress = 9 WHERE date(date) = date('now', 'localtime', '-3 days')");
            try
            {
                var days = Soap("GetDaysKWH", "<chartInfo>" + Chart("ch1kwh") + "</chartInfo>" + Size + "<subtractDays>7</subtractDays>").Descendants(T + "KWHData").ToList();
                // Range(-6, 7) yields the seven dates from six days ago through today, so index 3
                // is the emptied day, which is expected to report 0 kWh.
                Assert.Equal(Enumerable.Range(-6, 7).Select(d => DateTime.Today.AddDays(d)), days.Select(d => DateTime.Parse(V(d, "Date"))));
                Assert.Equal(0, D(days[3], "Ch1KWH"));
            }
            finally { Sql(Db, "UPDATE monitordata_hourly SET deviceaddress = 1 WHERE deviceaddress = 9"); }
        }

        [Fact]
        public void ConsumptionComparesActualDaysWithTheTarget()
        {
            Configure();
            // month is the month of ten days ago; from is the date twenty days ago, used for the
            // date-based calls.
            DateTime month = DateTime.Today.AddDays(-10), from = DateTime.Today.AddDays(-20);
            int days = DateTime.DaysInMonth(month.Year, month.Month);
            var r = Soap("GetConsumtion", "<applicationID>HOME</applicationID><target>0</target><month>" + month.Month + "</month><year>" + month.Year + "</year>" + Size);
            var data = r.Descendants(T + "ConsumptionResultData").ToList();
            Assert.Equal(days, data.Count);
            Assert.Equal(33, D(data[0], "ActualKWH"));
            Assert.Equal(6.6, D(data[0], "ActualCost"));
            Assert.Equal(16.5, D(data[0], "ActualCO2"));
            // With target 0 the daily estimate is 600 spread over the month's days, for example
            // 20.0 for a 30-day month, rounded to 2 places.
            Assert.Equal(Math.Round(600.0 / days, 2), D(data[0], "EstimatedKWH"));
            AssertPng(V(r, "ChartUrl"));

            // A target of 300 gives the 10 kWh daily estimate checked below, with 30 rows of data
            // starting from the selected date.
            string date = "<target>300</target><selecteddate>" + from.ToString("yyyy-MM-dd") + "</selecteddate>" + Size;
            r = Soap("GetConsumtionDate", "<applicationID>HOME</applicationID>" + date);
            Assert.Equal(30, r.Descendants(T + "ConsumptionResultData").Count());
            Assert.Equal(33, D(r, "ActualKWH"));
            Assert.Equal(10, D(r, "EstimatedKWH"));
            r = Soap("GetConsumtionByChannelDate", "<applicationID>HOME</applicationID><deviceaddress>1</deviceaddress><channel>ch2kwh</channel>" + date);
            Assert.Equal(9.6, D(r, "ActualKWH"));
            AssertPng(V(r, "ChartUrl"));
            // the application's total panel channel (device 1, channel 2) is the one GetConsumtionDate sums
            Sql(Db, "UPDATE applications SET totalpanelchannel = '12'");
            try { Assert.Equal(9.6, D(Soap("GetConsumtionDate", "<applicationID>HOME</applicationID>" + date), "ActualKWH")); }
            finally { Sql(Db, "UPDATE applications SET totalpanelchannel = '11'"); }
        }

        [Fact]
        public void GetSummaryOfAChannel()
        {
            Configure();
            // Heating is ch2 on device 1: 9.6 kWh yesterday costs 9.6 × 0.2 = 1.92.
            var r = Soap("GetSummary", "<applicationID>HOME</applicationID><channel><Name>ch2</Name><Alias>Heating</Alias><DeviceAddress>1</DeviceAddress></channel>");
            Assert.Equal("Heat pump", V(r, "ChannelDescription"));
            Assert.Equal(9.6, D(r, "EnergyYesterday"));
            Assert.Equal(1.92, D(r, "EnergyYesterdayCost"));
            Assert.Equal(480, D(r, "PowerPeek"));
            // the latest reading of today
            Assert.Equal(400, D(r, "PowerNow"));
            // the channel has no picture: the placeholder is served
            AssertPng(V(r, "ImageURL"));
        }

        [Fact]
        public void ANewDeviceWithoutReadingsYet()
        {
            Configure();
            // Adds a second, non-primary device that has only channel 1 described and no readings.
            Sql(Db, "INSERT INTO applicationinfo (applicationid, deviceaddress, isprimarydevice, ch1alias, ch1desc) VALUES ('HOME', 2, 'FALSE', 'Garden', 'Garden pump')");
            // The finally block removes the device and sets the total panel back to '11', even if
            // an assertion fails.
            try
            {
                var r = Soap("GetSummary", "<applicationID>HOME</applicationID><channel><Name>ch1</Name><Alias>Garden</Alias><DeviceAddress>2</DeviceAddress></channel>");
                Assert.Equal("Garden pump", V(r, "ChannelDescription"));
                Assert.Equal(0, D(r, "AverageDailyEnergy"));
                // the new device as the total panel: the chart is still served, without a latest reading
                Sql(Db, "UPDATE applications SET totalpanelchannel = '21'");
                r = Soap("GetLastWatt", "<pgSQLInterval>2 hours</pgSQLInterval>" + Size + "<chartInfos><ChartInfo>" + Chart("ch1watt") + "</ChartInfo></chartInfos><chartType>LINE</chartType>");
                AssertPng(V(r, "ChartURL"));
                // With no latest reading for the total panel, the response has no Watts element at
                // all.
                Assert.Empty(r.Descendants(T + "Watts"));
            }
            finally { Sql(Db, "DELETE FROM applicationinfo WHERE deviceaddress = 2; UPDATE applications SET totalpanelchannel = '11'"); }
        }
    }
}
