/*
 * Drives the screen through requests the way a browser would. Get sends a query string naming the
 * live block and an event in ZZEventArgs. Post takes the previous page, an event, the view wanted
 * next and any name=value fields. Each test reads the rendered page's fields, buttons, list,
 * messages or HTML. Tests chain Posts to walk a user's path, and some change the tables between
 * requests to reach refusals and errors.
 */
using System;
using System.Linq;
using Ixlelin.Framework.Util;
using Xunit;

namespace Tests
{
    /// <summary>What the screen does, each part as a user runs it from the page.</summary>
    public class PageTests
    {
        private readonly Screen _Screen = new Screen();

        /// <summary>
        /// Opens the block with header PC0001 passed as UID08027A.XPSC_NO; args replaces the event,
        /// for example RETRIEVE:FIRST.
        /// </summary>
        private Page Open(String args = "RETRIEVE:ACTIVETAB")
        {
            return _Screen.Get("ZZLiveBlock=LB1&UID08027A.XPSC_NO=PC0001&ZZEventArgs=" + args);
        }

        [Fact]
        public void OpenShowsCaptionsToolbarLookupFieldsAndList()
        {
            _Screen.Line(1, "IT1");
            // With no event the page still renders captions, where an asterisk marks a required
            // field, plus the toolbar and the list.
            Page page = _Screen.Get("ZZLiveBlock=LB1");
            Assert.Contains("<td>Count No. *</td>", page.Html);
            // With no line shown the toolbar lacks Edit and Delete; those appear once a line is
            // current.
            Assert.Equal(new[] { "First", "Previous", "Next", "Last", "New", "Find" }, page.Buttons);
            Assert.Equal("ZZLOOKUP_ANY_COLUMN", page.Inputs["Txt_Quick_Field"]);
            Assert.Contains("<th>Counted qty</th>", page.Html);
            Assert.Equal(new[] { "PC00010001" }, page.List);
            Assert.Empty(page.Messages);
        }

        [Fact]
        public void MovesThroughTheLinesAndStopsAtTheEnds()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(2, "IT2");
            _Screen.Line(3, "IT1");
            Page page = Open("RETRIEVE:FIRST");
            Assert.Equal("PC00010001", page["PSCDTLM_PSC_DT"]);
            Assert.Equal(new[] { "First", "Previous", "Next", "Last", "New", "Edit", "Delete", "Find" }, page.Buttons);
            page = _Screen.Post(page, "RETRIEVE:NEXT", "VIEW");
            Assert.Equal("PC00010002", page["PSCDTLM_PSC_DT"]);
            // The list marks the current line with a leading asterisk.
            Assert.Equal(new[] { "PC00010001", "*PC00010002", "PC00010003" }, page.List);
            page = _Screen.Post(page, "RETRIEVE:LAST", "VIEW");
            Assert.Equal("PC00010003", page["PSCDTLM_PSC_DT"]);
            // Next from the last line keeps that line and reports DataEOF rather than wrapping
            // around.
            page = _Screen.Post(page, "RETRIEVE:NEXT", "VIEW");
            Assert.Equal("PC00010003", page["PSCDTLM_PSC_DT"]);
            Assert.Equal(new[] { "No next line: PSC_DT DataEOF" }, page.Messages);
            page = _Screen.Post(_Screen.Post(page, "RETRIEVE:FIRST", "VIEW"), "RETRIEVE:PREV", "VIEW");
            // Previous from the first line likewise reports DataBOF.
            Assert.Equal(new[] { "No previous line: PSC_DT DataBOF" }, page.Messages);
            _Screen.Sql("DELETE FROM PSCDTLM");
            // Once the table is emptied, moving reports DataBlank.
            Assert.Equal(new[] { "No lines: PSC_DT DataBlank" }, _Screen.Post(page, "RETRIEVE:LAST", "VIEW").Messages);
        }

        [Fact]
        public void LooksUpInAnyColumnOrInOneAndTheListFollows()
        {
            _Screen.Line(1, "IT1", "R-9");
            _Screen.Line(2, "IT2");
            _Screen.Line(3, "IT1", "X");
            // The any-column lookup ignores case: it2 finds IT2, and the list narrows to the
            // single match.
            Page page = _Screen.Post(Open(), "RETRIEVE:LOOKUP", "VIEW", "Txt_Lookup=it2");
            Assert.Equal("PC00010002", page["PSCDTLM_PSC_DT"]);
            Assert.Equal(new[] { "*PC00010002" }, page.List);

            _Screen.Sql("INSERT INTO ZZSETTING VALUES ('', 'ZZLOOKUP_ANY_COLUMN', 'NO')");
            page = _Screen.Post(Open(), "RETRIEVE:LOOKUP", "VIEW", "Txt_Lookup=R-", "Txt_Quick_Field=PSCDTLM.REFX_NO");
            Assert.Contains("<option value=\"PSCDTLM.REFX_NO\" selected>Reference</option>", page.Html);
            Assert.Equal("PC00010001", page["PSCDTLM_PSC_DT"]);
            Assert.Equal(new[] { "*PC00010001" }, page.List);
        }

