/*
 * Contract for obtaining an SQLiteConnection from whichever class implements it.
 */
using SQLite;

namespace XamarinForms.SQLite.SQLite
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
