using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-03-17 18:54
    /// 描 述：业务接口
    /// </summary>
    public interface CommonNaturalIBLL<T> where T:class
    {

        #region 拓展业务
        /// <summary>
        /// A generic lookup for any reference type T that returns one entity for the predicate.
        /// </summary>
        T GetEntityByField(Expression<Func<T,bool>> expression);

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="t"></param>
        /// <param name="keyValue"></param>
        void SaveEntity(T t,string keyValue="");

        /// <summary>
        /// Saves a whole list of T in one call.
        /// </summary>
        void SaveBatch( List<T> ts);
        #endregion

    }
}