        [Fact]
        public void PicksALineFromTheList()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(2, "IT2");
            // PICKUP reads the key from ZZEventOpts, Base64 encoded as PSC_DT=value, and shows
            // that line with its item name filled in.
            Page page = _Screen.Post(Open(), "RETRIEVE:PICKUP", "VIEW", "ZZEventOpts=" + ZZGeneral.Base64Encoder("PSC_DT=PC00010002"));
            Assert.Equal("IT2", page["PSCDTLM_ITEM_NO"]);
            Assert.Equal("Nut", page["VARIABLE_ITEM_NAME01"]);
            Assert.Equal(new[] { "PC00010001", "*PC00010002" }, page.List);
        }

        [Fact]
        public void ComingBackToTheTabRestoresTheLookupAndShowsTheHeadersLines()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(2, "IT2");
            _Screen.Sql("INSERT INTO PSCDTLM (PSC_NO, PSC_DT, SERIAL_NO, ITEM_NO) VALUES ('PC0002', 'PC00020001', 1, 'IT2')");
            // This lookup is remembered: coming back with ACTIVETAB restores Txt_Lookup and the
            // IT2-filtered list. The shown line is still the header's first, which is unmarked
            // because it is outside the list.
            _Screen.Post(Open(), "RETRIEVE:LOOKUP", "VIEW", "Txt_Lookup=IT2");
            Page page = _Screen.Get("ZZLiveBlock=LB1&ZZEventArgs=RETRIEVE:ACTIVETAB");
            Assert.Equal("IT2", page.Inputs["Txt_Lookup"]);
            Assert.Equal("PC00010001", page["PSCDTLM_PSC_DT"]);
            Assert.Equal(new[] { "PC00010002" }, page.List);
            // Naming another header shows its lines while the stored IT2 lookup still filters.
            // PC00020001 is both shown and listed.
            page = _Screen.Get("ZZLiveBlock=LB1&UID08027A.XPSC_NO=PC0002&ZZEventArgs=RETRIEVE:ACTIVETAB");
            Assert.Equal("PC00020001", page["PSCDTLM_PSC_DT"]);
            Assert.Equal(new[] { "*PC00020001" }, page.List);
            // A lookup by link, with no column chosen, leaves the column unchosen.
            _Screen.Get("ZZLiveBlock=LB1&ZZEventArgs=RETRIEVE:LOOKUP&Txt_Lookup=IT1");
            Assert.Equal("ZZLOOKUP_ANY_COLUMN", _Screen.Get("ZZLiveBlock=LB1&ZZEventArgs=RETRIEVE:ACTIVETAB").Inputs["Txt_Quick_Field"]);
        }

        [Fact]
        public void CancelLeavesTheNewLineForTheFirst()
        {
            _Screen.Line(1, "IT1");
            // DEFAULT into ADDNEW starts a new line, and the edit toolbar then offers only Save,
            // Cancel and Find.
            Page page = _Screen.Post(Open(), "DEFAULT", "ADDNEW", "Txt_PSCDTLM_ITEM_NO=IT2");
            Assert.Equal(new[] { "Save", "Cancel", "Find" }, page.Buttons);
            // Cancel drops the unsaved IT2 line and shows the header's first line again.
            page = _Screen.Post(page, "RETRIEVE:CANCEL", "VIEW");
            Assert.Equal("VIEW", page.View);
            Assert.Equal("IT1", page["PSCDTLM_ITEM_NO"]);
        }

        [Fact]
        public void DefaultFillsTheItemAndTheConfiguredDefaults()
        {
            // ZZDEFAULT rows for UID08027B supply REFX_NO TAG and TAG_QTY 1, and the blank posted
            // TAG_QTY takes the default. The item supplies both names and the unit.
            _Screen.Sql("INSERT INTO ZZDEFAULT VALUES ('UID08027B', 'REFX_NO', 'TAG'), ('UID08027B', 'TAG_QTY', '1')");
            Page page = _Screen.Post(Open(), "DEFAULT", "ADDNEW", "Txt_PSCDTLM_ITEM_NO=IT2", "Txt_PSCDTLM_TAG_QTY=");
            Assert.Equal("ADDNEW", page.View);
            Assert.Equal(new[] { "Nut", "M6", "BOX", "TAG", "1" },
                new[] { page["VARIABLE_ITEM_NAME01"], page["VARIABLE_ITEM_NAME02"], page["PSCDTLM_UOM_CODE"], page["PSCDTLM_REFX_NO"], page["PSCDTLM_TAG_QTY"] });
            // In ADDNEW the item field is editable with an onblur handler, while its name field is
            // read-only.
            Assert.Contains("<input name=\"Txt_PSCDTLM_ITEM_NO\" value=\"IT2\" type=\"text\" size=\"18\" onblur=", page.Html);
            Assert.Contains("<input name=\"Txt_VARIABLE_ITEM_NAME01\" value=\"Nut\" type=\"text\" size=\"40\" readonly>", page.Html);
        }

        [Fact]
        public void AddsALineWithItsSerialKeyAndDifference()
        {
            _Screen.Line(1, "IT1");
            // The saved line is expected to carry this grant's S1 and right 70.
            _Screen.Sql("INSERT INTO ZZDATAPERM (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('ADMIN', 'PSCDTLM', 'S1', 70)");
            _Screen.Sql("UPDATE PSCDTLM SET ZSECURITY_CODE1 = 'S1'");
            Page page = _Screen.Post(Open(), "DEFAULT", "ADDNEW");
            Page refused = _Screen.Post(page, "ADDNEW", "VIEW", "Txt_PSCDTLM_WH_CODE=", "Txt_PSCDTLM_ITEM_NO=IT9");
            // Both faults come back together, and the page stays in ADDNEW instead of moving to
            // VIEW.
            Assert.Equal(new[] { "Missing: WH_CODE ", "Not found: ITEM_NO IT9" }, refused.Messages);
            Assert.Equal("ADDNEW", refused.View);
            // The SQLite trigger aborts every insert, and the database's message appears in the
            // page's message paragraph.
            _Screen.Sql("CREATE TRIGGER REFUSE BEFORE INSERT ON PSCDTLM BEGIN SELECT RAISE(ABORT, 'disk full'); END");
            Assert.Matches("<p class=\"message\">[^<]*disk full", _Screen.Post(page, "ADDNEW", "VIEW", "Txt_PSCDTLM_ITEM_NO=IT2").Html);
            _Screen.Sql("DROP TRIGGER REFUSE");

            page = _Screen.Post(page, "ADDNEW", "VIEW", "Txt_PSCDTLM_ITEM_NO=IT2", "Txt_PSCDTLM_STK_QTY=2", "Txt_PSCDTLM_TAG_QTY=5.5");
            Assert.Empty(page.Messages);
            Assert.Equal("PC00010002", page["PSCDTLM_PSC_DT"]);
            Assert.Equal("2|W1|IT2|5.5|ADMIN|S1|70", _Screen.Scalar("SELECT SERIAL_NO || '|' || WH_CODE || '|' || ITEM_NO || '|' || TAG_QTY || '|' || "
                + "ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM PSCDTLM WHERE PSC_DT = 'PC00010002'"));
            // DIFF_QTY is TAG_QTY minus STK_QTY, 5.5 - 2 = 3.5, and it is both shown and stored.
            Assert.Equal("3.5", page["PSCDTLM_DIFF_QTY"]);
            Assert.Equal("3.5", _Screen.Scalar("SELECT DIFF_QTY FROM PSCDTLM WHERE PSC_DT = 'PC00010002'"));
            Assert.Equal(new[] { "PC00010001", "*PC00010002" }, page.List);
        }

        [Fact]
        public void ChangesALineUnlessItsCountIsPostedOrMissing()
        {
            _Screen.Line(1, "IT1");
            // RETRIEVE into UPDATE opens the current line for editing.
            Page page = _Screen.Post(Open(), "RETRIEVE", "UPDATE");
            Assert.Equal("UPDATE", page.View);
            page = _Screen.Post(page, "UPDATE", "VIEW", "Txt_PSCDTLM_TAG_QTY=9");
            Assert.Empty(page.Messages);
            Assert.Equal("9|ADMIN", _Screen.Scalar("SELECT TAG_QTY || '|' || ZCHG_USER FROM PSCDTLM"));
            // After the change, the Changed row is no longer blank.
            Assert.DoesNotContain("<td>Changed</td><td></td>", page.Html);

            // Header status C blocks changes, and once the header is deleted the same change
            // reports it not found; TAG_QTY stays 9 through both refusals.
            _Screen.Sql("UPDATE PSCHDTM SET ODTP_STATUS = 'C'");
            Assert.Equal(new[] { "The count is posted: PSC_NO PC0001" }, _Screen.Post(page, "UPDATE", "VIEW", "Txt_PSCDTLM_TAG_QTY=1").Messages);
            _Screen.Sql("DELETE FROM PSCHDTM");
            Assert.Equal(new[] { "Not found: PSC_NO PC0001" }, _Screen.Post(page, "UPDATE", "VIEW", "Txt_PSCDTLM_TAG_QTY=1").Messages);
            Assert.Equal("9", _Screen.Scalar("SELECT TAG_QTY FROM PSCDTLM"));
        }

        [Fact]
        public void DeletesALineAndShowsTheNext()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(2, "IT2");
            // Deleting the first line leaves the page on the next one.
            Page page = _Screen.Post(Open("RETRIEVE:FIRST"), "DELETE", "VIEW");
            Assert.Equal("PC00010002", page["PSCDTLM_PSC_DT"]);
            Assert.Equal("1", _Screen.Scalar("SELECT COUNT(*) FROM PSCDTLM"));
            _Screen.Sql("UPDATE PSCHDTM SET ODTP_STATUS = 'C'");
            // A posted count refuses the delete and keeps the row.
            Assert.Equal(new[] { "The count is posted: PSC_NO PC0001" }, _Screen.Post(page, "DELETE", "VIEW").Messages);
            Assert.Equal("1", _Screen.Scalar("SELECT COUNT(*) FROM PSCDTLM"));
        }

        [Fact]
        public void AnotherActionReachesUserDefine()
        {
            // An event outside the built-in ones passes without messages, and the requested view
            // is kept.
            Page page = _Screen.Post(Open(), "APPROVE:ALL", "UPDATE");
            Assert.Equal("UPDATE", page.View);
            Assert.Empty(page.Messages);
        }

        [Fact]
        public void WithoutARightTheMatchingMessage()
        {
            _Screen.Line(1, "IT1");
            Page page = Open("RETRIEVE:FIRST");
            Assert.Contains("<td>Security 1</td>", page.Html);
            // With every ZZDOCSPERM row gone, each event is refused with its own message and no
            // row is deleted.
            _Screen.Sql("DELETE FROM ZZDOCSPERM");
            Assert.Equal(new[] { "No right to open UID08027B " }, _Screen.Post(page, "RETRIEVE:NEXT", "VIEW").Messages);
            Assert.Equal(new[] { "No right to add UID08027B " }, _Screen.Post(page, "ADDNEW", "VIEW").Messages);
            Assert.Equal(new[] { "No right to change UID08027B " }, _Screen.Post(page, "UPDATE", "VIEW").Messages);
            page = _Screen.Post(page, "DELETE", "VIEW");
            Assert.Equal(new[] { "No right to delete UID08027B " }, page.Messages);
            // The refused page also leaves out the Security 1 field.
            Assert.DoesNotContain("Security 1", page.Html);
            Assert.Equal("1", _Screen.Scalar("SELECT COUNT(*) FROM PSCDTLM"));
        }

        [Fact]
        public void UserDefinedFieldsAndFieldRulesComeFromTheirTables()
        {
            // ZZCDF adds a required user field BIN: COLUMN_NULLABLE 0 gives the asterisk, and
            // ordinal 105500 places it between WH_CODE and ITEM_NO. ZZDEPEND turns REFX_NO into a
            // hidden input.
            _Screen.Sql("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, ORDINAL, COLUMN_NULLABLE) VALUES ('UID08027B', 'BIN', '', 'Bin', 105500, 0);"
                + "INSERT INTO ZZDEPEND VALUES ('UID08027B', 'Txt_PSCDTLM_REFX_NO', 'HIDDEN')");
            Page page = _Screen.Post(Open(), "DEFAULT", "ADDNEW", "Txt_CDF_BIN=B-7");
            Assert.Contains("<td>Bin *</td><td colspan=\"1\"><input name=\"Txt_CDF_BIN\" value=\"B-7\" type=\"text\" size=\"10\"></td>", page.Html);
            Assert.True(page.Html.IndexOf("Txt_PSCDTLM_WH_CODE") < page.Html.IndexOf("Txt_CDF_BIN") && page.Html.IndexOf("Txt_CDF_BIN") < page.Html.IndexOf("Txt_PSCDTLM_ITEM_NO"));
            Assert.Contains("<input name=\"Txt_PSCDTLM_REFX_NO\" value=\"\" type=\"hidden\">", page.Html);
        }

        [Fact]
        public void ALinkOpensItsLineOnTheFirstRequestOnly()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(2, "IT2");
            Page page = _Screen.Get("ZZLiveBlock=LB1&ZZEventArgs=RETRIEVE&lnk_PSCDTLM_PSC_DT=PC00010002");
            Assert.Equal("PC00010002", page["PSCDTLM_PSC_DT"]);
            // With IsPostBack=1 the lnk_ parameter is ignored, and the posted Txt_PSCDTLM_PSC_DT
            // chooses the line instead.
            page = _Screen.Get("ZZLiveBlock=LB1&ZZEventArgs=RETRIEVE&lnk_PSCDTLM_PSC_DT=PC00010002&IsPostBack=1&Txt_PSCDTLM_PSC_DT=PC00010001");
            Assert.Equal("PC00010001", page["PSCDTLM_PSC_DT"]);
        }
    }
}
