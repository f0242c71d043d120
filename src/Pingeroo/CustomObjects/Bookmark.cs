/*
 * A saved host with a display name, stored as one SQLite row.
 */
using SQLite;

namespace TorlaLia.CustomObjects
{
	public class Bookmark
	{
		[PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		public string Name { get; set; }

		public string Host { get; set; }
	}
}
