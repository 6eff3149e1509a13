namespace Ixlelin.Entity
{
	using System;
	using Dot.StreamObject;
	
	/// <summary>
	/// One stock-count header, a row of PSCHDTM; ODTP_STATUS C marks a posted count.
	/// </summary>
	public class PSCHDTMEntity:EntityObject
	{
		
		private String _PSC_NO = "";
		[AttributeMapping (TableName = "PSCHDTM", ColumnName = "PSC_NO")]
		public String PSC_NO
		{
			get { return _PSC_NO; }
			set { _PSC_NO = value; }
		}
		
		private String _ODTP_STATUS = "";
		[AttributeMapping (TableName = "PSCHDTM", ColumnName = "ODTP_STATUS")]
		public String ODTP_STATUS
		{
			get { return _ODTP_STATUS; }
			set { _ODTP_STATUS = value; }
		}
	}
}
