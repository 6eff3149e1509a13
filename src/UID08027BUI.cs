/*
 * Runs one screen's retrieve, default, update, add, delete and user-defined actions over a
 * UID08027BE record, passing the entity between the view UID08027BV and the model UID08027BM.
 * OnInit copies the database name, event arguments and logon id from the view. Process then opens
 * a writable StreamContext, shares it with the model and runs the base processing inside a try
 * block that records the error and rolls back on failure. The default, update, add and delete
 * handlers commit only when the returned entity has no exceptions, and every handler copies the
 * returned exceptions to the view.
 */
namespace Ixlelin.UserPanel
{
	using System;
	using System.Web.UI;
	using Ixlelin.Framework.Business;
	using Ixlelin.Framework.UI;
	using Ixlelin.Framework.Util;
	using Ixlelin.Framework;
	using Dot.StreamObject;
	
	public class UID08027BUI:BaseAction
	{
		private const string ZFILE_NAME = "UID08027BC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// OnRetrieve and OnUserDef both use this object, setting its UDEF_CODE and Data entries
		/// before each model call.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID08027BM _UID08027BM = new UID08027BM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID08027BV _UID08027BV = new UID08027BV();
		
		public UID08027BUI()
		{
		}
		
		public override void OnRetrieve(String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID08027BE objUID08027BE = _UID08027BV.Entity;
			
			// LOOKUP picks the column to search. An empty ZZWebOption means PSC_DT,
			// ZZLOOKUP_ANY_COLUMN means the fixed column list built below, and any other value is
			// used as the column name. The lookup text and the column are also saved in ZZPanels
			// under UID08027B, where the ACTIVETAB branch reads them back.
			if (cDefined_Code == "LOOKUP")
			{
				if (_UID08027BV.ZZWebOption != "")
				{
					if (_UID08027BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID08027BV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID08027BV.ZZWebOption;
						_UID08027BV.ZZPanels["UID08027B", "lookup"] = _UID08027BV.ZZLookup;
						_UID08027BV.ZZPanels["UID08027B", "column"] = _UID08027BV.ZZWebOption;
					}
					else
					{
						// Each name is appended with a leading ';', so the result starts with a
						// separator:
						// ;PSCDTLM.PSC_NO;PSCDTLM.PSC_DT;PSCDTLM.WH_CODE;PSCDTLM.ITEM_NO;PSCDTLM.UOM_CODE;PSCDTLM.REFX_NO.
						String LOOKUP_COLUMN_NAME = "";
						LOOKUP_COLUMN_NAME += ";PSCDTLM.PSC_NO";
						LOOKUP_COLUMN_NAME += ";PSCDTLM.PSC_DT";
						LOOKUP_COLUMN_NAME += ";PSCDTLM.WH_CODE";
						LOOKUP_COLUMN_NAME += ";PSCDTLM.ITEM_NO";
						LOOKUP_COLUMN_NAME += ";PSCDTLM.UOM_CODE";
						
						LOOKUP_COLUMN_NAME += ";PSCDTLM.REFX_NO";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID08027BV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = LOOKUP_COLUMN_NAME;
						_UID08027BV.ZZPanels["UID08027B", "lookup"] = _UID08027BV.ZZLookup;
						_UID08027BV.ZZPanels["UID08027B", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"] = _UID08027BV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PSC_DT";
					_UID08027BV.ZZPanels["UID08027B", "lookup"] = _UID08027BV.ZZLookup;
					// The panel keeps the raw ZZWebOption, which is empty here, not PSC_DT, so a
					// later ACTIVETAB restores an empty option.
					_UID08027BV.ZZPanels["UID08027B", "column"] = _UID08027BV.ZZWebOption;
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts is read as key=value pairs separated by '|', with base64 decoding
				// turned on, and only the PSC_DT key is used.
				Spliter spl = new Spliter(_UID08027BV.ZZEventOpts);
				spl.Separator = '|';
				spl.Separatorb = '=';
				spl.DecodeBase64 = true;
				spl.Split();
				objUID08027BE.PSC_DT = spl["PSC_DT"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// ACTIVETAB copies the lookup text, column, stage and view status saved in
				// ZZPanels back into the view and panel.
				_UID08027BV.ZZLookup = _UID08027BV.ZZPanels["UID08027B", "lookup"];
				_UID08027BV.ZZWebOption = _UID08027BV.ZZPanels["UID08027B", "column"];
				_UID08027BV.ZZEventStage = _UID08027BV.ZZPanels["UID08027B", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID08027BV.ZZPanels.getVContexts("UID08027B", "view_status");
				
				objUID08027BE.PSC_NO = _UID08027BV.ZZPanels["UID08027A", "XPSC_NO"];
			}

			// This line runs for every code, so PSC_NO always comes from the XPSC_NO value kept
			// for the UID08027A panel, whatever the branches above set.
			objUID08027BE.PSC_NO = _UID08027BV.ZZPanels["UID08027A", "XPSC_NO"];

			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			
			// Retrieves receives the shared _XEventArgs with the UDEF_CODE set above and any
			// lookup data the LOOKUP branch added.
			UID08027BE objRetrievedUID08027BE = _UID08027BM.Retrieves(_XEventArgs, objUID08027BE);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objRetrievedUID08027BE.DATA_STATUS_CODE);
			foreach (LogisticException exc in objRetrievedUID08027BE.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + exc.Name + " - " + exc.Logistic + " - " + exc.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objRetrievedUID08027BE.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, objRetrievedUID08027BE.PSC_DT);

			// Both branches apply the same rule. The view takes the retrieved entity, status and
			// stage only when DATA_STATUS_CODE is Verified; otherwise it keeps its current entity.
			if (cDefined_Code == "LOOKUP")
			{
				if (objRetrievedUID08027BE.DATA_STATUS_CODE == "Verified")
				{
					_UID08027BV.Entity = objRetrievedUID08027BE;
					_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
					_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
				}
			}
			else
			{
				if (objRetrievedUID08027BE.DATA_STATUS_CODE == "Verified")
				{
					_UID08027BV.Entity = objRetrievedUID08027BE;
					_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
					_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
				}
			}
				// The exceptions are copied whatever the status, so an unverified retrieve still
				// shows them.
				_UID08027BV.Exceptions = objRetrievedUID08027BE.Exceptions;
		}

		public override void OnDefault()
		{
			UID08027BE objUID08027BE = _UID08027BM.Default(_UID08027BV.Entity);
			
			// The commit comes before the view is updated. When the model returns exceptions,
			// nothing is committed here and the view keeps its entity.
			if (objUID08027BE.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID08027BV.Entity = objUID08027BE;
				_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
				_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
			}
			_UID08027BV.Exceptions = objUID08027BE.Exceptions;
		}
		
		public override void OnUpdate()
		{			
			UID08027BE objUID08027BE = _UID08027BM.Update(_UID08027BV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objUID08027BE.DATA_STATUS_CODE);
			foreach (LogisticException exc in objUID08027BE.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + exc.Name + " - " + exc.Logistic + " - " + exc.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objUID08027BE.Exceptions.Count);
			if (objUID08027BE.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID08027BV.Entity = objUID08027BE;
				_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
				_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
			}
			_UID08027BV.Exceptions = objUID08027BE.Exceptions;
		}
		
		public override void OnAddNew()
		{
			UID08027BE objUID08027BE = _UID08027BM.AddNew(_UID08027BV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objUID08027BE.DATA_STATUS_CODE);
			foreach (LogisticException exc in objUID08027BE.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + exc.Name + " - " + exc.Logistic + " - " + exc.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objUID08027BE.Exceptions.Count);
			if (objUID08027BE.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID08027BV.Entity = objUID08027BE;
				_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
				_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
			}
			_UID08027BV.Exceptions = objUID08027BE.Exceptions;
		}
		
		public override void OnDelete()
		{
			UID08027BE objUID08027BE = _UID08027BM.Delete(_UID08027BV.Entity);
			if (objUID08027BE.Exceptions.Count == 0)
			{
				Trans.Commit();
				// NEXT matches none of OnRetrieve's branches, so only its common path runs: PSC_NO
				// is taken from the UID08027A panel, then Retrieves runs with UDEF_CODE NEXT. The
				// assignment after this block then replaces the exceptions that this retrieve put
				// in the view with the delete's list.
				OnRetrieve("NEXT");
				_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
				_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
			}
			_UID08027BV.Exceptions = objUID08027BE.Exceptions;
		}
		
		public override void OnUserDef(String cAction_Code,String cDefined_Code)
		{
			// Unlike the other handlers, this one fills in the event, status and sender for the
			// model, and it never calls Trans.Commit.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID08027BV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID08027B";
			UID08027BE objUID08027BE = _UID08027BM.UserDefine(_XEventArgs, _UID08027BV.Entity);
			
			if (objUID08027BE.Exceptions.Count == 0)
			{
				_UID08027BV.Entity = objUID08027BE;
				_UID08027BV.ZZVIEW_STATUS_CODE = _UID08027BV.ZZEventStatus;
				_UID08027BV.ZZVIEW_STAGEU_CODE = _UID08027BV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID08027BV.Exceptions = objUID08027BE.Exceptions;
		}
		
		public override void Process()
		{
			try
			{
				// DbName is the value OnInit copied from the view, so OnInit has to run before
				// Process. The model gets this same StreamContext, so its work and the handlers'
				// Commit calls go through one context.
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID08027BM.Trans = Trans;
				_UID08027BM.ZZLiveBlock = _UID08027BV.ZZLiveBlock;
				_UID08027BM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch (LogisticException exc)
			{
				// A LogisticException is shown to the user as it is; any other exception is shown
				// by its message.
				_UID08027BV.Exceptions.Add(exc);
				ZZTrace.Error(ZFILE_NAME, exc);
				// RollBack is wrapped so that a failure there is only logged and does not replace
				// the exception already recorded; the finally block still closes the context.
				try
				{
					Trans.RollBack();
				}
				catch (Exception esb)
				{
					ZZTrace.Error(ZFILE_NAME, esb);
				}
			}
			catch (Exception exc)
			{
				_UID08027BV.Exceptions.Add(new LogisticException("UID08027B", exc.Message, ""));
				ZZTrace.Error(ZFILE_NAME, exc);
				try
				{
					Trans.RollBack();
				}
				catch (Exception) { }
			}
			finally
			{
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		
		public override void OnInit(System.Web.HttpContext objHttpContext)
		{
			_UID08027BV.OnInit(objHttpContext);
			this.DbName = _UID08027BV.DbName;
			this.ZZEventArgs = _UID08027BV.ZZEventArgs;
			this.ZZVIEW_STATUS_CODE = _UID08027BV.ZZVIEW_STATUS_CODE;
			_UID08027BM.ZZLOGON_ID = _UID08027BV.ZZLOGON_ID;
			_UID08027BV.setValue();
		}
		
		public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			_UID08027BV.getValue();
			_UID08027BV.Render(objTextWriter);
		}
	}
}
