/*
 * Generic data access for any mapped class T on the "WSDataLink" connection, and each call opens a
 * fresh repository. Saves run inside a transaction that commits on success. On failure, the
 * transaction is rolled back before the exception is rethrown or wrapped with
 * ExceptionEx.ThrowServiceException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonNaturalService<T> : RepositoryFactory where T:class
    {
        public CommonNaturalService() { }
        public T GetEntityByField(Expression<Func<T,bool>> expression)
        {
            try
            {
                return new RepositoryFactory().BaseRepository("WSDataLink").FindEntity<T>(expression);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public void SaveEntity(T t,string keyValue="")
        {
            // The transaction begins before the try block so that the catch block can roll it
            // back.
            var db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // keyValue only picks insert or update; it is not copied into t, so t must already
                // carry its key for Update.
                if (keyValue.IsEmpty())
                {
                    db.Insert<T>(t);
                }
                else
                {
                    db.Update<T>(t);
                }
                db.Commit();
            }
            catch (Exception ex)
            {
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public void SaveBatch(List<T> ts)
        {
            var db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // The batch is only ever updated, never inserted; all of ts shares one
                // transaction, so any failure rolls back every row.
                db.Update<T>(ts);
                db.Commit();
            }
            catch (Exception ex)
            {
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

    }
}
