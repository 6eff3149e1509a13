/*
 * Validates, defaults, searches, pages through, inserts, updates and deletes detail rows of the
 * PSCDTLM table for screen code UID08027B. Each row is keyed by PSC_DT and grouped under a PSCHDTM
 * header by PSC_NO. Initialize copies the base block, transaction and logon id into the helper
 * objects, and every other method assumes it has already run. Most failures are added to the
 * entity's Exceptions list and the entity is returned; only the header-status checks in Update and
 * Delete throw. The lookups share the condition and container fields, and they switch
 * _DataPermission.TABLE_NAME between tables, so each method resets TABLE_NAME before the
 * permission call it depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    public class UID08027BM : BLogic
    {

        /// <summary>
        /// Used only as the source tag passed to ZZTrace.Debug calls in this class.
        /// </summary>
        private const String ZFILE_NAME = "UID08027BM";

        private const String IXLELIN_EDITION = "MIN";
        /// <summary>
        /// The next three fields are scratch state shared by every method. Each lookup overwrites
        /// them, so a value is only meaningful inside the method that last assigned it.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;

        /// <summary>
        /// The defaults helper. Default reads per-field default values from it, and Initialize
        /// gives it the block, transaction and logon id.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Row-level permission helper. Its TABLE_NAME decides which table's rules AccessCondition,
        /// UpdateCondition, DeleteCondition and DataAccessRight apply, and TABLE_NAME is changed by
        /// several methods.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Settings reader. Retrieves uses it to read the ZZOrderByAsc flag.
        /// </summary>
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        //=========================================================================
        public UID08027BM()
        {
            // The defaults helper needs the screen code before Default can resolve per-field
            // defaults. That is why it is set here rather than in Initialize.
            objDefault.UID_CODE = "UID08027B";
        }
        //=========================================================================
        public void Initialize()
        {
            // Must run after the base class has its block, transaction and logon id set: the
            // helpers copy those references now and are not refreshed later.
            objDefault.ZZLiveBlock = base.ZZLiveBlock;
            objDefault.Trans = base.Trans;
            objDefault.ZZLOGON_ID = base.ZZLOGON_ID;

            _Convert.ZZLiveBlock = base.ZZLiveBlock;
            _Convert.Trans = base.Trans;

            _DataPermission.ZZLiveBlock = base.ZZLiveBlock;
            _DataPermission.Trans = base.Trans;
            // Starts the permission helper on the detail table and loads its access rights. Later
            // calls change TABLE_NAME, so AddNew sets it back before reloading rights.
            _DataPermission.TABLE_NAME = "PSCDTLM";
            _DataPermission.ZZLOGON_ID = base.ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = base.ZZLiveBlock;
            _DocsPermission.Trans = base.Trans;

            _Setting.ZZLOGON_ID = base.ZZLOGON_ID;
            _Setting.Trans = base.Trans;
        }
        //=========================================================================
        public UID08027BE Verify(UID08027BE _Entity)
        {
            // Precondition: PSC_DT must not be null, because Trim is called on it directly before
            // any other check.
            _Entity.PSC_DT = _Entity.PSC_DT.Trim();

            // The three required-field checks only add DataMiss entries and do not return, so one
            // call can report every missing field at once.
            if (Util.IsNullOrEmpty(_Entity.PSC_NO))
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_NO", "DataMiss", ""));
            }
            if (Util.IsNullOrEmpty(_Entity.WH_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataMiss", ""));
            }
            if (Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataMiss", ""));
            }

            // WH_CODE
            if (!Util.IsNullOrEmpty(_Entity.WH_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(WHCDTBMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("WH_CODE", _Entity.WH_CODE);

                // Switching TABLE_NAME here applies the warehouse table's row rules to this query.
                // It also leaves TABLE_NAME changed for whatever runs next.
                _DataPermission.TABLE_NAME = "WHCDTBM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
                }
                else
                {
                    WHCDTBMEntity ObjWHCDTBMEntity = (WHCDTBMEntity)objEntityContainer[0];
                    // A row that comes back but is not Verified is treated like no row, giving
                    // DataNotFd with the code that was entered.
                    if (ObjWHCDTBMEntity.Verified)
                    {
                        // Replaces the entered code with the stored value, so the entity carries
                        // the warehouse code exactly as the master table holds it.
                        _Entity.WH_CODE = ObjWHCDTBMEntity.WH_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("WH_CODE", "DataNotFd", _Entity.WH_CODE));
                    }
                }
            }

            // ITEM_NO
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

                // Same pattern as the warehouse check, against PARTBLM. When this block runs it
                // leaves TABLE_NAME set to PARTBLM.
                _DataPermission.TABLE_NAME = "PARTBLM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                }
                else
                {
                    PARTBLMEntity ObjPARTBLMEntity = (PARTBLMEntity)objEntityContainer[0];
                    if (ObjPARTBLMEntity.Verified)
                    {
                        _Entity.ITEM_NO = ObjPARTBLMEntity.ITEM_NO;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ITEM_NO", "DataNotFd", _Entity.ITEM_NO));
                    }
                }
            }

            // Returns the same instance it received, mutated in place. Exceptions are appended and
            // never cleared, so entries from earlier calls are kept.
            return _Entity;
        }
        //=========================================================================
        public List<UID08027BE> Verify(List<UID08027BE> _Entitys)
        {
            // Builds a new list but holds the same entity objects, since the single-entity Verify
            // returns its argument. An empty input gives an empty list.
            List<UID08027BE> NewEntitys = new List<UID08027BE>();
            foreach (UID08027BE objEntity in _Entitys)
            {
                NewEntitys.Add(Verify(objEntity));
            }
            return NewEntitys;
        }
        //=========================================================================
        public UID08027BE Default(UID08027BE _Entity)
        {
            // Each field is passed to getDefault together with its current value, so the helper
            // decides per field whether to keep the value or replace it.
            _Entity.PSC_DT = objDefault.getDefault("PSC_DT", _Entity.PSC_DT);
            _Entity.SERIAL_NO = objDefault.getDefault("SERIAL_NO", _Entity.SERIAL_NO);
            _Entity.WH_CODE = objDefault.getDefault("WH_CODE", _Entity.WH_CODE);
            _Entity.ITEM_NO = objDefault.getDefault("ITEM_NO", _Entity.ITEM_NO);
            _Entity.ITEM_NAME01 = objDefault.getDefault("ITEM_NAME01", _Entity.ITEM_NAME01);
            _Entity.ITEM_NAME02 = objDefault.getDefault("ITEM_NAME02", _Entity.ITEM_NAME02);
            _Entity.STK_QTY = objDefault.getDefault("STK_QTY", _Entity.STK_QTY);
            _Entity.UOM_CODE = objDefault.getDefault("UOM_CODE", _Entity.UOM_CODE);
            _Entity.TAG_QTY = objDefault.getDefault("TAG_QTY", _Entity.TAG_QTY);
            _Entity.DIFF_QTY = objDefault.getDefault("DIFF_QTY", _Entity.DIFF_QTY);
            _Entity.REFX_NO = objDefault.getDefault("REFX_NO", _Entity.REFX_NO);

            ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);


            // After defaults are applied, a non-empty ITEM_NO pulls names and unit of measure from
            // the part master. A missing or unverified part is ignored silently here, unlike in
            // Verify.
            if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                objRetrieveEntity.Top = 1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

                _DataPermission.TABLE_NAME = "PARTBLM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);


                if (objEntityContainer.Count > 0)
                {
                    PARTBLMEntity ObjPARTBLMEntity = (PARTBLMEntity)objEntityContainer[0];
                    if (ObjPARTBLMEntity.Verified)
                    {
                        _Entity.ITEM_NO = ObjPARTBLMEntity.ITEM_NO;
                        _Entity.ITEM_NAME01 = ObjPARTBLMEntity.ITEM_NAME01;
                        _Entity.ITEM_NAME02 = ObjPARTBLMEntity.ITEM_NAME02;
                        // Only Default copies UOM_CODE from the part master. Retrieves, AddNew and
                        // Update refresh just the two name fields.
                        _Entity.UOM_CODE = ObjPARTBLMEntity.UOM_CODE;
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }
            return _Entity;
        }
        //=========================================================================
        public List<UID08027BE> Default(List<UID08027BE> _Entitys)
        {
            // List form of Default. It returns a new list over the same, mutated entity objects.
            List<UID08027BE> NewEntitys = new List<UID08027BE>();
            foreach (UID08027BE objEntity in _Entitys)
            {
                NewEntitys.Add(Default(objEntity));
            }
            return NewEntitys;
        }
        //=========================================================================
        public UID08027BE Search(Ixlelin.Framework.Business.XEventArgs objEventArgs, UID08027BE _Entity)
        {
            // Needs the ACCESS right on this screen code. Without it the entity comes back with
            // NotAccessRight and no query is run.
            if (!_DocsPermission.AccessRight("UID08027B", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID08027B", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objSearchSQL = new ZZSQLStatement();

            objSearchSQL.Trans = Trans;
            objSearchSQL.UID_CODE = "UID08027B";
            objSearchSQL.ZZLiveBlock = base.ZZLiveBlock;
            // The row limit is one more than the caller's Top. For example, Top 50 reads up to 51
            // rows.
            objSearchSQL.Restrict = objEventArgs.Top + 1;
            // Loads the stored query QID08027B. Its attribute mappings define both the result
            // columns and their order, which the row loop below depends on.
            objSearchSQL.Process("QID08027B");

            ZZQLite oZZQLite = objSearchSQL.oZZQLite;
            // Three optional filter pairs taken from the event data keys T1/V1, T2/V2 and T3/V3.
            // They are added to the query before Make builds the final SQL text.
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            oZZQLite.Make();

            QueryRows RPT_Rows = new QueryRows(Trans);
            RPT_Rows.CommandText = oZZQLite.SQLStatement;
            RPT_Rows.Top = objSearchSQL.Restrict;
            RPT_Rows.Open();

            Wxf oWxf = new Wxf();
            // Declares the Wxf columns in AttributeMappings order, between XDeclareStart and
            // XDeclareFinal. Rows can only be added after this.
            oWxf.XDeclareStart();
            foreach (AttributeMapping objColumn in oZZQLite.AttributeMappings)
            {
                oWxf.XDeclare(objColumn);
            }
            oWxf.XDeclareFinal();

            // A local ZZCOLUMN that hides the field of the same name. It is used only to ask
            // whether each column is part of a primary key.
            ZZCOLUMN objDefault = new ZZCOLUMN();
            objDefault.Trans = Trans;

            String PK_DATA;
            while (!RPT_Rows.EOF)
            {
                // PK_DATA is rebuilt for every row, so key text never carries over from the
                // previous row.
                PK_DATA = "";
                oWxf.AddNew();

                int i = 0;
                foreach (AttributeMapping objColumn in oZZQLite.AttributeMappings)
                {
                    // Reads the row by position i. This relies on the query's select list having
                    // the same order as AttributeMappings.
                    Object objDATA = RPT_Rows[i];
                    oWxf[objColumn.Name] = objDATA;

                    objDefault.getDefault(objColumn.TableName, objColumn.ColumnName);
                    if (objDefault.PK_COLUMN_BIT)
                    {
                        // Each key column becomes a Base64-encoded "COLUMN=value" piece, and
                        // pieces are joined by "|". Two key columns A and B give
                        // encode("A=x")|encode("B=y"), with no leading separator.
                        if (PK_DATA != "") { PK_DATA += "|"; }
                        PK_DATA += ZZGeneral.Base64Encoder(objColumn.ColumnName + "=" + objDATA);
                    }
                    i++;
                }
                oWxf.PK_DATA = PK_DATA;

                // Update commits the row that AddNew opened on the Wxf. MoveNext then advances the
                // reader, and the loop ends at EOF.
                oWxf.Update(); RPT_Rows.MoveNext();
            }
            RPT_Rows.Close();

            // The result grid is passed back on the entity. Exceptions are left untouched on
            // success.
            _Entity.Wxf = oWxf;

            return _Entity;
        }
        //=========================================================================
        public UID08027BE Retrieves(Ixlelin.Framework.Business.XEventArgs objEventArgs, UID08027BE _Entity)
        {
            // Record navigation, gated by the same ACCESS right as Search.
            if (!_DocsPermission.AccessRight("UID08027B", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID08027B", "NotAccessRight", ""));
                return _Entity;
            }

            CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(PSCDTLMEntity));
            // The caller's Top caps the query, but only the first returned row is copied back into
            // the entity.
            objCriteria.Top = objEventArgs.Top;
            objCondition = objCriteria.NewCondition();

            // The setting defaults to YES. When it is false every comparison and sort below is
            // mirrored, so FIRST and LAST trade places, and so do NEXT and PREV.
            Boolean ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    // FIRST and LAST use no range condition and differ only in sort direction, so
                    // each returns the lowest or the highest PSC_DT.
                    objCriteria.OrderBy("PSC_DT", ZZOrderByAsc);
                    break;

                case "LAST":
                    objCriteria.OrderBy("PSC_DT", !ZZOrderByAsc);
                    break;

                case "NEXT":
                    // NEXT starts from P_DATA when it is non-empty and otherwise from the current
                    // PSC_DT. The comparison is strict, so the current row is never returned
                    // again.
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc) { objCondition.GreaterThan("PSC_DT", _Entity.PSC_DT); }
                        else { objCondition.LessThan("PSC_DT", _Entity.PSC_DT); }
                    }
                    else
                    {
                        if (ZZOrderByAsc) { objCondition.GreaterThan("PSC_DT", _Entity.P_DATA); }
                        else { objCondition.LessThan("PSC_DT", _Entity.P_DATA); }
                    }
                    objCriteria.OrderBy("PSC_DT", ZZOrderByAsc);
                    break;

                case "PREV":
                    // PREV looks strictly before the current PSC_DT and sorts in the opposite
                    // direction, so the nearest earlier row comes first. Unlike NEXT it ignores
                    // P_DATA.
                    if (ZZOrderByAsc) { objCondition.LessThan("PSC_DT", _Entity.PSC_DT); }
                    else { objCondition.GreaterThan("PSC_DT", _Entity.PSC_DT); }
                    objCriteria.OrderBy("PSC_DT", !ZZOrderByAsc);
                    break;

                case "CANCEL":
                    objCriteria.OrderBy("PSC_DT", ZZOrderByAsc);
                    break;

                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    String LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    String LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // The trailing semicolon ensures Split always yields at least two elements.
                    // For example, "A;B" becomes "A;B;" and splits into A, B and an empty last
                    // element, and all three go through the loop below.
                    LOOKUP_COLUMN_NAME += ";";
                    String[] TEMP_COLUMN_NAME = LOOKUP_COLUMN_NAME.Split(';');
                    for (int i = 0; i < TEMP_COLUMN_NAME.Length; i++)
                    {
                        String XTEMP_COLUMN_NAME = TEMP_COLUMN_NAME[i];
                        // When the event data holds more than one entry, each column gets its own
                        // sub-condition. Otherwise the expressions go straight onto the main
                        // condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition oSubCondition = objCondition.NewCondition();
                            oSubCondition.Expression(XTEMP_COLUMN_NAME, LOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(XTEMP_COLUMN_NAME, LOOKUP_DATA);
                        }
                    }
                    objCriteria.OrderBy("PSC_DT", ZZOrderByAsc);
                    break;

                case "ACTIVETAB":
                    // ACTIVETAB and any unrecognised code match an exact PSC_DT when one is given.
                    // With an empty PSC_DT they fall back to the first row in sort order.
                    if (_Entity.PSC_DT != "") { objCondition.Equals("PSC_DT", _Entity.PSC_DT); }

                    objCriteria.OrderBy("PSC_DT", ZZOrderByAsc);
                    break;

                default:
                    if (_Entity.PSC_DT != "") { objCondition.Equals("PSC_DT", _Entity.PSC_DT); }

                    objCriteria.OrderBy("PSC_DT", ZZOrderByAsc);
                    break;
            }

            // The permission condition and the PSC_NO filter are added after every case, so each
            // navigation stays inside the permitted rows of one PSC_NO when PSC_NO is set.
            _DataPermission.AccessCondition(objCondition);

            if (!Util.IsNullOrEmpty(_Entity.PSC_NO)) { objCondition.Equals("PSC_NO", _Entity.PSC_NO); }

            List<PSCDTLMEntity> objEntitys = Trans.RetrieveEntitys<PSCDTLMEntity>(objCriteria);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objEntitys.Count);
            // An empty result maps to a status by case: DataEOF for NEXT, DataBOF for PREV,
            // DataBlank for FIRST or LAST. LOOKUP and ACTIVETAB add nothing.
            if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "NEXT"))
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataEOF", "DataEOF"));
            }
            else if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "PREV"))
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataBOF", "DataBOF"));
            }
            else if ((objEntitys.Count == 0) && ((objEventArgs.UDEF_CODE == "FIRST") || (objEventArgs.UDEF_CODE == "LAST")))
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataBlank", "DataBlank"));
            }

            // ZZFind
            else if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "LOOKUP"))
            {
            }

            // ZZTab
            else if ((objEntitys.Count == 0) && (objEventArgs.UDEF_CODE == "ACTIVETAB"))
            {
            }
            else if (objEntitys.Count == 0)
            {
                // With no rows, only CANCEL marks the entity Verified. Any other remaining code
                // leaves its status as it was.
                if (objEventArgs.UDEF_CODE == "CANCEL") { _Entity.DATA_STATUS_CODE = "Verified"; }
            }
            else
            {
                // Copies the first row into the entity, including the audit and security columns.
                // The timestamps are turned into display strings by _Convert.
                PSCDTLMEntity objEntity = objEntitys[0];

                ZZTrace.IXLELIN_DEBUG_LOG = true;

                _Entity.PSC_NO = objEntity.PSC_NO;
                _Entity.PSC_DT = objEntity.PSC_DT;
                _Entity.SERIAL_NO = objEntity.SERIAL_NO;
                _Entity.WH_CODE = objEntity.WH_CODE;
                _Entity.ITEM_NO = objEntity.ITEM_NO;
                _Entity.STK_QTY = objEntity.STK_QTY;
                _Entity.UOM_CODE = objEntity.UOM_CODE;
                _Entity.TAG_QTY = objEntity.TAG_QTY;
                _Entity.DIFF_QTY = objEntity.DIFF_QTY;
                _Entity.REFX_NO = objEntity.REFX_NO;
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

                ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);

                // ITEM_NO
                if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
                {
                    // Reassigning objCondition here is harmless, because the navigation query has
                    // already run. It only fills in the part names for display.
                    objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                    objRetrieveEntity.Top = 1;

                    objCondition = objRetrieveEntity.NewCondition();
                    objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

                    _DataPermission.TABLE_NAME = "PARTBLM";
                    _DataPermission.AccessCondition(objCondition);
                    objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                    ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);

                    if (objEntityContainer.Count > 0)
                    {
                        PARTBLMEntity ObjPARTBLMEntity = (PARTBLMEntity)objEntityContainer[0];
                        if (ObjPARTBLMEntity.Verified)
                        {
                            _Entity.ITEM_NO = ObjPARTBLMEntity.ITEM_NO;
                            _Entity.ITEM_NAME01 = ObjPARTBLMEntity.ITEM_NAME01;
                            _Entity.ITEM_NAME02 = ObjPARTBLMEntity.ITEM_NAME02;
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                }

                // Verified is set only when a row was actually loaded.
                _Entity.DATA_STATUS_CODE = "Verified";
            }

            return _Entity;
        }
        //=========================================================================
        public UID08027BE AddNew(UID08027BE _Entity)
        {
            // Needs the ADDNEW right. A failed check returns at once with NotAddnewRight.
            if (!_DocsPermission.AccessRight("UID08027B", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID08027B", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";

            // Any exception from Verify, including leftovers already on the entity, stops the
            // insert before a serial number is taken.
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) { return _Entity; }

            PSCDTLMEntity objPSCDTLMEntity = new PSCDTLMEntity();

            ZZHDKeyLib oZZHDKeyLib = new ZZHDKeyLib();
            oZZHDKeyLib.Trans = Trans;
            // Ties serial allocation to this PSC_NO under the UID08027B prefix. getSerial then
            // yields both LAST_NO, used as SERIAL_NO, and DT_NO, the new PSC_DT.
            oZZHDKeyLib.LNK_COLUMN("PSC_NO", _Entity.PSC_NO);
            oZZHDKeyLib.LNK_COLUMN_VALUE = _Entity.PSC_NO;
            oZZHDKeyLib.PREFIX_CODE = "UID08027B";
            oZZHDKeyLib.getSerial("PSCDTLM");
            int SERIAL_NO = oZZHDKeyLib.LAST_NO;
            // Any PSC_DT sent in by the caller is replaced here by the generated number.
            _Entity.PSC_DT = oZZHDKeyLib.DT_NO;
            // 取單號        
            objPSCDTLMEntity.PSC_DT = _Entity.PSC_DT;

            // Probes for an existing row with the generated key. A Verified hit means the number
            // is taken, so the method returns DataExist without saving.
            Trans.RetrieveEntity(objPSCDTLMEntity);
            if (objPSCDTLMEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataExist", _Entity.PSC_DT));
                return _Entity;
            }
            else
            {
                objPSCDTLMEntity.ZADD_DATE = DateTime.Now;
                objPSCDTLMEntity.ZADD_USER = ZZLOGON_ID;
                // 設定存取權
                _DataPermission.TABLE_NAME = "PSCDTLM";
                _DataPermission.DataAccessRight();
                // Six security codes and the security right come from the loaded access rights and
                // are written into the new row.
                objPSCDTLMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
                objPSCDTLMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
                objPSCDTLMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
                objPSCDTLMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
                objPSCDTLMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
                objPSCDTLMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
                objPSCDTLMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objPSCDTLMEntity.ZADD_DATE);
                _Entity.UZADD_USER = objPSCDTLMEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objPSCDTLMEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objPSCDTLMEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objPSCDTLMEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objPSCDTLMEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objPSCDTLMEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objPSCDTLMEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objPSCDTLMEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objPSCDTLMEntity.ZSECURITY_CODE6;


                #region Ixlelin.Top Named Program
                // The difference is counted minus stock. For example, TAG_QTY 98 and STK_QTY 100
                // give DIFF_QTY -2, while a surplus gives a positive value.
                _Entity.DIFF_QTY = _Entity.TAG_QTY - _Entity.STK_QTY;
                objPSCDTLMEntity.PSC_NO = _Entity.PSC_NO;
                objPSCDTLMEntity.PSC_DT = _Entity.PSC_DT;
                objPSCDTLMEntity.WH_CODE = _Entity.WH_CODE;
                objPSCDTLMEntity.ITEM_NO = _Entity.ITEM_NO;
                objPSCDTLMEntity.UOM_CODE = _Entity.UOM_CODE;
                objPSCDTLMEntity.TAG_QTY = _Entity.TAG_QTY;
                objPSCDTLMEntity.DIFF_QTY = _Entity.DIFF_QTY;
                objPSCDTLMEntity.REFX_NO = _Entity.REFX_NO;
                objPSCDTLMEntity.SERIAL_NO = SERIAL_NO;

                // Echoes the allocated serial back to the caller, so the returned entity matches
                // the saved row.
                _Entity.SERIAL_NO = SERIAL_NO;
                #endregion


                // Writes the new row. The part-name lookup after this point changes only the
                // returned entity, not the saved data.
                Trans.SaveChanges(objPSCDTLMEntity);


                ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);

                // ITEM_NO
                if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
                {
                    objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                    objRetrieveEntity.Top = 1;

                    objCondition = objRetrieveEntity.NewCondition();
                    objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

                    _DataPermission.TABLE_NAME = "PARTBLM";
                    _DataPermission.AccessCondition(objCondition);
                    objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                    ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);

                    if (objEntityContainer.Count > 0)
                    {
                        PARTBLMEntity ObjPARTBLMEntity = (PARTBLMEntity)objEntityContainer[0];
                        if (ObjPARTBLMEntity.Verified)
                        {
                            _Entity.ITEM_NO = ObjPARTBLMEntity.ITEM_NO;
                            _Entity.ITEM_NAME01 = ObjPARTBLMEntity.ITEM_NAME01;
                            _Entity.ITEM_NAME02 = ObjPARTBLMEntity.ITEM_NAME02;
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                }
                // Success is signalled only through DATA_STATUS_CODE. Exceptions stays empty.
                _Entity.DATA_STATUS_CODE = "Verified";
                return _Entity;
            }
        }
        //=========================================================================
        public UID08027BE Update(UID08027BE _Entity)
        {
            // Needs the UPDATE right. A failed check returns at once with NotUpdateRight.
            if (!_DocsPermission.AccessRight("UID08027B", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID08027B", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";
            // ATVT_CODE was just set to UPDATE, so the header check below always runs.
            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                //不是新增 要先判斷單頭是否仍為O
                CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(PSCHDTMEntity));
                objCondition = objCriteria.NewCondition();
                objCondition.Equals("PSC_NO", _Entity.PSC_NO);
                EntityObject objEntity = Trans.RetrieveEntity(objCriteria);
                if (objEntity != null)
                {
                    PSCHDTMEntity objPSCHDTMEntity = (PSCHDTMEntity)objEntity;
                    // A header with status "C" makes the whole call throw Posted. A missing header
                    // throws DataNotFd. These errors escape to the caller instead of being
                    // collected in Exceptions.
                    if (objPSCHDTMEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("PSC_NO", "Posted", _Entity.PSC_NO);
                    }
                }
                else
                {
                    throw new LogisticException("PSC_NO", "DataNotFd", _Entity.PSC_NO);
                }
            }
            // An empty PSC_DT adds DataMiss but does not return yet. Verify still runs and may add
            // more entries, and then the count check below ends the call.
            if (_Entity.PSC_DT == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataMiss", ""));
            }

            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) { return _Entity; }

            objRetrieveEntity = new CriteriaRetrieve(typeof(PSCDTLMEntity));
            objCondition = objRetrieveEntity.NewCondition();

            objCondition.Equals("PSC_DT", _Entity.PSC_DT);

            // Verify changed TABLE_NAME, so it is reset to PSCDTLM before the update-permission
            // condition is attached to the detail lookup.
            _DataPermission.TABLE_NAME = "PSCDTLM";
            _DataPermission.UpdateCondition(objCondition);
            EntityObject objEntity2 = Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity2 != null)
            {
                PSCDTLMEntity objPSCDTLMEntity = (PSCDTLMEntity)objEntity2;
                // A row that exists but is not Verified gets the same DataNotFd as a null result,
                // so the caller cannot tell the two apart.
                if (objPSCDTLMEntity.Verified)
                {
                    objPSCDTLMEntity.ZCHG_DATE = DateTime.Now;
                    objPSCDTLMEntity.ZCHG_USER = ZZLOGON_ID;

                    #region Ixlelin.Top Named Program
                    // DIFF_QTY is recalculated from the incoming quantities on every update.
                    // SERIAL_NO and the add stamps are left as stored.
                    _Entity.DIFF_QTY = _Entity.TAG_QTY - _Entity.STK_QTY;
                    objPSCDTLMEntity.PSC_NO = _Entity.PSC_NO;
                    objPSCDTLMEntity.PSC_DT = _Entity.PSC_DT;
                    objPSCDTLMEntity.WH_CODE = _Entity.WH_CODE;
                    objPSCDTLMEntity.ITEM_NO = _Entity.ITEM_NO;
                    objPSCDTLMEntity.UOM_CODE = _Entity.UOM_CODE;
                    objPSCDTLMEntity.TAG_QTY = _Entity.TAG_QTY;
                    objPSCDTLMEntity.DIFF_QTY = _Entity.DIFF_QTY;
                    objPSCDTLMEntity.REFX_NO = _Entity.REFX_NO;
                    #endregion


                    // Saves before the part-name refresh, so the name lookup affects only the
                    // returned entity.
                    Trans.SaveChanges(objPSCDTLMEntity);


                    ZZTrace.Debug(ZFILE_NAME, "_Entity.ITEM_NO=" + _Entity.ITEM_NO);

                    // ITEM_NO
                    if (!Util.IsNullOrEmpty(_Entity.ITEM_NO))
                    {
                        objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));
                        objRetrieveEntity.Top = 1;

                        objCondition = objRetrieveEntity.NewCondition();
                        objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

                        _DataPermission.TABLE_NAME = "PARTBLM";
                        _DataPermission.AccessCondition(objCondition);
                        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                        ZZTrace.Debug(ZFILE_NAME, "PARTBLM" + objEntityContainer.Count);

                        if (objEntityContainer.Count > 0)
                        {
                            PARTBLMEntity ObjPARTBLMEntity = (PARTBLMEntity)objEntityContainer[0];
                            if (ObjPARTBLMEntity.Verified)
                            {
                                _Entity.ITEM_NO = ObjPARTBLMEntity.ITEM_NO;
                                _Entity.ITEM_NAME01 = ObjPARTBLMEntity.ITEM_NAME01;
                                _Entity.ITEM_NAME02 = ObjPARTBLMEntity.ITEM_NAME02;
                            }
                            else
                            {
                            }
                        }
                        else
                        {
                        }
                    }

                    // The audit and security fields come back from the loaded row, so the caller
                    // sees the new change stamp next to the original add stamp.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objPSCDTLMEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objPSCDTLMEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objPSCDTLMEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objPSCDTLMEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objPSCDTLMEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objPSCDTLMEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objPSCDTLMEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objPSCDTLMEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objPSCDTLMEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objPSCDTLMEntity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataNotFd", ""));
            }
            return _Entity;
        }
        //=========================================================================
        public UID08027BE Delete(UID08027BE _Entity)
        {
            //權限判斷
            if (!_DocsPermission.AccessRight("UID08027B", ZZLOGON_ID, "DELETE"))
            {
                // Needs the DELETE right. A failed check returns at once with NotDeleteRight.
                _Entity.Exceptions.Add(new LogisticException("UID08027B", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";
            // An empty PSC_DT returns before the header is read, so no header exception can be
            // thrown in that case.
            if (_Entity.PSC_DT == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataMiss", ""));
                return _Entity;
            }

            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                //不是新增 要先判斷單頭是否仍為O
                CriteriaRetrieve objCriteria = new CriteriaRetrieve(typeof(PSCHDTMEntity));
                objCondition = objCriteria.NewCondition();
                objCondition.Equals("PSC_NO", _Entity.PSC_NO);
                EntityObject objEntity = Trans.RetrieveEntity(objCriteria);
                if (objEntity != null)
                {
                    PSCHDTMEntity objPSCHDTMEntity = (PSCHDTMEntity)objEntity;
                    // Same rule as Update: a detail row cannot be deleted once its header status
                    // is "C", and a missing header throws.
                    if (objPSCHDTMEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("PSC_NO", "Posted", _Entity.PSC_NO);
                    }
                }
                else
                {
                    throw new LogisticException("PSC_NO", "DataNotFd", _Entity.PSC_NO);
                }
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(PSCDTLMEntity));
            objCondition = objRetrieveEntity.NewCondition();

            objCondition.Equals("PSC_DT", _Entity.PSC_DT);

            // Delete does not call Verify. The delete-permission condition is attached under
            // whatever TABLE_NAME the helper already holds.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject objEntity2 = Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity2 != null)
            {
                if (objEntity2.Verified)
                {
                    // The row is removed only if it was returned and Verified. On success nothing
                    // is added to the entity, and DATA_STATUS_CODE is not set.
                    Trans.DeleteEntity(objEntity2);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PSC_DT", "DataNotFd", ""));
            }

            return _Entity;
        }
        //=========================================================================
        public UID08027BE UserDefine(XEventArgs cMethod, UID08027BE _Entity)
        {
            // Hook for user-defined actions. It returns the entity unchanged and ignores cMethod.
            return _Entity;
        }
    }
}
