using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A database built from the SQL files, with user ADMIN (live block LB1, every right), counts
    /// PC0001 (open) and PC0002 (posted), warehouse W1 and items IT1, IT2; and requests through
    /// UID08027BHandler, as the host makes them, in one session.
    /// </summary>
    public class Screen
    {
        private readonly String _File;
        private readonly HttpSessionStateContainer _Session = new HttpSessionStateContainer("s", new SessionStateItemCollection(),
            new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);

        /// <summary>
        /// Outside a host, System.Web puts in a configuration that finds no web.config; the test
        /// keeps the one of Tests.dll.config, which names the database as web.config does.
        /// </summary>
        static Screen()
        {
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.NotNull(ConfigurationManager.AppSettings);
            Object client = system.GetValue(null);
            Assert.NotNull(HttpRuntime.AppDomainAppId ?? "");
            new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            system.SetValue(null, client);
        }

        public Screen()
        {
            String dir = Path.Combine(Path.GetTempPath(), "uid08027b-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            _File = Path.Combine(dir, "uid08027b.db");
            String sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql") + "/";
            Sql(File.ReadAllText(sql + "framework.sql") + File.ReadAllText(sql + "schema.sql") + File.ReadAllText(sql + "UID08027B.sql"));
            Sql("INSERT INTO ZZLIVEBLOCK VALUES ('LB1', 'ADMIN', '');"
                + "INSERT INTO ZZDOCSPERM SELECT 'UID08027B', 'ADMIN', R FROM (SELECT 'ACCESS' R UNION SELECT 'ADDNEW' UNION SELECT 'UPDATE' UNION SELECT 'DELETE' UNION SELECT 'SECURITY_CODE');"
                + "INSERT INTO PSCHDTM VALUES ('PC0001', 'O'), ('PC0002', 'C'); INSERT INTO WHCDTBM VALUES ('W1');"
                + "INSERT INTO PARTBLM VALUES ('IT1', 'Bolt', 'M8', 'PCS'), ('IT2', 'Nut', 'M6', 'BOX');");
        }

        public void Sql(String sql)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + _File))
            {
                c.Open();
                new SqliteCommand(sql, c).ExecuteNonQuery();
            }
        }

        public String Scalar(String sql)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + _File))
            {
                c.Open();
                return Convert.ToString(new SqliteCommand(sql, c).ExecuteScalar());
            }
        }

        /// <summary>Adds a line of count PC0001 with the serial number.</summary>
        public void Line(Int32 serial, String item, String refx = "")
        {
            Sql("INSERT INTO PSCDTLM (PSC_NO, PSC_DT, SERIAL_NO, WH_CODE, ITEM_NO, TAG_QTY, REFX_NO) VALUES ('PC0001', 'PC0001000" + serial + "', "
                + serial + ", 'W1', '" + item + "', " + serial + ", '" + refx + "')");
        }

        /// <summary>The page for one request; the values go in the query string, as the host reads either.</summary>
        public Page Get(String query)
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("UID08027B.aspx", "http://127.0.0.1/UID08027B.aspx", query), new HttpResponse(output));
            SessionStateUtility.AddHttpSessionStateToContext(context, _Session);
            HttpContext.Current = context;
            new UID08027BHandler().ProcessRequest(context);
            return new Page(output.ToString());
        }

        /// <summary>Posts the page's own fields back with an event, as its buttons do.</summary>
        public Page Post(Page page, String args, String status, params String[] values)
        {
            Dictionary<String, String> form = new Dictionary<String, String>(page.Inputs);
            form["ZZEventArgs"] = args;
            form["ZZEventStatus"] = status;
            foreach (String value in values) { form[value.Split('=')[0]] = value.Substring(value.IndexOf('=') + 1); }
            return Get(String.Join("&", form.Select(f => f.Key + "=" + HttpUtility.UrlEncode(f.Value))));
        }
    }

    public class Page
    {
        public readonly String Html;

        public Page(String html) { Html = html; }

        public Dictionary<String, String> Inputs
        {
            get
            {
                return Regex.Matches(Html, "<input (?:name=\"([^\"]*)\" value=\"([^\"]*)\"|type=\"hidden\" name=\"([^\"]*)\" value=\"([^\"]*)\")")
                    .Cast<Match>().ToDictionary(m => m.Groups[1].Value + m.Groups[3].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value + m.Groups[4].Value));
            }
        }

        public String this[String field] { get { return Inputs["Txt_" + field]; } }

        public String View { get { return Inputs["ZZVIEW_STATUS_CODE"]; } }

        public String[] Messages { get { return Regex.Matches(Html, "<p class=\"message\">(.*?)</p>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); } }

        public String[] Buttons { get { return Regex.Matches(Html, "\">(\\w+)</button>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); } }

        /// <summary>The list's line keys; the current one starts with '*'.</summary>
        public String[] List
        {
            get
            {
                return Regex.Matches(Html, "<tr( class=\"current\")? onclick=\"XPost\\('RETRIEVE:PICKUP','VIEW','[^']*'\\)\"><td>[^<]*</td><td>([^<]*)</td>")
                    .Cast<Match>().Select(m => (m.Groups[1].Value != "" ? "*" : "") + m.Groups[2].Value).ToArray();
            }
        }
    }
}
