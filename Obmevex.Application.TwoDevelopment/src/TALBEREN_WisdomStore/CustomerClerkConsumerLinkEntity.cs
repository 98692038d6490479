/*
 * Maps one Client_CustomerClerkConsumerLink row, with each column named by its attribute. Create
 * assigns a new GUID string key and sets CreateDate to the local time. Modify sets the key from
 * keyValue and stamps ModifyDate. Neither method fills the user id or user name fields, so those
 * stay as the caller left them. The service's SaveEntity calls one of the two before writing.
 */
using Obmevex.DataBase.Repository;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Client_CustomerClerkConsumerLink")]
    public class CustomerClerkConsumerLinkEntity
    {
        [Column("CUSTOMERCLERKCONSUMERLINKID")]
        public string CustomerClerkConsumerLinkId { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        [Column("CUSTOMERCLERKID")]
        public string CustomerClerkId { get; set; }
        [Column("CONSUMERID")]
        public string ConsumerId { get; set; }
        /// <summary>
        /// The service's clerk hand-over copies the previous CustomerClerkId into this column.
        /// </summary>
        [Column("ORIGINALID")]
        public string OriginalId { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        //插入
        public void Create()
        {
            CustomerClerkConsumerLinkId = Guid.NewGuid().ToString();
            CreateDate = DateTime.Now;
            
        }
        //修改
        public void Modify(string keyValue)
        {
            CustomerClerkConsumerLinkId = keyValue;
            ModifyDate = DateTime.Now;
            
        }
    }

}
