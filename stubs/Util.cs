// Stand-in for Ixlelin.Framework.Util and Ixlelin.Framework.Business of the Ixlelin framework,
// which is not available here.
namespace Ixlelin.Framework.Util
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text;
    using System.Web;
    using Dot.StreamObject;

    public static class Util
    {
        public static Boolean IsNullOrEmpty(String value) { return String.IsNullOrEmpty(value); }
    }

    public static class ZZGeneral
    {
        public static String Base64Encoder(String text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)); }

        /// <summary>The appSettings value DbName: the name of the connection string.</summary>
        public static String DbName() { return ConfigurationManager.AppSettings["DbName"]; }

        /// <summary>The request's value of that name, "" when absent.</summary>
        public static String XRequest(String name) { return HttpContext.Current.Request[name] ?? ""; }
    }

    public class XConvert
    {
        public String ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        public String ToString(Object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }

        /// <summary>Text that does not convert gives 0.</summary>
        public Int32 ToInt(String text)
        {
            Int32 value;
            Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>Text that does not convert gives 0.</summary>
        public Decimal ToDecimal(String text)
        {
            Decimal value;
            Decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
            return value;
        }

        /// <summary>"" for a date never set.</summary>
        public String ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Reads text such as PK_DATA: parts split by Separator, each KEY Separatorb value, Base64 when DecodeBase64.</summary>
    public class Spliter
    {
        private readonly String _Text;
        private readonly Dictionary<String, String> _Values = new Dictionary<String, String>();

        public Spliter(String text) { _Text = text ?? ""; }

        public Char Separator { get; set; }
        public Char Separatorb { get; set; }
        public Boolean DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (String part in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                String pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
                int i = pair.IndexOf(Separatorb);
                if (i > 0) { _Values[pair.Substring(0, i)] = pair.Substring(i + 1); }
            }
        }

        /// <summary>The value of the key, "" when absent.</summary>
        public String this[String key]
        {
            get { String value; return _Values.TryGetValue(key, out value) ? value : ""; }
        }
    }

    public static class ZZTrace
    {
        /// <summary>When true, Debug lines are written to the trace too.</summary>
        public static Boolean IXLELIN_DEBUG_LOG;

        public static void Debug(String file, String text)
        {
            if (IXLELIN_DEBUG_LOG) { Trace.WriteLine(file + ": " + text); }
        }

        /// <summary>Writes the text or exception to standard error, the host's log.</summary>
        public static void Error(String file, Object error) { Console.Error.WriteLine(file + ": " + error); }
    }

    /// <summary>A business rule that refused: Logistic is the code of its message, Name the field, Refx the value.</summary>
    public class LogisticException : Exception
    {
        public LogisticException(String Name, String Logistic, String Refx) : base(Logistic + " " + Name + " " + Refx)
        {
            this.Name = Name;
            this.Logistic = Logistic;
            this.Refx = Refx;
        }

        public String Name { get; private set; }
        public String Logistic { get; private set; }
        public String Refx { get; private set; }
    }
}

namespace Ixlelin.Framework.Business
{
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using Dot.StreamObject;

    public class BLogic
    {
        public String ZZLiveBlock { get; set; } = "";
        public StreamContext Trans { get; set; }
        public String ZZLOGON_ID { get; set; } = "";
    }

    public class XEventArgs
    {
        public String UDEF_CODE { get; set; } = "";
        public String Events { get; set; } = "";
        public String STATUS_CODE { get; set; } = "";
        public String Sender { get; set; } = "";
        public Int32 Top { get; set; }
        public XData Data { get; } = new XData();
    }

    /// <summary>A string map whose missing keys read "".</summary>
    public class XData : Dictionary<String, String>
    {
        public new String this[String key]
        {
            get { String value; return TryGetValue(key, out value) ? value : ""; }
            set { base[key] = value; }
        }
    }

    /// <summary>An action of a screen: the host calls OnInit, Process and Render.</summary>
    public abstract class BaseAction
    {
        public StreamContext Trans { get; set; }
        public String DbName { get; set; }
        public String ZZEventArgs { get; set; }
        public String ZZVIEW_STATUS_CODE { get; set; }

        public abstract void OnInit(HttpContext objHttpContext);
        public abstract void Render(HtmlTextWriter objTextWriter);
        public abstract void OnRetrieve(String cDefined_Code);
        public abstract void OnDefault();
        public abstract void OnAddNew();
        public abstract void OnUpdate();
        public abstract void OnDelete();
        public abstract void OnUserDef(String cAction_Code, String cDefined_Code);

        /// <summary>Runs the event in ZZEventArgs, written ACTION or ACTION:CODE; none runs no handler.</summary>
        public virtual void Process()
        {
            String[] args = (ZZEventArgs ?? "").Split(new[] { ':' }, 2);
            String code = args.Length > 1 ? args[1] : "";
            switch (args[0])
            {
                case "": break;
                case "RETRIEVE": OnRetrieve(code); break;
                case "DEFAULT": OnDefault(); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                default: OnUserDef(args[0], code); break;
            }
        }
    }
}
