/*
 * Keeps one row per controller and action in the shared ec_Action table, holding the call count
 * and the mean duration. Create and Modify set the key and the timestamps before an insert or an
 * update.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 接口调用统计（共用表）：每个控制器/动作一行，调用次数与平均耗时（秒）
    /// </summary>
    [SugarTable("ec_Action")]
    public class ec_ActionEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ActionID { get; set; }
        public string ControllerName { get; set; }
        public string ActionName { get; set; }
        public int Count { get; set; }
        public long MeanTime { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? UpdateTime { get; set; }

        public void Create()
        {
            this.ActionID = Guid.NewGuid().ToString();
            this.CreateTime = DateTime.Now;
        }
        /// <summary>
        /// Modify keeps the given key so that an update targets the existing row, and it stamps
        /// only UpdateTime.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ActionID = keyValue;
            this.UpdateTime = DateTime.Now;
        }
    }
}
