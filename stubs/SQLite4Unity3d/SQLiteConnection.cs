// Stand-in for the SQLite4Unity3d plug-in: its connection is sqlite-net's, which does the work.
namespace SQLite4Unity3d
{
	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLite.SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
			: base(databasePath, openFlags, storeDateTimeAsTicks)
		{
		}
	}
}
