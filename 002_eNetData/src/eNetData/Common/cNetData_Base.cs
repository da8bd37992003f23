/*
 * Basic message shapes: REQ_DATA wraps one string, REQ_BASE is the abstract parent of the REQ_
 * classes, and RES_BASE pairs a result string with type codes.
 */
namespace eNetData.Common
{
	public class REQ_DATA
	{
		public string Data;
	}

	public abstract class REQ_BASE
	{
		public long Seq;

		public string KeyValue1;

		public string KeyValue2;

		public eOsType OsType;

		public eUserType UserType;

		public ePgType PgType;
	}

	public class RES_BASE
	{
		public string ResData;

		public eResType ResType;

		public eSubResType SubResType;
	}
}
