// Stand-in for SimpleSQL (SimpleSQL): SimpleSQLManager hands on to sqlite-net (SQLite) with its database file
// in Application.persistentDataPath; tables honour SimpleSQL's [PrimaryKey].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute { }

    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>File name of the database under Application.persistentDataPath.</summary>
        public string databaseFileName = "SimpleSQL.db";
        [NonSerialized] SQLiteConnection db;

        SQLiteConnection Db
        {
            get
            {
                if (db == null)
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    db = new SQLiteConnection(Path.Combine(Application.persistentDataPath, databaseFileName));
                }
                return db;
            }
        }

        /// <summary>Creates the table of T when missing (sqlite-net only knows its own key attribute, so the DDL is built here).</summary>
        public void CreateTable<T>()
        {
            var map = Db.GetMapping<T>();
            var cols = map.Columns.Select(c => Orm.SqlDecl(c, true, true)
                + (typeof(T).GetProperty(c.PropertyName).IsDefined(typeof(PrimaryKeyAttribute), true) ? " primary key" : ""));
            Db.Execute("create table if not exists \"" + map.TableName + "\" (" + string.Join(", ", cols) + ")");
        }

        /// <summary>Inserts obj as a row of objType's table; returns the rows changed, rowID the new row's id.</summary>
        public int Insert(object obj, Type objType, out long rowID)
        {
            int n = Db.Insert(obj, objType);
            rowID = SQLite3.LastInsertRowid(Db.Handle);
            return n;
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return Db.Query<T>(sql, args);
        }

        /// <summary>The first row of the query; recordExists is true when there was one.</summary>
        public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
        {
            var rows = Db.Query<T>(sql, args);
            recordExists = rows.Count > 0;
            return recordExists ? rows[0] : default(T);
        }

        void OnDestroy()
        {
            if (db != null) db.Close();
            db = null;
        }
    }
}
