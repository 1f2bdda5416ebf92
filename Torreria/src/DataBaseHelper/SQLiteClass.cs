/*
 * Contract for supplying a SQLite connection, with the same shape as ISQLite.
 */
using Torreria.Utils;
using SQLite;

namespace Torreria.DataBaseHelper
{
    public interface SQLiteClass
    {
        SQLiteConnection GetConnection();
    }
}
