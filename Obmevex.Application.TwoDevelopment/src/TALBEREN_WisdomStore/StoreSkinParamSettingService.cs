using Obmevex.DataBase.Repository;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户的皮肤样式参数设置（Store_SkinParamSetting）
    /// </summary>
    public class StoreSkinParamSettingService : RepositoryFactory
    {
        /// <summary>
        /// 删除这些客户在该样式下的参数设置（统一改用分组的样式时调用）
        /// </summary>
        public int DeleteEntityByCustomerId(IEnumerable<string> customerIds, string appSkinStyleId)
        {
            // Only rows that match one of the given customers and this exact style are deleted.
            // The same customers' settings for other styles stay.
            return this.BaseRepository("WSDataLink").ExecuteBySql("DELETE FROM Store_SkinParamSetting WHERE StoreCustomerId IN @customerIds AND APPSkinStyleId = @appSkinStyleId",
                new { customerIds, appSkinStyleId });
        }
    }
}
