using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Application.WCF.Entity.ClientUser;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ObmeVex.Service
{
    /// <summary>
    /// 类名：Client
    /// 主要功能：用户对外接口
    /// 创建时间：2020.5.15
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(WcfModel))]
    [ServiceKnownType(typeof(WcfHeader))]
    [ServiceKnownType(typeof(ReqClientGetProductEntity))]
    [ServiceKnownType(typeof(ResClientGetBasisEntity))]
    [ServiceKnownType(typeof(ResClientGetDictionaryEntity))]
    [ServiceKnownType(typeof(ResClientGetPersonEntity))]
    [ServiceKnownType(typeof(ReqGetMallGoldTagEntity))]
    [ServiceKnownType(typeof(ResGetMallGoldTagEntity))]
    [ServiceKnownType(typeof(ReqGetMallConditionGoodsEntity))]
    [ServiceKnownType(typeof(WcfModel))]
    [ServiceKnownType(typeof(WcfHeader))]
    public interface IClient
    {
        #region 用户
        /// <summary>
        /// 模块名称：用户
        /// 功能描述：用户登录
        /// 创建时间：2020.5.15
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [OperationContract]
        [WcfMethodBehaviour(IsLog = true)]
        WcfResultEntity<ResClientUserEntity> UserLogin(ReqClientUserEntity data);
        #endregion

    }
}
