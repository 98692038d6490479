/*
 * Maps one row of Store_CommonTag, the tag that CommonSubTagEntity rows point to through TagId. It
 * has no key or date helpers.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 表 Store_CommonTag 的一行
    /// </summary>
    [Table("Store_CommonTag")]
    public class CommonTagEntity
    {
        public string TagId { get; set; }
        public int? DeleteMark { get; set; }
        public int? EnabledMark { get; set; }
        public string TagName { get; set; }
    }
}
