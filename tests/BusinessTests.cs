/*
 * Exercises the count-line business object directly, below the page. Each test seeds rows through
 * its own Screen and builds a logic object with Logic. It then calls one method and checks the
 * returned rows, entities or exception names. Logic sets Trans and ZZLOGON_ID in the initializer,
 * so both are in place when Initialize runs. The other tests drive CriteriaRetrieve, ZZHDKeyLib
 * and the data-rights checks directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Tests
{
    /// <summary>The business calls that no page event reaches, and the rules the page events rest on.</summary>
    public class BusinessTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each Fact, so every test starts from its own
        /// Screen.
        /// </summary>
        private readonly Screen _Screen = new Screen();

        /// <summary>
        /// ADMIN is the logon that the ZZDATAPERM rows in these tests name, and NOBODY lets a test
        /// reach the refused path.
        /// </summary>
        private UID08027BM Logic(String logonId = "ADMIN")
        {
            UID08027BM objLogic = new UID08027BM { Trans = new StreamContext("UID08027B"), ZZLOGON_ID = logonId };
            objLogic.Initialize();
            return objLogic;
        }

        [Fact]
        public void SearchFiltersTheListQueryAndKeysEachRow()
        {
            _Screen.Line(1, "IT1", "R1");
            _Screen.Line(2, "IT2", "R1");
            _Screen.Line(3, "IT2", "R2");
            XEventArgs args = new XEventArgs();
            args.Data["T1"] = "PSCDTLM.ITEM_NO";
            args.Data["V1"] = "IT2";
            args.Data["T2"] = "PSCDTLM.REFX_NO";
            args.Data["V2"] = "R1";
            Wxf rows = Logic().Search(args, new UID08027BE()).Wxf;
            Assert.Equal(10, rows.Columns.Count);
            Assert.Equal("PC00010002", rows.Rows.Single()["PSC_DT"]);
            // The row key equals one built from an entity holding only PSC_DT.
            Assert.Equal(new UID08027BE { PSC_DT = "PC00010002" }.PK_DATA, rows.Rows.Single()["PK_DATA"]);
            Assert.Equal(new[] { "NotAccessRight" }, Logic("NOBODY").Search(args, new UID08027BE()).Exceptions.Select(e => e.Logistic));
            // One row more than asked shows that there are more.
            for (int i = 4; i <= 13; i++) { _Screen.Line(i, "IT1"); }
            // With 13 stored lines and Top set to 11, the 12 rows returned are Top plus one.
            Assert.Equal(12, Logic().Search(new XEventArgs { Top = 11 }, new UID08027BE()).Wxf.Rows.Count());
        }

        [Fact]
        public void VerifyAndDefaultOfAList()
        {
            List<UID08027BE> lines = Logic().Verify(new List<UID08027BE>
            {
                new UID08027BE { PSC_NO = "PC0001", WH_CODE = "W1", ITEM_NO = "IT1" },
                new UID08027BE { PSC_NO = "PC0001", WH_CODE = "W9", ITEM_NO = "" },
            });
            Assert.Empty(lines[0].Exceptions);
            // The second line gets both faults at once: the empty ITEM_NO gives DataMiss and
            // warehouse W9 gives DataNotFd. Sorting keeps the check independent of the order in
            // which they are raised.
            Assert.Equal(new[] { "ITEM_NO DataMiss", "WH_CODE DataNotFd" }, lines[1].Exceptions.Select(e => e.Name + " " + e.Logistic).OrderBy(e => e));
            lines = Logic().Default(new List<UID08027BE> { new UID08027BE { ITEM_NO = "IT1" }, new UID08027BE { ITEM_NO = "IT2" } });
            // Default fills the name and unit from each item, so IT1 and IT2 give Bolt PCS and Nut
            // BOX.
            Assert.Equal(new[] { "Bolt PCS", "Nut BOX" }, lines.Select(l => l.ITEM_NAME01 + " " + l.UOM_CODE));
        }

        [Fact]
        public void SubConditionsAreJoinedByOrAndWithTheParentByAnd()
        {
            _Screen.Line(1, "IT1", "A");
            _Screen.Line(2, "IT2", "A");
            _Screen.Line(3, "IT2", "B");
            CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(PSCDTLMEntity));
            Condition objCondition = objCriteria.NewCondition();
            objCondition.Equals("REFX_NO", "A");
            objCondition.NewCondition().Expression("ITEM_NO", "T1");
            objCondition.NewCondition().Expression("PSCDTLM.PSC_DT", "0002");
            objCondition.NewCondition().Expression("", "ignored");
            // Passing false sorts descending, which puts PC00010002 before PC00010001.
            objCriteria.OrderBy("PSC_DT", false);
            List<PSCDTLMEntity> found = new StreamContext("UID08027B").RetrieveEntitys<PSCDTLMEntity>(objCriteria);
            Assert.Equal(new[] { "PC00010002", "PC00010001" }, found.Select(e => e.PSC_DT));
            Assert.True(found.All(e => e.Verified));
        }

        [Fact]
        public void SerialNumbersFollowTheHighestOfTheirCount()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(3, "IT1");
            // The serial 7 under PC0002 must not count toward PC0001.
            _Screen.Sql("INSERT INTO PSCDTLM (PSC_NO, PSC_DT, SERIAL_NO) VALUES ('PC0002', 'PC00020007', 7)");
            ZZHDKeyLib objKeys = new ZZHDKeyLib { Trans = new StreamContext("UID08027B") };
            objKeys.LNK_COLUMN("PSC_NO", "PC0001");
            // The highest SERIAL_NO for PC0001 is 3, not the row count of 2, so the next serial is
            // 4 and DT_NO is PC0001 followed by 0004.
            objKeys.getSerial("PSCDTLM");
            Assert.Equal("4 PC00010004", objKeys.LAST_NO + " " + objKeys.DT_NO);
            objKeys.LNK_COLUMN("PSC_NO", "PC0003");
            // A count with no lines starts at serial 1.
            objKeys.getSerial("PSCDTLM");
            Assert.Equal("1 PC00030001", objKeys.LAST_NO + " " + objKeys.DT_NO);
        }

        [Fact]
        public void DataRightsKeepOtherUsersLinesOut()
        {
            _Screen.Line(1, "IT1");
            _Screen.Line(2, "IT2");
            // Each line gets S plus its serial (S1, S2), and ADMIN is granted only S2.
            _Screen.Sql("UPDATE PSCDTLM SET ZSECURITY_CODE1 = 'S' || SERIAL_NO;"
                + "INSERT INTO ZZDATAPERM (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('ADMIN', 'PSCDTLM', 'S2')");
            XEventArgs args = new XEventArgs { UDEF_CODE = "FIRST" };
            Assert.Equal("PC00010002", Logic().Retrieves(args, new UID08027BE()).PSC_DT);
            // A line hidden by rights reads as not found for both delete and update, and the count
            // of 2 shows nothing was removed.
            Assert.Equal(new[] { "PSC_DT DataNotFd" }, Logic().Delete(new UID08027BE { PSC_NO = "PC0001", PSC_DT = "PC00010001" }).Exceptions.Select(e => e.Name + " " + e.Logistic));
            UID08027BE objLine = new UID08027BE { PSC_NO = "PC0001", PSC_DT = "PC00010001", WH_CODE = "W1", ITEM_NO = "IT1", TAG_QTY = 9 };
            Assert.Equal(new[] { "PSC_DT DataNotFd" }, Logic().Update(objLine).Exceptions.Select(e => e.Name + " " + e.Logistic));
            Assert.Equal("2", _Screen.Scalar("SELECT COUNT(*) FROM PSCDTLM"));
        }
    }
}
