/*
 * Builds and renders one data-entry screen for rows keyed by PSC_NO, with fixed fields,
 * custom-defined fields, a lookup bar and a paged grid. OnInit must run first: it reads request
 * status values, opens the shared StreamContext, resolves logon id and language from the live
 * block, and creates every control, caption, permission-gated field and the grid panel inside a
 * Window. setValue and getValue copy values in each direction between those controls and a
 * UID08027BE entity; getValue also publishes the key to panel entries. Render then builds the
 * toolbar, writes the view status and stage back to the status data, filters the grid by a panel
 * value and the lookup text, and writes the HTML.
 */
using System;
using System.IO;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    public class UID08027BV
    {
        /// <summary>
        /// Tag passed as the source name to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID08027BV";
        /// <summary>
        /// Passed to the grid panel as ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Created in OnInit and null until then; every fixed field, custom field and hidden box is
        /// added to it, and it is then handed to the window.
        /// </summary>
        private XForm oXForm;
        /// <summary>
        /// Created in OnInit from DbName, and that one instance is given to every helper
        /// (converter, permissions, tab, window, lookup, toolbars, grid); any use before OnInit
        /// sees null.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// OnInit replaces this initial instance with the panel set built by dbTab. getValue and
        /// Render read and write entries in it by screen code and key.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        private XEventArgs objXEventArgs = new XEventArgs();
        /// <summary>
        /// Decides in OnInit whether the security and audit captions are placed on the form for the
        /// logged-on user.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Bound to the HTTP context in OnInit; supplies the event, view and language values and
        /// receives the view status and stage back in Render so the next request sees them.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        /// <summary>
        /// Lookup text box; Render adds a search filter to the grid only when both this text and
        /// the option text are nonempty.
        /// </summary>
        private WebLookup _WebLookup = new WebLookup();
        /// <summary>
        /// Column chooser for the lookup; its Text names one column, a semicolon-separated column
        /// list, or ZZLOOKUP_ANY_COLUMN.
        /// </summary>
        private WebOption _WebOption = new WebOption();
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

        /// <summary>
        /// Security and audit captions. They are placed on the form only when the access check in
        /// OnInit passes, but getValue fills their text in every case.
        /// </summary>
        private WebCaption objPSCDTLM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objPSCDTLM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objPSCDTLM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objPSCDTLM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objPSCDTLM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objPSCDTLM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objPSCDTLM_UZADD_DATE = new WebCaption();
        private WebCaption objPSCDTLM_UZADD_USER = new WebCaption();
        private WebCaption objPSCDTLM_UZCHG_DATE = new WebCaption();
        private WebCaption objPSCDTLM_UZCHG_USER = new WebCaption();
        private WebCaption objPSCDTLM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objPSCDTLM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Hidden box that OnInit adds to the form without any permission check.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objPSCDTLM_XUID_CODE = new WebCaption();
        //----CDF & CALICULATE
        private List<AComponent> _ZZCDFElect = new List<AComponent>();
        /// <summary>
        /// Handed to the window just before it renders.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();


        //----Variables
        private string _ATVT_CODE = "";
        /// <summary>
        /// Screen code used as the key for captions, permissions, tab panels, options, dependencies
        /// and the grid; OnInit assigns the same value again.
        /// </summary>
        private string UID_CODE = "UID08027B";
        private string _DbName = "";
        /// <summary>
        /// Starts as "NONE". The toolbars in Render take their status from the entity's
        /// DATA_STATUS_CODE, not from this field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";
        /// <summary>
        /// Given the live block and Trans in OnInit, after which setValue and getValue rely on it
        /// for every conversion.
        /// </summary>
        private XConvert _Convert = new XConvert();
        private ZZCaptions _Captions = new ZZCaptions();
        /// <summary>
        /// Record that setValue fills from the controls and getValue shows in them; Render also
        /// reads its status and PK_DATA.
        /// </summary>
        private UID08027BE _UID08027BEntity = new UID08027BE();

        //----WebForm definitions

        private WebTextBox objPSCDTLM_PSC_NO = new WebTextBox();
        private WebTextBox objPSCDTLM_PSC_DT = new WebTextBox();
        private WebDigitBox objPSCDTLM_SERIAL_NO = new WebDigitBox();
        private WebTextBox objPSCDTLM_WH_CODE = new WebTextBox();
        private WebBrowser objPSCDTLM_WH_CODEBrw = new WebBrowser();
        private WebTextBox objPSCDTLM_ITEM_NO = new WebTextBox();
        private WebBrowser objPSCDTLM_ITEM_NOBrw = new WebBrowser();
        private WebTextBox objVARIABLE_ITEM_NAME01 = new WebTextBox();
        private WebTextBox objVARIABLE_ITEM_NAME02 = new WebTextBox();
        private WebFloatBox objPSCDTLM_STK_QTY = new WebFloatBox();
        private WebTextBox objPSCDTLM_UOM_CODE = new WebTextBox();
        private WebFloatBox objPSCDTLM_TAG_QTY = new WebFloatBox();
        private WebFloatBox objPSCDTLM_DIFF_QTY = new WebFloatBox();
        private WebTextBox objPSCDTLM_REFX_NO = new WebTextBox();


        /// <summary>
        /// Empty; all setup happens in OnInit, which must be called before any other method.
        /// </summary>
        public UID08027BV()
        {

        }
        /// <summary>
        /// Reads each control's text into the entity, converting by field type: SERIAL_NO through
        /// ToInt, the three quantities through ToDecimal, and the rest as strings. For example,
        /// TAG_QTY text "12.50" is stored as the decimal 12.50. Controls must already exist and be
        /// named, so OnInit must have run.
        /// </summary>
        public void setValue()
        {
            _UID08027BEntity.PSC_NO = _Convert.ToString(objPSCDTLM_PSC_NO.Text);
            _UID08027BEntity.PSC_DT = _Convert.ToString(objPSCDTLM_PSC_DT.Text);
            // On a first request, where the status entry IsPostBack is empty, a nonempty
            // lnk_PSCDTLM_PSC_DT request value replaces the date taken from the box; on a postback
            // the box text is kept.
            if (_STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_PSCDTLM_PSC_DT") != "")
                {
                    _UID08027BEntity.PSC_DT = ZZGeneral.XRequest("lnk_PSCDTLM_PSC_DT");
                }
            }

            // Numeric fields are converted here; what an empty or non-numeric text becomes depends
            // on XConvert.
            _UID08027BEntity.SERIAL_NO = _Convert.ToInt(objPSCDTLM_SERIAL_NO.Text);
            _UID08027BEntity.WH_CODE = _Convert.ToString(objPSCDTLM_WH_CODE.Text);
            _UID08027BEntity.ITEM_NO = _Convert.ToString(objPSCDTLM_ITEM_NO.Text);
            _UID08027BEntity.ITEM_NAME01 = _Convert.ToString(objVARIABLE_ITEM_NAME01.Text);
            _UID08027BEntity.ITEM_NAME02 = _Convert.ToString(objVARIABLE_ITEM_NAME02.Text);
            _UID08027BEntity.STK_QTY = _Convert.ToDecimal(objPSCDTLM_STK_QTY.Text);
            _UID08027BEntity.UOM_CODE = _Convert.ToString(objPSCDTLM_UOM_CODE.Text);
            _UID08027BEntity.TAG_QTY = _Convert.ToDecimal(objPSCDTLM_TAG_QTY.Text);
            _UID08027BEntity.DIFF_QTY = _Convert.ToDecimal(objPSCDTLM_DIFF_QTY.Text);
            _UID08027BEntity.REFX_NO = _Convert.ToString(objPSCDTLM_REFX_NO.Text);
        }
        /// <summary>
        /// Writes the entity back into the controls, the reverse of setValue. It also stores PSC_NO
        /// and PSC_DT under keys XPSC_NO and XPSC_DT in the UID08027B panel, where other panels can
        /// read them.
        /// </summary>
        public void getValue()
        {

            objWebPanels["UID08027B", "XPSC_NO"] = _Convert.ToString(_UID08027BEntity.PSC_NO);
            objWebPanels["UID08027B", "XPSC_DT"] = _Convert.ToString(_UID08027BEntity.PSC_DT);

            // Numbers are turned back into text through the converter, so the box shows that
            // converter's number format.
            objPSCDTLM_PSC_NO.Text = _Convert.ToString(_UID08027BEntity.PSC_NO);
            objPSCDTLM_PSC_DT.Text = _Convert.ToString(_UID08027BEntity.PSC_DT);
            objPSCDTLM_SERIAL_NO.Text = _Convert.ToString(_UID08027BEntity.SERIAL_NO);
            objPSCDTLM_WH_CODE.Text = _Convert.ToString(_UID08027BEntity.WH_CODE);
            objPSCDTLM_ITEM_NO.Text = _Convert.ToString(_UID08027BEntity.ITEM_NO);
            objVARIABLE_ITEM_NAME01.Text = _Convert.ToString(_UID08027BEntity.ITEM_NAME01);
            objVARIABLE_ITEM_NAME02.Text = _Convert.ToString(_UID08027BEntity.ITEM_NAME02);
            objPSCDTLM_STK_QTY.Text = _Convert.ToString(_UID08027BEntity.STK_QTY);
            objPSCDTLM_UOM_CODE.Text = _Convert.ToString(_UID08027BEntity.UOM_CODE);
            objPSCDTLM_TAG_QTY.Text = _Convert.ToString(_UID08027BEntity.TAG_QTY);
            objPSCDTLM_DIFF_QTY.Text = _Convert.ToString(_UID08027BEntity.DIFF_QTY);
            objPSCDTLM_REFX_NO.Text = _Convert.ToString(_UID08027BEntity.REFX_NO);
            // Security and audit values are assigned without conversion; only USECURITY_RIGHT
            // needs ToString because it is not a string on the entity.
            objPSCDTLM_USECURITY_CODE1.Text = _UID08027BEntity.USECURITY_CODE1;
            objPSCDTLM_USECURITY_CODE2.Text = _UID08027BEntity.USECURITY_CODE2;
            objPSCDTLM_USECURITY_CODE3.Text = _UID08027BEntity.USECURITY_CODE3;
            objPSCDTLM_USECURITY_CODE4.Text = _UID08027BEntity.USECURITY_CODE4;
            objPSCDTLM_USECURITY_CODE5.Text = _UID08027BEntity.USECURITY_CODE5;
            objPSCDTLM_USECURITY_CODE6.Text = _UID08027BEntity.USECURITY_CODE6;
            objPSCDTLM_USECURITY_RIGHT.Text = _UID08027BEntity.USECURITY_RIGHT.ToString();
            objPSCDTLM_UZADD_DATE.Text = _UID08027BEntity.UZADD_DATE;
            objPSCDTLM_UZADD_USER.Text = _UID08027BEntity.UZADD_USER;
            objPSCDTLM_UZCHG_DATE.Text = _UID08027BEntity.UZCHG_DATE;
            objPSCDTLM_UZCHG_USER.Text = _UID08027BEntity.UZCHG_USER;
        }
        /// <summary>
        /// Builds the whole screen for one request. Order matters: DbName and the status data come
        /// first, Trans is created from DbName before any helper gets it, captions are loaded
        /// before any Caption call, every control is added before dependencies are processed, and
        /// the window's own OnInit runs last once forms, lookup and grid are attached.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            UID_CODE = "UID08027B";
            // Needed first because the StreamContext, captions, lookup, form and grid all take
            // this name.
            DbName = ZZGeneral.DbName();
            // Binds the status data to the context; the reads below depend on it.
            _STATUS_DATA.OnInit(objHttpContext);

            // Records this screen's code and its query code in the status data.
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID08027B";




            // Copies the event, language and view values from the status data into this object's
            // properties for later use by Render.
            ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            ZZEventStage = _STATUS_DATA["ZZEventStage"];
            ZZEventArgs = _STATUS_DATA["ZZEventArgs"];

            ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];

            // The single transaction context shared by all helpers created below.
            Trans = new StreamContext(DbName);

            ZZTrace.Debug(ZFILE_NAME,  "...123456...---" + ZZLiveBlock);
            XLiveManagement OB = XLiveManagement.getInstance();
            OB.DbName = DbName;
            // The live block read from the status data selects the session record; its LOGON_ID
            // later decides the security-caption check.
            ZZLOGON_ID = OB[ZZLiveBlock].getValue("LOGON_ID");
            // The language from the status data wins; the live-block language is used only when
            // that value is empty.
            if ( LOGON_LANG == "" )
            {
                LOGON_LANG = OB[ZZLiveBlock].getValue("LOGON_LANG");
            }

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            //---- DocsPermission trans definition
            _DocsPermission.Trans = Trans;
            // Builds the tab panels for this screen; they replace the field's initial panel set
            // and are attached to the window, so later getValue and Render calls write into the
            // attached set.
            dbTab objTab = new dbTab();
            objTab.UID_CODE = UID_CODE;
            objTab.Trans = Trans;
            objTab.Create();
            objWebPanels = objTab.Panels;
            oWindow.AddPanels(objWebPanels);
            //---- Main Window
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;
            ZZSetting objSetting = new ZZSetting();
            objSetting.Trans = Trans;
            //---- start caption
            _Captions.LoadCaption();
            // Quick-field option starts visible in VIEW status.
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";

            // Reads the ZZLOOKUP_ANY_COLUMN setting with "YES" as its default. When true, an
            // any-column entry is added and the option's STATUS_CODE and VIEW_STAGEU_CODE become
            // HIDDEN.
            bool IsXLookup = objSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (IsXLookup)
            {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN",
                               _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";

            }

            // The six searchable columns; the same list is rebuilt in Render as Lookup_ANY for the
            // any-column search, so a column added here should be added there too.
            _WebOption.Add("PSCDTLM.PSC_NO",
                           _Captions.Caption(UID_CODE, "lbl_PSC_NO"));
            _WebOption.Add("PSCDTLM.PSC_DT",
                           _Captions.Caption(UID_CODE, "lbl_PSC_DT"));
            _WebOption.Add("PSCDTLM.WH_CODE",
                           _Captions.Caption(UID_CODE, "lbl_WH_CODE"));
            _WebOption.Add("PSCDTLM.ITEM_NO",
                           _Captions.Caption(UID_CODE, "lbl_ITEM_NO"));
            _WebOption.Add("PSCDTLM.UOM_CODE",
                           _Captions.Caption(UID_CODE, "lbl_UOM_CODE"));
            _WebOption.Add("PSCDTLM.REFX_NO",
                           _Captions.Caption(UID_CODE, "lbl_REFX_NO"));
            // Loading Lookup 
            _WebLookup.UGET_CODE = "QDD08027B";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            // ----Text Option
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            //Window Form Constructor
            // AddXDepend -----*****
            XOption objOption = new XOption();
            objOption.UID_CODE = UID_CODE;
            objOption.Trans = Trans;

            XDepend objDepend = new XDepend();
            objDepend.UID_CODE = UID_CODE;
            objDepend.Trans = Trans;

            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;

            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
            // Each fixed control is set up the same way: Name is the client id, Length the maximum
            // characters, Decimal_Point the decimals, STATUS_CODE the statuses it responds to
            // (empty, HIDDEN, or ADDNEW,UPDATE), Index its order in steps of 1000 from 102000, and
            // NEW_LINE false keeps it on the line of the control before it.
            objPSCDTLM_PSC_NO.Name = "Txt_PSCDTLM_PSC_NO";
            objPSCDTLM_PSC_NO.OnBlurEvents = "";
            objPSCDTLM_PSC_NO.Length = 12;
            objPSCDTLM_PSC_NO.Height = 0;
            objPSCDTLM_PSC_NO.Decimal_Point = 0;
            objPSCDTLM_PSC_NO.STATUS_CODE = "";
            // The key field is the first compulsory entry.
            objPSCDTLM_PSC_NO.Compulsory = true;
            objPSCDTLM_PSC_NO.Caption = _Captions.Caption(UID_CODE, "lbl_PSC_NO");
            objPSCDTLM_PSC_NO.COLSPAN = 1;
            objPSCDTLM_PSC_NO.ROWSPAN = 1;
            objPSCDTLM_PSC_NO.Index = 102000;
            objPSCDTLM_PSC_NO.NEW_LINE = true;
            objPSCDTLM_PSC_NO.NEW_CELL = true;
            objPSCDTLM_PSC_NO.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_PSC_NO);
            objPSCDTLM_PSC_DT.Name = "Txt_PSCDTLM_PSC_DT";
            objPSCDTLM_PSC_DT.OnBlurEvents = "";
            objPSCDTLM_PSC_DT.Length = 16;
            objPSCDTLM_PSC_DT.Height = 0;
            objPSCDTLM_PSC_DT.Decimal_Point = 0;
            // The date is hidden and optional; setValue can still fill it from the request on a
            // first load.
            objPSCDTLM_PSC_DT.STATUS_CODE = "HIDDEN";
            objPSCDTLM_PSC_DT.Compulsory = false;
            objPSCDTLM_PSC_DT.Caption = _Captions.Caption(UID_CODE, "lbl_PSC_DT");
            objPSCDTLM_PSC_DT.COLSPAN = 1;
            objPSCDTLM_PSC_DT.ROWSPAN = 1;
            objPSCDTLM_PSC_DT.Index = 103000;
            objPSCDTLM_PSC_DT.NEW_LINE = true;
            objPSCDTLM_PSC_DT.NEW_CELL = true;
            objPSCDTLM_PSC_DT.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_PSC_DT);
            objPSCDTLM_SERIAL_NO.Name = "Txt_PSCDTLM_SERIAL_NO";
            objPSCDTLM_SERIAL_NO.OnBlurEvents = "";
            objPSCDTLM_SERIAL_NO.Length = 5;
            objPSCDTLM_SERIAL_NO.Height = 0;
            objPSCDTLM_SERIAL_NO.Decimal_Point = 0;
            objPSCDTLM_SERIAL_NO.STATUS_CODE = "";
            objPSCDTLM_SERIAL_NO.Compulsory = false;
            objPSCDTLM_SERIAL_NO.Caption = _Captions.Caption(UID_CODE, "lbl_SERIAL_NO");
            objPSCDTLM_SERIAL_NO.COLSPAN = 1;
            objPSCDTLM_SERIAL_NO.ROWSPAN = 1;
            objPSCDTLM_SERIAL_NO.Index = 104000;
            // NEW_LINE false puts SERIAL_NO on the same line as the control ordered just before
            // it.
            objPSCDTLM_SERIAL_NO.NEW_LINE = false;
            objPSCDTLM_SERIAL_NO.NEW_CELL = true;
            objPSCDTLM_SERIAL_NO.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_SERIAL_NO);
            objPSCDTLM_WH_CODE.Name = "Txt_PSCDTLM_WH_CODE";
            objPSCDTLM_WH_CODE.OnBlurEvents = "";
            objPSCDTLM_WH_CODE.Length = 8;
            objPSCDTLM_WH_CODE.Height = 0;
            objPSCDTLM_WH_CODE.Decimal_Point = 0;
            // Warehouse code can be entered only in ADDNEW and UPDATE statuses and is compulsory.
            objPSCDTLM_WH_CODE.STATUS_CODE = "ADDNEW,UPDATE";
            objPSCDTLM_WH_CODE.Compulsory = true;
            objPSCDTLM_WH_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_WH_CODE");
            objPSCDTLM_WH_CODE.COLSPAN = 1;
            objPSCDTLM_WH_CODE.ROWSPAN = 1;
            objPSCDTLM_WH_CODE.Index = 105000;
            objPSCDTLM_WH_CODE.NEW_LINE = true;
            objPSCDTLM_WH_CODE.NEW_CELL = true;
            objPSCDTLM_WH_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_WH_CODE);
            // Attaches a browse picker: UGET_CODE selects the browse source and ACTIVE_FIELD the
            // column returned into the box; the blur handler calls RefreshData with the source
            // code, the XREF mode and this box's client id.
            objPSCDTLM_WH_CODE.Browser = objPSCDTLM_WH_CODEBrw;
            objPSCDTLM_WH_CODEBrw.UGET_CODE = "WH_CODE";
            objPSCDTLM_WH_CODEBrw.Data_Viewer = "";
            objPSCDTLM_WH_CODEBrw.ACTIVE_FIELD = "WHCDTBM.WH_CODE";
            objPSCDTLM_WH_CODE.OnBlurEvents = "RefreshData('WH_CODE','XREF','Txt_PSCDTLM_WH_CODE');";
            objPSCDTLM_WH_CODE.UGET_CODE = "WH_CODE";
            objPSCDTLM_ITEM_NO.Name = "Txt_PSCDTLM_ITEM_NO";
            objPSCDTLM_ITEM_NO.OnBlurEvents = "";
            objPSCDTLM_ITEM_NO.Length = 18;
            objPSCDTLM_ITEM_NO.Height = 0;
            objPSCDTLM_ITEM_NO.Decimal_Point = 0;
            // Item number follows the same pattern as the warehouse code, with its own browse
            // source and PARTBLM.ITEM_NO as the returned column.
            objPSCDTLM_ITEM_NO.STATUS_CODE = "ADDNEW,UPDATE";
            objPSCDTLM_ITEM_NO.Compulsory = true;
            objPSCDTLM_ITEM_NO.Caption = _Captions.Caption(UID_CODE, "lbl_ITEM_NO");
            objPSCDTLM_ITEM_NO.COLSPAN = 1;
            objPSCDTLM_ITEM_NO.ROWSPAN = 1;
            objPSCDTLM_ITEM_NO.Index = 106000;
            objPSCDTLM_ITEM_NO.NEW_LINE = true;
            objPSCDTLM_ITEM_NO.NEW_CELL = true;
            objPSCDTLM_ITEM_NO.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_ITEM_NO);
            objPSCDTLM_ITEM_NO.Browser = objPSCDTLM_ITEM_NOBrw;
            objPSCDTLM_ITEM_NOBrw.UGET_CODE = "BXD20143A";
            objPSCDTLM_ITEM_NOBrw.Data_Viewer = "";
            objPSCDTLM_ITEM_NOBrw.ACTIVE_FIELD = "PARTBLM.ITEM_NO";
            objPSCDTLM_ITEM_NO.OnBlurEvents = "RefreshData('BXD20143A','XREF','Txt_PSCDTLM_ITEM_NO');";
            objPSCDTLM_ITEM_NO.OnBlurEvents = "RefreshData('BXD20144A','VIEW','Txt_PSCDTLM_ITEM_NO');";
            objPSCDTLM_ITEM_NO.UGET_CODE = "BXD20143A";
            objVARIABLE_ITEM_NAME01.Name = "Txt_VARIABLE_ITEM_NAME01";
            objVARIABLE_ITEM_NAME01.OnBlurEvents = "";
            objVARIABLE_ITEM_NAME01.Length = 40;
            objVARIABLE_ITEM_NAME01.Height = 0;
            objVARIABLE_ITEM_NAME01.Decimal_Point = 0;
            objVARIABLE_ITEM_NAME01.STATUS_CODE = "";
            objVARIABLE_ITEM_NAME01.Compulsory = false;
            objVARIABLE_ITEM_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_ITEM_NAME01");
            // The two item names each span four cells and sit on their own lines.
            objVARIABLE_ITEM_NAME01.COLSPAN = 4;
            objVARIABLE_ITEM_NAME01.ROWSPAN = 1;
            objVARIABLE_ITEM_NAME01.Index = 107000;
            objVARIABLE_ITEM_NAME01.NEW_LINE = true;
            objVARIABLE_ITEM_NAME01.NEW_CELL = true;
            objVARIABLE_ITEM_NAME01.LINE_REVEAL = false;
            oXForm.AddObject(objVARIABLE_ITEM_NAME01);
            objVARIABLE_ITEM_NAME02.Name = "Txt_VARIABLE_ITEM_NAME02";
            objVARIABLE_ITEM_NAME02.OnBlurEvents = "";
            objVARIABLE_ITEM_NAME02.Length = 40;
            objVARIABLE_ITEM_NAME02.Height = 0;
            objVARIABLE_ITEM_NAME02.Decimal_Point = 0;
            objVARIABLE_ITEM_NAME02.STATUS_CODE = "";
            objVARIABLE_ITEM_NAME02.Compulsory = false;
            objVARIABLE_ITEM_NAME02.Caption = _Captions.Caption(UID_CODE, "lbl_ITEM_NAME02");
            objVARIABLE_ITEM_NAME02.COLSPAN = 4;
            objVARIABLE_ITEM_NAME02.ROWSPAN = 1;
            objVARIABLE_ITEM_NAME02.Index = 108000;
            objVARIABLE_ITEM_NAME02.NEW_LINE = true;
            objVARIABLE_ITEM_NAME02.NEW_CELL = true;
            objVARIABLE_ITEM_NAME02.LINE_REVEAL = false;
            oXForm.AddObject(objVARIABLE_ITEM_NAME02);
            objPSCDTLM_STK_QTY.Name = "Txt_PSCDTLM_STK_QTY";
            objPSCDTLM_STK_QTY.OnBlurEvents = "";
            objPSCDTLM_STK_QTY.Length = 18;
            objPSCDTLM_STK_QTY.Height = 0;
            // Quantities allow 18 characters and two decimals; of the three, only TAG_QTY is
            // marked for ADDNEW,UPDATE.
            objPSCDTLM_STK_QTY.Decimal_Point = 2;
            objPSCDTLM_STK_QTY.STATUS_CODE = "";
            objPSCDTLM_STK_QTY.Compulsory = false;
            objPSCDTLM_STK_QTY.Caption = _Captions.Caption(UID_CODE, "lbl_STK_QTY");
            objPSCDTLM_STK_QTY.COLSPAN = 1;
            objPSCDTLM_STK_QTY.ROWSPAN = 1;
            objPSCDTLM_STK_QTY.Index = 109000;
            objPSCDTLM_STK_QTY.NEW_LINE = true;
            objPSCDTLM_STK_QTY.NEW_CELL = true;
            objPSCDTLM_STK_QTY.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_STK_QTY);
            objPSCDTLM_UOM_CODE.Name = "Txt_PSCDTLM_UOM_CODE";
            objPSCDTLM_UOM_CODE.OnBlurEvents = "";
            objPSCDTLM_UOM_CODE.Length = 6;
            objPSCDTLM_UOM_CODE.Height = 0;
            objPSCDTLM_UOM_CODE.Decimal_Point = 0;
            objPSCDTLM_UOM_CODE.STATUS_CODE = "";
            objPSCDTLM_UOM_CODE.Compulsory = false;
            objPSCDTLM_UOM_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UOM_CODE");
            objPSCDTLM_UOM_CODE.COLSPAN = 1;
            objPSCDTLM_UOM_CODE.ROWSPAN = 1;
            objPSCDTLM_UOM_CODE.Index = 110000;
            // Unit of measure sits on the same line as STK_QTY.
            objPSCDTLM_UOM_CODE.NEW_LINE = false;
            objPSCDTLM_UOM_CODE.NEW_CELL = true;
            objPSCDTLM_UOM_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_UOM_CODE);
            objPSCDTLM_TAG_QTY.Name = "Txt_PSCDTLM_TAG_QTY";
            objPSCDTLM_TAG_QTY.OnBlurEvents = "";
            objPSCDTLM_TAG_QTY.Length = 18;
            objPSCDTLM_TAG_QTY.Height = 0;
            objPSCDTLM_TAG_QTY.Decimal_Point = 2;
            objPSCDTLM_TAG_QTY.STATUS_CODE = "ADDNEW,UPDATE";
            objPSCDTLM_TAG_QTY.Compulsory = false;
            objPSCDTLM_TAG_QTY.Caption = _Captions.Caption(UID_CODE, "lbl_TAG_QTY");
            objPSCDTLM_TAG_QTY.COLSPAN = 1;
            objPSCDTLM_TAG_QTY.ROWSPAN = 1;
            objPSCDTLM_TAG_QTY.Index = 111000;
            objPSCDTLM_TAG_QTY.NEW_LINE = true;
            objPSCDTLM_TAG_QTY.NEW_CELL = true;
            objPSCDTLM_TAG_QTY.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_TAG_QTY);
            objPSCDTLM_DIFF_QTY.Name = "Txt_PSCDTLM_DIFF_QTY";
            objPSCDTLM_DIFF_QTY.OnBlurEvents = "";
            objPSCDTLM_DIFF_QTY.Length = 18;
            objPSCDTLM_DIFF_QTY.Height = 0;
            objPSCDTLM_DIFF_QTY.Decimal_Point = 2;
            objPSCDTLM_DIFF_QTY.STATUS_CODE = "";
            objPSCDTLM_DIFF_QTY.Compulsory = false;
            objPSCDTLM_DIFF_QTY.Caption = _Captions.Caption(UID_CODE, "lbl_DIFF_QTY");
            objPSCDTLM_DIFF_QTY.COLSPAN = 1;
            objPSCDTLM_DIFF_QTY.ROWSPAN = 1;
            objPSCDTLM_DIFF_QTY.Index = 112000;
            // DIFF_QTY sits on the same line as TAG_QTY. This code neither computes nor checks it;
            // setValue stores whatever the box holds.
            objPSCDTLM_DIFF_QTY.NEW_LINE = false;
            objPSCDTLM_DIFF_QTY.NEW_CELL = true;
            objPSCDTLM_DIFF_QTY.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_DIFF_QTY);
            objPSCDTLM_REFX_NO.Name = "Txt_PSCDTLM_REFX_NO";
            objPSCDTLM_REFX_NO.OnBlurEvents = "";
            objPSCDTLM_REFX_NO.Length = 12;
            objPSCDTLM_REFX_NO.Height = 0;
            objPSCDTLM_REFX_NO.Decimal_Point = 0;
            objPSCDTLM_REFX_NO.STATUS_CODE = "ADDNEW,UPDATE";
            objPSCDTLM_REFX_NO.Compulsory = false;
            objPSCDTLM_REFX_NO.Caption = _Captions.Caption(UID_CODE, "lbl_REFX_NO");
            objPSCDTLM_REFX_NO.COLSPAN = 1;
            objPSCDTLM_REFX_NO.ROWSPAN = 1;
            objPSCDTLM_REFX_NO.Index = 113000;
            objPSCDTLM_REFX_NO.NEW_LINE = true;
            objPSCDTLM_REFX_NO.NEW_CELL = true;
            objPSCDTLM_REFX_NO.LINE_REVEAL = false;
            oXForm.AddObject(objPSCDTLM_REFX_NO);
            // CDF Form
            // Loading & Defination CDF...!
            objZZCDF.Process();
            foreach (VContexts objCDFI in objZZCDF.ZZCDFS)
            {
                AComponent objCDFN;
                // Type code D gives a date box, L a check box, N a float box, and any other code a
                // text box. For example, a record with CDF_TP_CODE "N", CDF_CODE "X1" and
                // COLUMN_NULLABLE false becomes a float box named Txt_CDF_X1 with Compulsory true.
                if (objCDFI.getValue("CDF_TP_CODE") == "D")
                {
                    objCDFN = new WebDateBox();
                }
                else if (objCDFI.getValue("CDF_TP_CODE") == "L")
                {
                    objCDFN = new WebCheckBox();
                }
                else if (objCDFI.getValue("CDF_TP_CODE") == "N")
                {
                    objCDFN = new WebFloatBox();
                }
                else
                {
                    objCDFN = new WebTextBox();
                }
                objCDFN.Name = "Txt_CDF_" + objCDFI.getValue("CDF_CODE");
                objCDFN.Length = objCDFI.getInteger("CDF_LENGTH");
                // Custom fields use Height 1, while the fixed fields use 0.
                objCDFN.Height = 1;
                objCDFN.Decimal_Point = objCDFI.getInteger("DECIMAL_POINT");
                objCDFN.STATUS_CODE = objCDFI.getValue("STATUS_CODE");
                // A non-nullable column makes the field compulsory.
                objCDFN.Compulsory = !(objCDFI.getBoolean("COLUMN_NULLABLE"));
                // A LABEL_ID goes through the caption table; when it is empty, CDF_NAME01 is shown
                // as given.
                if (objCDFI.getValue("LABEL_ID") != "")
                {
                    objCDFN.Caption = _Captions.Caption(UID_CODE, objCDFI.getValue("LABEL_ID"));
                }
                else
                {
                    objCDFN.Caption = objCDFI.getValue("CDF_NAME01");
                }

                objCDFN.COLSPAN = 1;
                objCDFN.ROWSPAN = 1;
                // ORDINAL becomes the sort index, so a custom field's position among the fixed
                // fields depends on how its ORDINAL compares with 102000 to 113000.
                objCDFN.Index = objCDFI.getInteger("ORDINAL");
                objCDFN.NEW_LINE = true;
                objCDFN.NEW_CELL = true;
                objCDFN.LINE_REVEAL = false;
                _ZZCDFElect.Add(objCDFN);
                oXForm.AddObject(objCDFN);
            }

            //----Authorize
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
            {
                objPSCDTLM_USECURITY_CODE1.NEW_LINE = true;
                objPSCDTLM_USECURITY_CODE1.Name = "Txt_PSCDTLM_USECURITY_CODE1";
                objPSCDTLM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objPSCDTLM_USECURITY_CODE1);
                objPSCDTLM_USECURITY_CODE2.Name = "Txt_PSCDTLM_USECURITY_CODE2";
                objPSCDTLM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objPSCDTLM_USECURITY_CODE2);
                objPSCDTLM_USECURITY_CODE3.NEW_LINE = true;
                objPSCDTLM_USECURITY_CODE3.Name = "Txt_PSCDTLM_USECURITY_CODE3";
                objPSCDTLM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objPSCDTLM_USECURITY_CODE3);
                objPSCDTLM_USECURITY_CODE4.Name = "Txt_PSCDTLM_USECURITY_CODE4";
                objPSCDTLM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objPSCDTLM_USECURITY_CODE4);
                objPSCDTLM_USECURITY_CODE5.NEW_LINE = true;
                objPSCDTLM_USECURITY_CODE5.Name = "Txt_PSCDTLM_USECURITY_CODE5";
                objPSCDTLM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objPSCDTLM_USECURITY_CODE5);
                objPSCDTLM_USECURITY_CODE6.Name = "Txt_PSCDTLM_USECURITY_CODE6";
                objPSCDTLM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objPSCDTLM_USECURITY_CODE6);
                objPSCDTLM_USECURITY_RIGHT.NEW_LINE = true;
                objPSCDTLM_USECURITY_RIGHT.Name = "Txt_PSCDTLM_USECURITY_RIGHT";
                objPSCDTLM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objPSCDTLM_USECURITY_RIGHT);
                objPSCDTLM_USTAGE_CODE.NEW_LINE = false;
                objPSCDTLM_USTAGE_CODE.Name = "Txt_PSCDTLM_USTAGE_CODE";
                objPSCDTLM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objPSCDTLM_USTAGE_CODE);
                objPSCDTLM_UZADD_DATE.NEW_LINE = true;
                objPSCDTLM_UZADD_DATE.Name = "Txt_PSCDTLM_UZADD_DATE";
                objPSCDTLM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objPSCDTLM_UZADD_DATE);
                objPSCDTLM_UZADD_USER.Name = "Txt_PSCDTLM_UZADD_USER";
                objPSCDTLM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objPSCDTLM_UZADD_USER);
                objPSCDTLM_UZCHG_DATE.NEW_LINE = true;
                objPSCDTLM_UZCHG_DATE.Name = "Txt_PSCDTLM_UZCHG_DATE";
                objPSCDTLM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objPSCDTLM_UZCHG_DATE);
                objPSCDTLM_UZCHG_USER.Name = "Txt_PSCDTLM_UZCHG_USER";
                objPSCDTLM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objPSCDTLM_UZCHG_USER);
            }
            //---- Data VFS StreamCode
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            //---- XUID_CODE Captions
            objPSCDTLM_XUID_CODE.NEW_LINE = true;
            objPSCDTLM_XUID_CODE.Name = "Txt_PSCDTLM_XUID_CODE";
            objPSCDTLM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objPSCDTLM_XUID_CODE.Text = UID_CODE;
            oXForm.AuthObject(objPSCDTLM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // Dependencies are loaded after every control is on the form, and only then is the
            // form given to the window.
            objDepend.Process();
            oXForm.AddXDepend(objDepend.Depends);
            oWindow.AddWebForm(oXForm);
            // Wxf panel design ... 

            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;

            // Grid panel named Wxf, bound to query QID08027B, in VIEW status, with 15 rows per
            // page.
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            _WebCellsPanel.USQL_CODE = "QID08027B";

            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            _WebCellsPanel.PageSize = 15;

            // The panel's OnInit runs before WxfLook_Up is set.
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            
            // USQL_CODE is set to a nonempty code above, so the panel is attached unless its own
            // OnInit cleared that code.
            if (_WebCellsPanel.USQL_CODE != "")
            {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }

            // The window is initialised last, after the panels, lookup, form and grid have been
            // added.
            oWindow.DbName = DbName;
            oWindow.OnInit(objHttpContext);
        }
        /// <summary>
        /// Produces the page for this request and needs OnInit first, since it relies on Trans, the
        /// panels, the lookup and the grid created there.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter)
        {
            // Publishes the grid's view status and the current stage into the UID08027B panel.
            objWebPanels.setValue("UID08027B", "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID08027B", "stage"] = ZZVIEW_STAGEU_CODE;

            // The BASIC_POST toolbar is built from the entity's DATA_STATUS_CODE, so the buttons
            // follow the loaded record's status.
            dbToolbar objToolbar = new dbToolbar();
            objToolbar.BTNS_CODE = "BASIC_POST;";
            objToolbar.UID_CODE = UID_CODE;

            objToolbar.Trans = Trans;
            objToolbar.DATA_STATUS_CODE = _UID08027BEntity.DATA_STATUS_CODE;
            objToolbar.Process();
            objWebBTNS = objToolbar.XWebBTNS;

            ZZBTNS objFunctions = new ZZBTNS();
            objFunctions.BTNS_CODE = "UID08027B_FUNS;Basic_VFS";
            objFunctions.UID_CODE = UID_CODE;
            objFunctions.BTN_CLASS_CODE = "FUNS";
            objFunctions.Trans = Trans;
            objFunctions.DATA_STATUS_CODE = _UID08027BEntity.DATA_STATUS_CODE;
            objFunctions.Process();
            if (objFunctions.BTNS != null)
            {

            }
            // Print buttons also take the view stage into account.
            ZZBTNS objPrints = new ZZBTNS();
            objPrints.BTNS_CODE = "ADVANCE;UID08027B";
            objPrints.UID_CODE = UID_CODE;
            objPrints.BTN_CLASS_CODE = "PRINT";
            objPrints.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objPrints.Trans = Trans;
            objPrints.DATA_STATUS_CODE = _UID08027BEntity.DATA_STATUS_CODE;
            objPrints.Process();
            if (objPrints.BTNS != null)
            {

            }
            // Only the BASIC_POST toolbar is attached to the window here.
            oWindow.AddToolBar(objWebBTNS);
            //---- XVIEW_STAGE_CODE-------
            objPSCDTLM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            // Writes the view status and stage back so the next request reads the same values in
            // OnInit.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // Points the grid at the entity's primary-key data.
            _WebCellsPanel.Pointer_Value = _UID08027BEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "")
            {
                // Limits the grid to rows whose PSC_NO equals XPSC_NO in the UID08027A panel, a
                // different key from the UID08027B entries that getValue writes.
                _WebCellsPanel.AddSimpleWhereClause("PSCDTLM", "PSC_NO",objWebPanels["UID08027A","XPSC_NO"]);
                // A search filter is added only when both an option and lookup text are present.
                if (_WebOption.Text != "" && _WebLookup.Text != "")
                {
                    // Accumulates
                    // ";PSCDTLM.PSC_NO;PSCDTLM.PSC_DT;PSCDTLM.WH_CODE;PSCDTLM.ITEM_NO;PSCDTLM.UOM_CODE;PSCDTLM.REFX_NO",
                    // with a leading semicolon, for the any-column case.
                    string Lookup_ANY = "";

                    Lookup_ANY += ";PSCDTLM.PSC_NO";
                    Lookup_ANY += ";PSCDTLM.PSC_DT";
                    Lookup_ANY += ";PSCDTLM.WH_CODE";
                    Lookup_ANY += ";PSCDTLM.ITEM_NO";
                    Lookup_ANY += ";PSCDTLM.UOM_CODE";
                    Lookup_ANY += ";PSCDTLM.REFX_NO";

                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // Option text that already holds a semicolon is passed on as a column list;
                    // exactly ZZLOOKUP_ANY_COLUMN expands to the six columns above; anything else
                    // is one column with an empty first argument. For example, option
                    // "PSCDTLM.ITEM_NO" with lookup "A1" gives AddXWhereClause("",
                    // "PSCDTLM.ITEM_NO", "A1").
                    if (_WebOption.Text.IndexOf(";") >= 0) // Any Column Multi
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);

                    }
                    else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", Lookup_ANY, _WebLookup.Text);
                    }
                    else
                    {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }
            }
            // Runs the grid query after every where clause has been added.
            _WebCellsPanel.Process();
            // The window receives the status data, screen code, Trans and exceptions before it
            // writes the HTML, with an empty template.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = UID_CODE;
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);
        }
        /// <summary>
        /// Replacing the entity changes what setValue fills, what getValue shows, and the status
        /// and key Render uses.
        /// </summary>
        public UID08027BE Entity
        {
            get { return _UID08027BEntity; }
            set { _UID08027BEntity = value; }
        }
        /// <summary>
        /// Passes through to the lookup box; a value set before Render drives the grid search.
        /// </summary>
        public string ZZLookup
        {
            get
            {
                return _WebLookup.Text;
            }
            set
            {
                _WebLookup.Text = value;
            }
        }
        /// <summary>
        /// Passes through to the option; see the three cases in Render.
        /// </summary>
        public string ZZWebOption
        {
            get
            {
                return _WebOption.Text;
            }
            set
            {
                _WebOption.Text = value;
            }
        }
        /// <summary>
        /// OnInit overwrites this field with the dbTab panels, so a value set before OnInit is
        /// lost.
        /// </summary>
        public WebPanels ZZPanels
        {
            get
            {
                return objWebPanels;
            }
            set
            {
                objWebPanels = value;
            }
        }
        /// <summary>
        /// OnInit overwrites this with ZZGeneral.DbName().
        /// </summary>
        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }
        /// <summary>
        /// Filled from the status data in OnInit; it selects the live-management record that
        /// supplies LOGON_ID and the fallback language.
        /// </summary>
        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }
        /// <summary>
        /// Filled in OnInit from the live block; used in the security-caption access check.
        /// </summary>
        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }
        public string ZZEventOpts
        {
            get { return _ZZEventOpts; }
            set { _ZZEventOpts = value; }
        }
        /// <summary>
        /// Read from the status data in OnInit, and written back to it and to the window and grid
        /// in Render.
        /// </summary>
        public string ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }
        /// <summary>
        /// Read in OnInit; Render copies it to the stage caption, the panel, the print buttons, the
        /// window and the grid.
        /// </summary>
        public string ZZVIEW_STAGEU_CODE
        {
            get { return _ZZVIEW_STAGEU_CODE; }
            set { _ZZVIEW_STAGEU_CODE = value; }
        }
        public string ZZEventStatus
        {
            get { return _ZZEventStatus; }
            set { _ZZEventStatus = value; }
        }
        public string ZZEventStage
        {
            get { return _ZZEventStage; }
            set { _ZZEventStage = value; }
        }
        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }
        /// <summary>
        /// Comes from the status data, or from the live block when the status value is empty;
        /// passed to the window in OnInit.
        /// </summary>
        public string LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        /// <summary>
        /// Separate from the entity's DATA_STATUS_CODE, which is the value the toolbars read.
        /// </summary>
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }
    }
}
