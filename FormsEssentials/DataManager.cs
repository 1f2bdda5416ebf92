using System.Collections.Generic;
using SQLite;

namespace FormsEssentials
{
    /// <summary>One table of the app's database, reached through one instance per row type.</summary>
    public class DataManager<T> where T : new()
    {
        static DataManager<T> mInstance;

        public static DataManager<T> Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new DataManager<T>();
                }
                return mInstance;
            }
        }

        /// <summary>Public because the iOS widget is told this connection's file.</summary>
        public SQLiteConnection dbConn => Essential.Connection;

        public List<T> GetAll()
        {
            return dbConn.Table<T>().ToList();
        }

        public int InsertAll(IEnumerable<T> items)
        {
            return dbConn.InsertAll(items);
        }

        /// <summary>In one transaction, so a failed row leaves the table as it was.</summary>
        public int InsertOrReplaceAll(IEnumerable<T> items)
        {
            int count = 0;
            dbConn.RunInTransaction(() =>
            {
                foreach (var item in items)
                {
                    count += dbConn.InsertOrReplace(item);
                }
            });
            return count;
        }

        public int DeleteAll()
        {
            return dbConn.DeleteAll<T>();
        }
    }
}
