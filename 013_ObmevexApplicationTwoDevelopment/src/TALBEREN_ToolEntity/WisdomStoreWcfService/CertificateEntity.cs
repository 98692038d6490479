using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// CertificateEntity
    /// </summary>
    public class CertificateEntity
    {
    }
}
