/*
 * Declares a generic SQLite-net repository contract for entity classes with a parameterless
 * constructor: read all rows, by id, by predicate with optional ordering, or as a TableQuery, plus
 * insert, update and delete.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;

namespace torvano.Droid.SqlLite
{
    public interface ISqlRepository<T> where T : class, new()
    {
        List<T> Get();
        T Get(int id);
        List<T> Get<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null);
        T Get(Expression<Func<T, bool>> predicate);
        TableQuery<T> AsQueryable();
        int Insert(T entity);
        int Update(T entity);
        int Delete(T entity);
    }
}
