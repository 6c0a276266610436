/*
 * Gives shared code, through DependencyService, a SQLite connection to one fixed database file in
 * the app's personal folder.
 */
using System;

using System.IO;
using XamarinForms.SQLite.Droid.SQLite;
using Xamarin.Forms;
using XamarinForms.SQLite.SQLite;

[assembly:Dependency(typeof(SQLite_Android))]

namespace XamarinForms.SQLite.Droid.SQLite
{
    public class SQLite_Android : ISQLite
    {
        public SQLite_Android()
        {
        }

        public global::SQLite.SQLiteConnection GetConnection()
        {
            var sqliteFilename = "MySQLiteDB.db3";

            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var path = System.IO.Path.Combine(documentsPath, sqliteFilename);

            // Each call opens a new connection that the caller owns, and the true flag stores
            // DateTime values as ticks.
            return new global::SQLite.SQLiteConnection(path, true);


        }
    }
}
