/*
 * Maps one row of dl_mm_productandchannel, keyed by P_PrdouctTypeID. It pairs a product's name,
 * type and code with a channel reference.
 */
using obmevex.util;
using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 产品与物料通道对应
    /// </summary>
    [Table("dl_mm_productandchannel")]
    public class Dl_mm_productandchannelEntity
    {
        [Key]
        public string P_PrdouctTypeID { get; set; }
        public string P_ProductName { get; set; }
        public string P_ProductType { get; set; }
        public string P_ProductCode { get; set; }
        /// <summary>
        /// P_channelFK is plain text, and nothing in this class ties it to a channel row.
        /// </summary>
        public string P_channelFK { get; set; }
        public string p_param2 { get; set; }
    }
}
