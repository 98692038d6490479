/*
 * Maps one Client_ConsumerLink row, with each column named by its attribute. Create assigns a new
 * GUID string key and the current local time to CreateDate. Modify only sets the key and touches
 * no date, since this row has no modify column. The service calls Create on the insert path of its
 * transactional save.
 */
using Obmevex.DataBase.Repository;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Client_ConsumerLink")]
    public class ConsumerLinkEntity
    {
        [Column("CONSUMERLINKID")]
        public string ConsumerLinkId { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        [Column("PARENTCONSUMERID")]
        public string ParentConsumerId { get; set; }
        [Column("CONSUMERID")]
        public string ConsumerId { get; set; }
        [Column("LEVELNUMS")]
        public int? LevelNums { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        //插入
        public void Create()
        {
            ConsumerLinkId = Guid.NewGuid().ToString();
            CreateDate = DateTime.Now;
           
        }
        //修改
        public void Modify(string keyValue)
        {
            ConsumerLinkId = keyValue;
            
        }
    }
}
