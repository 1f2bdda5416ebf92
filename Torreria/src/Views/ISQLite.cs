/*
 * Supplies a SQLiteConnection, with the same shape as SQLiteClass in DataBaseHelper.
 */
using SQLite;

namespace Torreria.Views
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
