/*
 * Wraps one SQLite connection to pingeroo.db in the user's documents folder and offers bookmark
 * table creation, insert, listing and delete on it. The connection is only opened on the first
 * Instance access, so callers must go through Instance before anything touches _conn.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SQLite;

using TorlaLia.CustomObjects;

namespace TorlaLia
{
    public class API
    {
        private static API instance;

        public static API Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new API();
                    var docsFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
					_conn = new SQLiteConnection(Path.Combine(docsFolder, "pingeroo.db"), false);
                }

                return instance;
            }
        }

        public static SQLiteConnection _conn;

		public void CreateDB()
		{
			_conn.CreateTable<Bookmark>();
		}

        public void SaveBookmark(Bookmark bookmark)
        {
            _conn.Insert(bookmark);
        }

        public IEnumerable<Bookmark> GetAllBookmarks()
        {
            // Returns the table query itself, so rows are read only when the caller enumerates it.
            return _conn.Table<Bookmark>();
        }

        public void DeleteBookmark(int id)
        {
            _conn.Delete<Bookmark>(id);
        }
    }

}
