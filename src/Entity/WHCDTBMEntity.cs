namespace Ixlelin.Entity
{
	using System;
	using Dot.StreamObject;
	
	/// <summary>
	/// One warehouse, a row of WHCDTBM.
	/// </summary>
	public class WHCDTBMEntity:EntityObject
	{
		
		private String _WH_CODE = "";
		[AttributeMapping (TableName = "WHCDTBM", ColumnName = "WH_CODE")]
		public String WH_CODE
		{
			get { return _WH_CODE; }
			set { _WH_CODE = value; }
		}
	}
}
