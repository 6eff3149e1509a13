// Stand-in for Ixlelin.Framework.UI of the Ixlelin framework, which is not available here: the
// window as one plain HTML <form method="post">, its values read back from the request.
namespace Ixlelin.Framework.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using Dot.StreamObject;
    using Ixlelin.Framework.Util;

    /// <summary>The request's status values; the window writes them back as hidden fields.</summary>
    public class XStatus
    {
        private readonly Dictionary<String, String> _Values = new Dictionary<String, String>();

        internal IEnumerable<KeyValuePair<String, String>> Values { get { return _Values; } }

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (String key in new[] { "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage", "ZZLiveBlock",
                                           "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" })
            {
                _Values[key] = objHttpContext.Request[key] ?? "";
            }
        }

        public String this[String key]
        {
            get { String value; return _Values.TryGetValue(key, out value) ? value : ""; }
            set { _Values[key] = value; }
        }
    }

    /// <summary>Values of the panels of a tab, by panel and key.</summary>
    public class WebPanels
    {
        private readonly Dictionary<String, String> _Values = new Dictionary<String, String>();
        private readonly Dictionary<String, VContexts> _Contexts = new Dictionary<String, VContexts>();

        public String this[String panel, String key]
        {
            get { String value; return _Values.TryGetValue(panel + "." + key, out value) ? value : ""; }
            set { _Values[panel + "." + key] = value ?? ""; }
        }

        public void setValue(String panel, String key, VContexts value) { _Contexts[panel + "." + key] = value; }

        public VContexts getVContexts(String panel, String key)
        {
            VContexts value;
            return _Contexts.TryGetValue(panel + "." + key, out value) ? value : new VContexts();
        }
    }

    /// <summary>The tab of a screen (UID08027 for UID08027B): its panels, kept in the ASP.NET session.</summary>
    public class dbTab
    {
        public String UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public WebPanels Panels { get; private set; }

        /// <summary>A request value named PANEL.KEY of another panel of the tab sets that value.</summary>
        public void Create()
        {
            HttpContext context = HttpContext.Current;
            String tab = UID_CODE.Substring(0, UID_CODE.Length - 1);
            Panels = context.Session[tab] as WebPanels ?? new WebPanels();
            context.Session[tab] = Panels;
            foreach (String name in context.Request.QueryString.AllKeys.Concat(context.Request.Form.AllKeys))
            {
                int dot = name == null ? -1 : name.IndexOf('.');
                if (dot > 0 && name.StartsWith(tab) && name.Substring(0, dot) != UID_CODE)
                {
                    Panels[name.Substring(0, dot), name.Substring(dot + 1)] = context.Request[name];
                }
            }
        }
    }

    /// <summary>The captions of ZZCAPTION by screen and key.</summary>
    public class ZZCaptions
    {
        private readonly Dictionary<String, String> _Captions = new Dictionary<String, String>();

        public String DbName { get; set; }

        public void LoadCaption()
        {
            foreach (VContexts row in new StreamContext(DbName).Query("SELECT UID_CODE, CAPTION_KEY, CAPTION FROM ZZCAPTION"))
            {
                _Captions[row.getValue("UID_CODE") + "." + row.getValue("CAPTION_KEY")] = row.getValue("CAPTION");
            }
        }

        /// <summary>The caption, or the key itself when the table has none.</summary>
        public String Caption(String uid, String key)
        {
            String value;
            return _Captions.TryGetValue(uid + "." + key, out value) ? value : key;
        }
    }

    /// <summary>
    /// A field of the form. STATUS_CODE HIDDEN: a hidden field; a list such as ADDNEW,UPDATE:
    /// editable in those view statuses; otherwise read-only, still posted back.
    /// </summary>
    public class AComponent
    {
        public String Name { get; set; } = "";
        public Int32 Length { get; set; }
        public Int32 Height { get; set; }
        public Int32 Decimal_Point { get; set; }
        public String STATUS_CODE { get; set; } = "";
        public Boolean Compulsory { get; set; }
        public String Caption { get; set; } = "";
        public Int32 COLSPAN { get; set; }
        public Int32 ROWSPAN { get; set; }
        public Int32 Index { get; set; }
        public Boolean NEW_LINE { get; set; }
        public Boolean NEW_CELL { get; set; }
        public Boolean LINE_REVEAL { get; set; }
        public String Text { get; set; } = "";
        public String OnBlurEvents { get; set; } = "";

        internal virtual void Render(HtmlTextWriter w, String view, StreamContext Trans)
        {
            String value = HttpUtility.HtmlAttributeEncode(this is WebCheckBox ? "Y" : Text);
            String input = "<input name=\"" + Name + "\" value=\"" + value + "\"";
            if (STATUS_CODE == "HIDDEN")
            {
                w.Write(input + " type=\"hidden\">");
                return;
            }
            Boolean editable = STATUS_CODE.Split(',').Contains(view);
            w.Write("<td>" + HttpUtility.HtmlEncode(Caption) + (Compulsory ? " *" : "") + "</td><td colspan=\"" + Math.Max(COLSPAN, 1) + "\">");
            w.Write(input + (this is WebCheckBox ? " type=\"checkbox\"" + (Text == "Y" ? " checked" : "") + (editable ? "" : " onclick=\"return false\"")
                : " type=\"text\" size=\"" + Math.Max(Length, 1) + "\"" + (editable ? "" : " readonly")));
            if (OnBlurEvents != "") { w.Write(" onblur=\"" + HttpUtility.HtmlAttributeEncode(OnBlurEvents) + "\""); }
            WebTextBox box = this as WebTextBox;
            if (box != null && box.Browser != null)
            {
                // The browser offers the values of its ACTIVE_FIELD, TABLE.COLUMN.
                String[] field = box.Browser.ACTIVE_FIELD.Split('.');
                w.Write(" list=\"" + Name + "_list\"><datalist id=\"" + Name + "_list\">");
                foreach (VContexts row in Trans.Query("SELECT DISTINCT " + StreamContext.Quote(field[1]) + " AS V FROM " + StreamContext.Quote(field[0])))
                {
                    w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(row.getValue("V")) + "\">");
                }
                w.Write("</datalist");
            }
            w.Write("></td>");
        }
    }

    public class WebTextBox : AComponent
    {
        public WebBrowser Browser { get; set; }
        public String UGET_CODE { get; set; }
    }

    public class WebDigitBox : AComponent { }

    public class WebFloatBox : AComponent { }

    public class WebDateBox : AComponent { }

    public class WebCheckBox : AComponent { }

    public class WebHideBox : AComponent { }

    /// <summary>A caption with its text, shown and not posted.</summary>
    public class WebCaption : AComponent
    {
        internal override void Render(HtmlTextWriter w, String view, StreamContext Trans)
        {
            w.Write("<td>" + HttpUtility.HtmlEncode(Caption) + "</td><td>" + HttpUtility.HtmlEncode(Text) + "</td>");
        }
    }

    public class WebBrowser
    {
        public String UGET_CODE { get; set; }
        public String Data_Viewer { get; set; }
        public String ACTIVE_FIELD { get; set; }
    }

    public class XForm
    {
        internal readonly List<AComponent> Objects = new List<AComponent>();
        private readonly List<AComponent> _AuthObjects = new List<AComponent>();

        public String UID_CODE { get; set; }
        public String DbName { get; set; }

        public void AddObject(AComponent objComponent) { Objects.Add(objComponent); }

        /// <summary>A caption shown after the fields.</summary>
        public void AuthObject(AComponent objComponent) { _AuthObjects.Add(objComponent); }

        /// <summary>Each rule gives the field that it names (FIELD_NAME) its STATUS_CODE.</summary>
        public void AddXDepend(List<VContexts> Depends)
        {
            foreach (VContexts rule in Depends)
            {
                foreach (AComponent objComponent in Objects.Where(o => o.Name == rule.getValue("FIELD_NAME")))
                {
                    objComponent.STATUS_CODE = rule.getValue("STATUS_CODE");
                }
            }
        }

        // The fields by Index, then the captions; NEW_LINE starts a row.
        internal void Render(HtmlTextWriter w, String view, StreamContext Trans)
        {
            w.Write("<table><tr>");
            foreach (AComponent objComponent in Objects.OrderBy(o => o.Index).Concat(_AuthObjects))
            {
                if (objComponent.NEW_LINE && objComponent.STATUS_CODE != "HIDDEN") { w.Write("</tr><tr>"); }
                objComponent.Render(w, view, Trans);
            }
            w.Write("</tr></table>");
        }
    }

    /// <summary>The screen's field rules, from ZZDEPEND.</summary>
    public class XDepend
    {
        public String UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> Depends { get; private set; }

        public void Process() { Depends = Trans.Query("SELECT FIELD_NAME, STATUS_CODE FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE); }
    }

    public class XOption
    {
        public String UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
    }

    /// <summary>The screen's user-defined fields, from ZZCDF.</summary>
    public class ZZCDF
    {
        public String UID_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public List<VContexts> ZZCDFS { get; private set; }

        public void Process() { ZZCDFS = Trans.Query("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE); }
    }

    /// <summary>The lookup's choice of column: a list, or with STATUS_CODE HIDDEN a hidden field.</summary>
    public class WebOption
    {
        private readonly List<KeyValuePair<String, String>> _Options = new List<KeyValuePair<String, String>>();

        public String Name { get; set; }
        public String STATUS_CODE { get; set; }
        public String VIEW_STATUS_CODE { get; set; }
        public String VIEW_STAGEU_CODE { get; set; }
        public String Text { get; set; } = "";

        public void Add(String key, String caption) { _Options.Add(new KeyValuePair<String, String>(key, caption)); }

        internal void Render(HtmlTextWriter w)
        {
            String value = Text != "" || _Options.Count == 0 ? Text : _Options[0].Key;
            if (STATUS_CODE == "HIDDEN")
            {
                w.Write("<input type=\"hidden\" name=\"" + Name + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\">");
                return;
            }
            w.Write("<select name=\"" + Name + "\">");
            foreach (KeyValuePair<String, String> option in _Options)
            {
                w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(option.Key) + "\"" + (option.Key == value ? " selected" : "") + ">"
                    + HttpUtility.HtmlEncode(option.Value) + "</option>");
            }
            w.Write("</select>");
        }
    }

    /// <summary>The lookup: its column choice, its text, and Find, which posts RETRIEVE:LOOKUP.</summary>
    public class WebLookup
    {
        public String UGET_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public String DbName { get; set; }
        public WebOption XWebOption { get; set; }
        public String Text { get; set; } = "";

        internal void Render(HtmlTextWriter w, ZZCaptions objCaptions)
        {
            XWebOption.Render(w);
            w.Write("<input name=\"Txt_Lookup\" value=\"" + HttpUtility.HtmlAttributeEncode(Text)
                + "\" type=\"text\"><button type=\"button\" onclick=\"XPost('RETRIEVE:LOOKUP','VIEW','')\">" + HttpUtility.HtmlEncode(objCaptions.Caption("ZZSYS", "btn_FIND")) + "</button>");
        }
    }

    /// <summary>
    /// Buttons of the groups in BTNS_CODE (';'-separated) and of the class, from ZZBUTTON; a
    /// button whose DATA_STATUS is set shows only when DATA_STATUS_CODE is that.
    /// </summary>
    public class ZZBTNS
    {
        public String BTNS_CODE { get; set; }
        public String UID_CODE { get; set; }
        public String BTN_CLASS_CODE { get; set; } = "";
        public String VIEW_STAGEU_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public String DATA_STATUS_CODE { get; set; }
        public WebBTNS BTNS { get; private set; }

        public void Process()
        {
            BTNS = new WebBTNS();
            foreach (String code in BTNS_CODE.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                BTNS.AddRange(Trans.Query("SELECT * FROM ZZBUTTON WHERE BTNS_CODE = @p0 AND BTN_CLASS_CODE = @p1 ORDER BY ORDINAL", code, BTN_CLASS_CODE)
                    .Where(b => b.getValue("DATA_STATUS") == "" || b.getValue("DATA_STATUS") == DATA_STATUS_CODE));
            }
        }
    }

    public class dbToolbar : ZZBTNS
    {
        public WebBTNS XWebBTNS { get { return BTNS; } }
    }

    /// <summary>Buttons; each shows in the view statuses of its VIEW_STATUS and posts its EVENT_ARGS into EVENT_STATUS.</summary>
    public class WebBTNS : List<VContexts>
    {
        internal void Render(HtmlTextWriter w, String view, ZZCaptions objCaptions)
        {
            foreach (VContexts b in this.Where(b => b.getValue("VIEW_STATUS").Split(',').Contains(view)))
            {
                w.Write("<button type=\"button\" onclick=\"" + HttpUtility.HtmlAttributeEncode("XPost('" + b.getValue("EVENT_ARGS") + "','" + b.getValue("EVENT_STATUS") + "','')")
                    + "\">" + HttpUtility.HtmlEncode(objCaptions.Caption("ZZSYS", "btn_" + b.getValue("BTN_CODE"))) + "</button> ");
            }
        }
    }

    /// <summary>
    /// The list: the stored query USQL_CODE with the where clauses, at most PageSize rows. The row
    /// whose PK_DATA is Pointer_Value is marked, and a click on a row posts RETRIEVE:PICKUP with
    /// its PK_DATA.
    /// </summary>
    public class WebCellsPanel
    {
        private readonly List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
        private readonly Wxf _Wxf = new Wxf();

        public String ZZMUKI_EDITION { get; set; }
        public String Name { get; set; }
        public String UID_CODE { get; set; }
        public String USQL_CODE { get; set; }
        public String STATUS_CODE { get; set; }
        public Boolean IsRender { get; set; }
        public String DbName { get; set; }
        public Int32 PageSize { get; set; }
        public Boolean WxfLook_Up { get; set; }
        public StreamContext Trans { get; set; }
        public String VIEW_STATUS_CODE { get; set; }
        public String VIEW_STAGEU_CODE { get; set; }
        public String ZZEventArgs { get; set; }
        public String Pointer_Value { get; set; }
        public VContexts VIEW_STATUS { get; set; } = new VContexts();

        /// <summary>The list reads nothing of the request.</summary>
        public void OnInit(HttpContext objHttpContext) { }

        /// <summary>TABLE.COLUMN equals the value; an empty value adds nothing.</summary>
        public void AddSimpleWhereClause(String table, String column, String value)
        {
            if (!String.IsNullOrEmpty(value)) { _Clauses.Add(q => q.AddSimpleWhereClause(table + "." + column, value)); }
        }

        public void AddXWhereClause(String kind, String columns, String text) { _Clauses.Add(q => q.AddXWhereClause(kind, columns, text)); }

        public void Process()
        {
            ZZSQLStatement objSQL = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
            objSQL.Process(USQL_CODE);
            foreach (Action<ZZQLite> clause in _Clauses) { clause(objSQL.oZZQLite); }
            objSQL.oZZQLite.Make();
            QueryRows objRows = new QueryRows(Trans) { CommandText = objSQL.oZZQLite.SQLStatement, Top = PageSize };
            objRows.Open();
            ZZCOLUMN objColumns = new ZZCOLUMN { Trans = Trans };
            _Wxf.XDeclareStart();
            objSQL.oZZQLite.AttributeMappings.ForEach(_Wxf.XDeclare);
            _Wxf.XDeclareFinal();
            for (; !objRows.EOF; objRows.MoveNext())
            {
                _Wxf.AddNew();
                List<String> keys = new List<String>();
                for (int i = 0; i < _Wxf.Columns.Count; i++)
                {
                    AttributeMapping objColumn = _Wxf.Columns[i];
                    _Wxf[objColumn.Name] = objRows[i];
                    objColumns.getDefault(objColumn.TableName, objColumn.ColumnName);
                    if (objColumns.PK_COLUMN_BIT) { keys.Add(ZZGeneral.Base64Encoder(objColumn.ColumnName + "=" + objRows[i])); }
                }
                _Wxf.PK_DATA = String.Join("|", keys);
                _Wxf.Update();
            }
            objRows.Close();
        }

        internal void Render(HtmlTextWriter w, ZZCaptions objCaptions)
        {
            w.Write("<table class=\"list\"><tr>");
            foreach (AttributeMapping objColumn in _Wxf.Columns) { w.Write("<th>" + HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, "lbl_" + objColumn.ColumnName)) + "</th>"); }
            foreach (Dictionary<String, Object> row in _Wxf.Rows)
            {
                w.Write("</tr><tr" + ((String)row["PK_DATA"] == Pointer_Value ? " class=\"current\"" : "") + " onclick=\"XPost('RETRIEVE:PICKUP','VIEW','" + row["PK_DATA"] + "')\">");
                foreach (AttributeMapping objColumn in _Wxf.Columns) { w.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(row[objColumn.Name])) + "</td>"); }
            }
            w.Write("</tr></table>");
        }
    }

    /// <summary>The page: messages, toolbar, lookup, form, list and the hidden status fields.</summary>
    public class Window
    {
        private WebPanels _Panels;
        private WebLookup _Lookup;
        private XForm _Form;
        private WebCellsPanel _List;
        private WebBTNS _Toolbar = new WebBTNS();
        private String _Path = "";

        public StreamContext Trans { get; set; }
        public String ZZLiveBlock { get; set; }
        public String LOGON_LANG { get; set; }
        public String DbName { get; set; }
        public String UID_CODE { get; set; }
        public String Template { get; set; }
        public String VIEW_STATUS_CODE { get; set; } = "";
        public String VIEW_STAGEU_CODE { get; set; }
        public XStatus WindowsStatus { get; set; }
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
        public void AddLookUp(WebLookup objLookup) { _Lookup = objLookup; }
        public void AddWebForm(XForm objForm) { _Form = objForm; }
        public void AddWxfPanel(WebCellsPanel objList) { _List = objList; }
        public void AddToolBar(WebBTNS objButtons) { _Toolbar = objButtons; }

        /// <summary>Puts the posted values into the fields, the lookup and its option.</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest request = objHttpContext.Request;
            _Path = request.Path;
            foreach (AComponent objComponent in _Form.Objects.Where(o => request[o.Name] != null)) { objComponent.Text = request[objComponent.Name]; }
            _Lookup.Text = request["Txt_Lookup"] ?? "";
            _Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? "";
        }

        public void Render(HtmlTextWriter w)
        {
            ZZCaptions objCaptions = new ZZCaptions { DbName = DbName };
            objCaptions.LoadCaption();
            String view = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title><style>.current{background:#ddf}.message{color:#a00}"
                + ".list td{border-bottom:1px solid #ccc;cursor:pointer}</style><script>function XPost(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;"
                + "f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}function RefreshData(u,k,n){var f=document.forms[0],e=f.elements[n];"
                + "if(e.value!=e.defaultValue)XPost('DEFAULT',f.ZZVIEW_STATUS_CODE.value,'');}</script></head><body><form method=\"post\" action=\""
                + HttpUtility.HtmlAttributeEncode(_Path) + "\">");
            foreach (KeyValuePair<String, String> status in WindowsStatus.Values)
            {
                // The event fields are set by the button that posts; IsPostBack marks every post.
                String value = status.Key == "IsPostBack" ? "1" : status.Key.StartsWith("ZZEvent") ? "" : status.Value;
                w.Write("<input type=\"hidden\" name=\"" + status.Key + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\">");
            }
            foreach (LogisticException exc in Exceptions)
            {
                w.Write("<p class=\"message\">" + HttpUtility.HtmlEncode(objCaptions.Caption("ZZSYS", exc.Logistic) + " " + exc.Name + " " + exc.Refx) + "</p>");
            }
            w.Write("<div>");
            _Toolbar.Render(w, view, objCaptions);
            w.Write("</div><div>");
            _Lookup.Render(w, objCaptions);
            w.Write("</div>");
            _Form.Render(w, view, Trans);
            if (_List != null) { _List.Render(w, objCaptions); }
            w.Write("</form></body></html>");
        }
    }
}
