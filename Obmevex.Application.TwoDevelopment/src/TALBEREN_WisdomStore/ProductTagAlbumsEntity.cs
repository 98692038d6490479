/*
 * Maps one product tag album row holding a product id and a tag item id and name. Create only
 * assigns a new GUID key, and Modify changes nothing.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ProductTagAlbumsEntity
    {
        [Column("TagAlbumsId")]
        public string TagAlbumsId { get; set; }
        [Column("ProductId")]
        public string ProductId { get; set; }
        [Column("TagItemId")]
        public string TagItemId { get; set; }
        [Column("TagItemName")]
        public string TagItemName { get; set; }
        public void Create()
        {
            this.TagAlbumsId = Guid.NewGuid().ToString();
        }
        public void Modify(string keyValue)
        {
        }
    }
}
