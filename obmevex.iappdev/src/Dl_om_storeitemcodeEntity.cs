/*
 * Maps one row of dl_om_storeitemcode under the key s_Id, pairing an s_itemCode with an
 * s_productCode, plus two spare text columns.
 */
using obmevex.util;
using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 电子标签与产品编码绑定表（指纹）
    /// </summary>
    [Table("dl_om_storeitemcode")]
    public class Dl_om_storeitemcodeEntity
    {
        [Key]
        public string s_Id { get; set; }
        public string s_itemCode { get; set; }
        public string s_productCode { get; set; }
        public string s_param1 { get; set; }
        public string s_param2 { get; set; }
    }
}
