/*
 * Carries custom activity inputs. Products has no initializer, so it is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ReqCrCustomActivity 的参数或结果（成员取自调用处）
    /// </summary>
    public class ReqCrCustomActivity
    {
        public string ActiveChannelId { get; set; }
        public string ActivityBanner { get; set; }
        public List<CustomActivityProduct> Products { get; set; }
        public string StyleMainId { get; set; }
    }
}
