/*
 * Holds one row of the PSCDTLM table: each private field backs a public property whose
 * AttributeMapping attribute names the PSCDTLM column of the same name. The properties are plain
 * get and set pairs with no checks or derived values, so each field keeps whatever it was last
 * given. Strings start empty, numbers at 0 and dates at DateTime.MinValue, so a newly made line
 * holds no null.
 */
namespace Ixlelin.Entity
{
	using System;
	using Dot.StreamObject;
	
	/// <summary>
	/// One stock-count detail line, a row of PSCDTLM.
	/// </summary>
	public class PSCDTLMEntity:EntityObject
	{
		
		private String _PSC_NO = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "PSC_NO")]
		public String PSC_NO
		{
			get { return _PSC_NO; }
			set { _PSC_NO = value; }
		}
		
		/// <summary>
		/// PSC_DT is text, unlike the DateTime add and change dates, so nothing parses or checks it
		/// as a date when it is set.
		/// </summary>
		private String _PSC_DT = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "PSC_DT")]
		public String PSC_DT
		{
			get { return _PSC_DT; }
			set { _PSC_DT = value; }
		}
		
		/// <summary>
		/// SERIAL_NO starts at 0 and keeps that until a caller assigns the line its number; this
		/// class hands out none.
		/// </summary>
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
		
		/// <summary>
		/// The three quantities are Decimal, so a fractional count such as 2.5 is kept exactly;
		/// each starts at 0.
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
		
		/// <summary>
		/// DIFF_QTY is stored just as set: changing STK_QTY or TAG_QTY leaves it unchanged, so it
		/// matches them only if the caller sets all three.
		/// </summary>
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
		/// The add and change dates start at DateTime.MinValue, not the current time, so a line
		/// whose dates were never set can be recognised only by comparing with DateTime.MinValue.
		/// </summary>
		private DateTime _ZADD_DATE = DateTime.MinValue;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get { return _ZADD_DATE; }
			set { _ZADD_DATE = value; }
		}
		
		private String _ZADD_USER = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZADD_USER")]
		public String ZADD_USER
		{
			get { return _ZADD_USER; }
			set { _ZADD_USER = value; }
		}
		
		private DateTime _ZCHG_DATE = DateTime.MinValue;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get { return _ZCHG_DATE; }
			set { _ZCHG_DATE = value; }
		}
		
		private String _ZCHG_USER = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZCHG_USER")]
		public String ZCHG_USER
		{
			get { return _ZCHG_USER; }
			set { _ZCHG_USER = value; }
		}
		
		/// <summary>
		/// The six security codes start empty like the other strings, so a code set to "" and a
		/// code never set look the same.
		/// </summary>
		private String _ZSECURITY_CODE1 = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_CODE1")]
		public String ZSECURITY_CODE1
		{
			get { return _ZSECURITY_CODE1; }
			set { _ZSECURITY_CODE1 = value; }
		}
		
		private String _ZSECURITY_CODE2 = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_CODE2")]
		public String ZSECURITY_CODE2
		{
			get { return _ZSECURITY_CODE2; }
			set { _ZSECURITY_CODE2 = value; }
		}
		
		private String _ZSECURITY_CODE3 = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_CODE3")]
		public String ZSECURITY_CODE3
		{
			get { return _ZSECURITY_CODE3; }
			set { _ZSECURITY_CODE3 = value; }
		}
		
		private String _ZSECURITY_CODE4 = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_CODE4")]
		public String ZSECURITY_CODE4
		{
			get { return _ZSECURITY_CODE4; }
			set { _ZSECURITY_CODE4 = value; }
		}
		
		private String _ZSECURITY_CODE5 = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_CODE5")]
		public String ZSECURITY_CODE5
		{
			get { return _ZSECURITY_CODE5; }
			set { _ZSECURITY_CODE5 = value; }
		}
		
		private String _ZSECURITY_CODE6 = "";
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_CODE6")]
		public String ZSECURITY_CODE6
		{
			get { return _ZSECURITY_CODE6; }
			set { _ZSECURITY_CODE6 = value; }
		}
		
		/// <summary>
		/// ZSECURITY_RIGHT starts at 0 and, like the security codes, is neither checked nor
		/// combined with them here.
		/// </summary>
		private Int32 _ZSECURITY_RIGHT = 0;
		[AttributeMapping (TableName = "PSCDTLM", ColumnName = "ZSECURITY_RIGHT")]
		public Int32 ZSECURITY_RIGHT
		{
			get { return _ZSECURITY_RIGHT; }
			set { _ZSECURITY_RIGHT = value; }
		}
	}
}
