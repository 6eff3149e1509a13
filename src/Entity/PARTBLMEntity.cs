/*
 * Holds one row of the PARTBLM table as four string properties, each backed by a private field and
 * mapped by its AttributeMapping attribute to the PARTBLM column of the same name.
 */
namespace Ixlelin.Entity
{
	using System;
	using Dot.StreamObject;
	
	/// <summary>
	/// One item, a row of PARTBLM.
	/// </summary>
	public class PARTBLMEntity:EntityObject
	{
		
		/// <summary>
		/// Every field starts as an empty string, so an item whose values were never set reads ""
		/// rather than null.
		/// </summary>
		private String _ITEM_NO = "";
		[AttributeMapping (TableName = "PARTBLM", ColumnName = "ITEM_NO")]
		public String ITEM_NO
		{
			get { return _ITEM_NO; }
			set { _ITEM_NO = value; }
		}
		
		private String _ITEM_NAME01 = "";
		[AttributeMapping (TableName = "PARTBLM", ColumnName = "ITEM_NAME01")]
		public String ITEM_NAME01
		{
			get { return _ITEM_NAME01; }
			set { _ITEM_NAME01 = value; }
		}
		
		private String _ITEM_NAME02 = "";
		[AttributeMapping (TableName = "PARTBLM", ColumnName = "ITEM_NAME02")]
		public String ITEM_NAME02
		{
			get { return _ITEM_NAME02; }
			set { _ITEM_NAME02 = value; }
		}
		
		private String _UOM_CODE = "";
		[AttributeMapping (TableName = "PARTBLM", ColumnName = "UOM_CODE")]
		public String UOM_CODE
		{
			get { return _UOM_CODE; }
			set { _UOM_CODE = value; }
		}
	}
}
