/*
 * Holds one row of the PSCDTLM table, two item-name columns mapped to a table named VARIABLE, and
 * state that the screen code in UID08027BUI uses around that row. Properties with an
 * AttributeMapping attribute carry the stored columns. The unmapped properties carry the exception
 * list, a status code, activity codes, user-security values and add/change stamps. UID08027BUI
 * hands an instance to UID08027BM and reads Exceptions and DATA_STATUS_CODE on the instance it
 * gets back to decide whether the view takes it.
 */
namespace Ixlelin.UserPanel
{
	using System;
	using System.Collections.Generic;
	using Framework.Util;
	using Dot.StreamObject;
	
	public class UID08027BE:EntityObject
	{
		
		/// <summary>
		/// Every string field starts as an empty string and every numeric one as zero, so these
		/// getters return null only if a caller has set null.
		/// </summary>
		private String _PSC_NO = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "PSC_NO")]
		public String PSC_NO
		{
			get { return _PSC_NO; }
			set { _PSC_NO = value; }
		}

		private String _PSC_DT = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "PSC_DT")]
		public String PSC_DT
		{
			get { return _PSC_DT; }
			set { _PSC_DT = value; }
		}

		private Int32 _SERIAL_NO = 0;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "SERIAL_NO")]
		public Int32 SERIAL_NO
		{
			get { return _SERIAL_NO; }
			set { _SERIAL_NO = value; }
		}

		private String _WH_CODE = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "WH_CODE")]
		public String WH_CODE
		{
			get { return _WH_CODE; }
			set { _WH_CODE = value; }
		}

		private String _ITEM_NO = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ITEM_NO")]
		public String ITEM_NO
		{
			get { return _ITEM_NO; }
			set { _ITEM_NO = value; }
		}
		
		private String _ITEM_NAME01 = "";
		/// <summary>
		/// ITEM_NAME01 and ITEM_NAME02 are the only properties mapped to the table name VARIABLE
		/// rather than PSCDTLM.
		/// </summary>
		[AttributeMapping (TableName = "VARIABLE", ColumnName = "ITEM_NAME01")]
		public String ITEM_NAME01
		{
			get { return _ITEM_NAME01; }
			set { _ITEM_NAME01 = value; }
		}
		
		private String _ITEM_NAME02 = "";
		[AttributeMapping (TableName = "VARIABLE", ColumnName = "ITEM_NAME02")]
		public String ITEM_NAME02
		{
			get { return _ITEM_NAME02; }
			set { _ITEM_NAME02 = value; }
		}

		/// <summary>
		/// The three quantity columns are Decimal and start at 0; nothing in this class relates
		/// DIFF_QTY to STK_QTY or TAG_QTY.
		/// </summary>
		private Decimal _STK_QTY = 0;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "STK_QTY")]
		public Decimal STK_QTY
		{
			get { return _STK_QTY; }
			set { _STK_QTY = value; }
		}

		private String _UOM_CODE = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "UOM_CODE")]
		public String UOM_CODE
		{
			get { return _UOM_CODE; }
			set { _UOM_CODE = value; }
		}

		private Decimal _TAG_QTY = 0;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "TAG_QTY")]
		public Decimal TAG_QTY
		{
			get { return _TAG_QTY; }
			set { _TAG_QTY = value; }
		}

		private Decimal _DIFF_QTY = 0;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "DIFF_QTY")]
		public Decimal DIFF_QTY
		{
			get { return _DIFF_QTY; }
			set { _DIFF_QTY = value; }
		}

		private String _REFX_NO = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "REFX_NO")]
		public String REFX_NO
		{
			get { return _REFX_NO; }
			set { _REFX_NO = value; }
		}
		
		
		/// <summary>
		/// This is a public field rather than a property, and it starts as an empty list.
		/// UID08027BUI treats a Count of 0 on a returned entity as success and copies this list to
		/// its view in every case.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		/// <summary>
		/// From here down, no property carries an AttributeMapping attribute.
		/// </summary>
		private String _DATA_ATVT_CODE = "";
		public String DATA_ATVT_CODE
		{
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }
		}
		
		/// <summary>
		/// Starts as Unproven. UID08027BUI.OnRetrieve puts a retrieved entity into the view only
		/// when this value comes back exactly as Verified.
		/// </summary>
		private String _DATA_STATUS_CODE = "Unproven";
		public String DATA_STATUS_CODE
		{
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}
		
		private String _ATVT_CODE = "";
		public String ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		private String _P_DATA = "";
		public String P_DATA
		{
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}
		private Wxf _Wxf = new Wxf();
		public Wxf Wxf
		{
			get { return _Wxf; }
			set { _Wxf = value; }
		}
		
		/// <summary>
		/// Read-only and rebuilt on every get: for a PSC_DT of X it encodes the text PSC_DT=X with
		/// ZZGeneral.Base64Encoder. The PICKUP branch of UID08027BUI.OnRetrieve splits this same
		/// key=value shape on '=' with base64 decoding turned on and reads the PSC_DT key back.
		/// </summary>
		public String PK_DATA
		{
			get {return  ZZGeneral.Base64Encoder("PSC_DT=" + this.PSC_DT); }
		}

	private String _USECURITY_CODE1 = "";
	public String USECURITY_CODE1
	{
	  get { return _USECURITY_CODE1; } 
	  set { _USECURITY_CODE1 = value; }  
	}
	
	private String _USECURITY_CODE2 = "";
	public String USECURITY_CODE2
	{
	  get { return _USECURITY_CODE2; } 
	  set { _USECURITY_CODE2 = value; }  
	}
	
	private String _USECURITY_CODE3 = "";
	public String USECURITY_CODE3
	{
	  get { return _USECURITY_CODE3; } 
	  set { _USECURITY_CODE3 = value; }  
	}

	private String _USECURITY_CODE4 = "";
	public String USECURITY_CODE4
	{
	  get { return _USECURITY_CODE4; } 
	  set { _USECURITY_CODE4 = value; }  
	}
	
	private String _USECURITY_CODE5 = "";
	public String USECURITY_CODE5
	{
	  get { return _USECURITY_CODE5; } 
	  set { _USECURITY_CODE5 = value; }  
	}
	
	private String _USECURITY_CODE6 = "";
	public String USECURITY_CODE6
	{
	  get { return _USECURITY_CODE6; } 
	  set { _USECURITY_CODE6 = value; }  
	}
	
	/// <summary>
	/// This is the only security property that is not a string; it starts at 50.
	/// </summary>
	private Int32 _USECURITY_RIGHT = 50;
	public Int32 USECURITY_RIGHT
	{
	  get { return _USECURITY_RIGHT; } 
	  set { _USECURITY_RIGHT = value; }  
	}
	
	private String _UZADD_DATE  = "";
	public String UZADD_DATE 
	{
	  get { return _UZADD_DATE ; } 
	  set { _UZADD_DATE  = value; }  
	}
	
	private String _UZADD_USER = "";
	public String UZADD_USER
	{
	  get { return _UZADD_USER; } 
	  set { _UZADD_USER = value; }  
	}
	
	private String _UZCHG_DATE = "";
	public String UZCHG_DATE
	{
	  get { return _UZCHG_DATE; } 
	  set { _UZCHG_DATE = value; }  
	}
	
	private String _UZCHG_USER = "";
	public String UZCHG_USER
	{
	  get { return _UZCHG_USER; } 
	  set { _UZCHG_USER = value; }  
	}
	
	}
	
}
