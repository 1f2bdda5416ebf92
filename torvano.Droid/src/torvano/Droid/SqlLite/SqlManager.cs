/*
 * Wraps one sqlite-net connection, supplied by the caller, as a repository for a single table
 * type. Every method forwards to that connection, and no method opens or closes it, so the caller
 * owns its lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;

namespace torvano.Droid.SqlLite
{
    /// <summary>
    /// ISqlRepository over a connection the caller opens, so the widget can read the app's
    /// database read-only without starting Forms.
    /// </summary>
    public class SqlManager<T> : ISqlRepository<T> where T : class, new()
    {
        private readonly SQLiteConnection mConnection;

        public SqlManager(SQLiteConnection connection)
        {
            mConnection = connection;
        }

        public List<T> Get()
        {
            return mConnection.Table<T>().ToList();
        }

        public T Get(int id)
        {
            // Looks the row up by primary key and returns null when no row matches.
            return mConnection.Find<T>(id);
        }

        /// <summary>
        /// Each filter is applied only when given, so with both null every row comes back. With
        /// orderBy null, the caller must name TValue explicitly, since nothing can infer it.
        /// </summary>
        public List<T> Get<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null)
        {
            var query = mConnection.Table<T>();
            if (predicate != null)
                query = query.Where(predicate);
            if (orderBy != null)
                query = query.OrderBy(orderBy);
            return query.ToList();
        }

        public T Get(Expression<Func<T, bool>> predicate)
        {
            // Returns the first row matching the predicate, or null if none does.
            return mConnection.Find(predicate);
        }

        public TableQuery<T> AsQueryable()
        {
            // Returns the query unexecuted, so callers can add clauses before it runs.
            return mConnection.Table<T>();
        }

        public int Insert(T entity)
        {
            return mConnection.Insert(entity);
        }

        public int Update(T entity)
        {
            return mConnection.Update(entity);
        }

        public int Delete(T entity)
        {
            return mConnection.Delete(entity);
        }
    }
}
