/*
 * Generic business wrapper that hands every call, for any entity class T, to a
 * CommonNaturalService<T>, adding no checks and no exception wrapping of its own.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonNaturalBLL<T> : CommonNaturalIBLL<T> where T:class
    {
        private CommonNaturalService<T> commonNaturalService = new CommonNaturalService<T>();

        #region 表单
        public T GetEntityByField(Expression<Func<T, bool>> expression)
        {
            return commonNaturalService.GetEntityByField(expression);
        }
        #endregion
        #region 提交数据
        /// <summary>
        /// An empty keyValue, which is the default, inserts t; any other value updates it.
        /// </summary>
        public void SaveEntity(T t,string keyValue="")
        {
            commonNaturalService.SaveEntity(t,keyValue);
        }
        public void SaveBatch(List<T> ts)
        {
            commonNaturalService.SaveBatch(ts);
        }
        #endregion
    }
}
