/*
 * Stores and processes pushes from the WeChat third-party platform, alongside list, read, save and
 * delete access to the WX_CallBackComponent table. List reads go through the repository named
 * WSDBRead, and writes and single-entity reads go through WSDataLink. InsertEntity parses a push
 * into a JObject and branches on its InfoType string. CustomMessageHandlerExecute parses a push
 * into typed request messages and switches on RequestInfoType. Both methods store ticket pushes in
 * WX_CallBackComponent, update WX_APPMain when authorization changes, log a CallBackBizEntity, and
 * write one batch header plus one detail row inside a transaction. Both catch exceptions in their
 * bodies and report the outcome only through TData.Tag (1 or 0) and Message.
 */
using Custom.Weixin.Open;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WeChatThirdPartyService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 回调存储操作
    /// </summary>
    public class CallBackComponentService : RepositoryFactory
    {
        #region 获取数据
        /// <summary>
        /// Column list shared by GetList and GetPageList. It is set once in the constructor and
        /// begins and ends with whitespace, so it can sit between "SELECT " and " FROM" without
        /// extra spacing.
        /// </summary>
        private string fieldSql;
        public CallBackComponentService()
        {
            fieldSql = @"
                t.CallBackComponentId,
                t.Receivetime,
                t.Infotype,
                t.PostBody,
                t.CreateDate
            ";
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CallBackComponentEntity> GetList(string queryJson)
        {
            try
            {
                // The statement is built from fieldSql and the table alias t. The alias must stay
                // t because every column in fieldSql is prefixed with "t.".
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_CallBackComponent t ");

                // The finished text goes to FindList on the WSDBRead repository, which maps each
                // row onto CallBackComponentEntity by column name.
                return this.BaseRepository("WSDBRead").FindList<CallBackComponentEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Exceptions that are already an ExceptionEx pass through unchanged. Any other
                    // exception goes through ExceptionEx.ThrowServiceException, the service-layer
                    // counterpart of the BLL's ThrowBusinessException.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页条件</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CallBackComponentEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM WX_CallBackComponent t ");

                // Builds the same statement as GetList, but the Pagination object is handed to the
                // FindList overload together with the SQL.
                return this.BaseRepository("WSDBRead").FindList<CallBackComponentEntity>(strSql.ToString(), pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 读取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CallBackComponentEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up by primary key through FindEntity on WSDataLink, not on the WSDBRead
                // repository used by the list reads.
                return this.BaseRepository("WSDataLink").FindEntity<CallBackComponentEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The delete predicate compares CallBackComponentId with keyValue, so only rows
                // with exactly that id are targeted.
                this.BaseRepository("WSDataLink").Delete<CallBackComponentEntity>(t => t.CallBackComponentId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        public void SaveEntity(string keyValue, CallBackComponentEntity entity)
        {
            try
            {
                // A null or empty keyValue selects the insert path, where entity.Create() runs
                // before Insert. Any other value calls entity.Modify(keyValue) before Update, so
                // each path prepares the entity before it is written.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 存储获取值
        /// </summary>
        /// <param name="inputStream">字符流</param>
        /// <returns></returns>
        public TData InsertEntity(Stream inputStream, WXPostModel wXPostModel)
        {
            // Created outside the try so that the catch below can fill it. It is the only value
            // returned, and every path through the method sets its Tag and Message.
            TData tData = new TData();
            try
            {
                List<BatchMainEntity> listBatchMainEntity = new List<BatchMainEntity>();
                List<BatchSingleDetailEntity> listBatchSingleDetailEntity = new List<BatchSingleDetailEntity>();
                List<BatchMultiDetailEntity> listBatchMultiDetailEntity = new List<BatchMultiDetailEntity>();
                // Componentverifyticket reads the request body using wXPostModel and returns a
                // TData<JObject>. With Tag 1, Data holds InfoType, verifyTicket and Result. The
                // verifyTicket value is the ticket in component_verify_ticket pushes, and the
                // branches below use it as the AppId in authorized and unauthorized pushes.
                TData<JObject> tDatatemp = new WXService().Componentverifyticket(inputStream, wXPostModel);
                if (tDatatemp.Tag == 1)
                {
                    // InfoType is compared as an exact string. If the key is missing, the JObject
                    // indexer returns null and ToString throws, which the outer catch turns into
                    // Tag 0. Any InfoType other than the three handled here writes nothing and
                    // still reaches the success message below.
                    if (tDatatemp.Data["InfoType"].ToString()== "component_verify_ticket")
                    {
                        Utils.WriteLog($"获取票据", false);
                        // Each ticket push adds a new row with a fresh Guid key, the InfoType
                        // string, and the ticket text in PostBody. Earlier ticket rows are not
                        // touched by this branch.
                        CallBackComponentEntity entity = new CallBackComponentEntity()
                        {
                            CallBackComponentId = Guid.NewGuid().ToString(),
                            Receivetime = DateTime.Now,
                            Infotype = tDatatemp.Data["InfoType"].ToString(),
                            PostBody = tDatatemp.Data["verifyTicket"].ToString(),
                            CreateDate = DateTime.Now
                        };
                        this.BaseRepository("WSDataLink").Insert(entity);
                    }
                    else if(tDatatemp.Data["InfoType"].ToString() == "authorized")
                    {
                        Utils.WriteLog($"授权成功", false);
                        //授权成功业务逻辑
                        List<APPMainEntity> listAPPMainEntity = this.BaseRepository("WSDBRead").FindList<APPMainEntity>("select * from WX_APPMain where AppId=@AppId", new { AppId = tDatatemp.Data["verifyTicket"].ToString() }).ToList();
                        // Only the first matching row is changed. It gets EnabledMark 1 and
                        // AuthStatus 2, while the unauthorized branch writes 0 to both fields. If
                        // nothing matches, no app row is updated, but the callback log and the
                        // batch below are still written.
                        if (listAPPMainEntity.Count() > 0)
                        {
                            APPMainEntity app = new APPMainEntity();
                            app = listAPPMainEntity[0];
                            app.EnabledMark = 1;
                            app.AuthStatus = 2;
                            app.AuthDate = DateTime.Now;
                            app.ModifyDate = DateTime.Now;
                            app.ModifyUserId = "System";
                            app.ModifyUserName = "微信回调";
                            this.BaseRepository("WSDataLink").Update(app);
                        }

                        // Uses listAPPMainEntity[0] when the lookup above found a row, and
                        // otherwise falls back to the raw AppId from verifyTicket.
                        CallBackBizEntity entity = new CallBackBizEntity()
                        {
                            CallBackBizId = Guid.NewGuid().ToString(),
                            Receivetime = DateTime.Now,
                            Tousername = (listAPPMainEntity.Count() > 0) ? listAPPMainEntity[0].APPMainId : tDatatemp.Data["verifyTicket"].ToString(),
                            AppId = (listAPPMainEntity.Count() > 0) ? listAPPMainEntity[0].APPMainId : tDatatemp.Data["verifyTicket"].ToString(),
                            Msgtype = "授权成功回调",
                            Event = "授权成功回调",
                            PostBody = tDatatemp.ToJson(),
                            CreateDate = DateTime.Now
                        };
                        // PostBody of the log row holds the whole parse result serialized with
                        // ToJson, including Tag and Message, not just the ticket field.
                        this.BaseRepository("WSDataLink").Insert(entity);

                        //批次
                        string batchmainid = Guid.NewGuid().ToString();
                        // One Guid, batchmainid, is used as the header key, as the detail's
                        // BatchMainId link and as the detail's ParameterNo, so all three values
                        // are always equal.
                        BatchMainEntity batchMainEntity = new BatchMainEntity()
                        {
                            EnableMark = 1,
                            CreateDate = DateTime.Now,
                            CreateUserId = "System",
                            CreateUserName = "微信回调",
                            BatchMainId = batchmainid,
                            BatchNo = Str.GetNew15(),
                            BatchTitle = "授权成功",
                            CategoryId = 1,
                            BusinessCategoryId = "授权成功回调",
                            OperationCategoryId = "回调"
                        };
                        listBatchMainEntity.Add(batchMainEntity);
                        // ParameterModel 1, with ParameterKeyId set to the app key (or to the raw
                        // AppId when no app row was found), points the detail at the app this push
                        // is about.
                        BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity()
                        {
                            BatchSingleDetailId = Guid.NewGuid().ToString(),
                            BatchMainId = batchmainid,
                            ParameterModel = 1,
                            ParameterKeyId = (listAPPMainEntity.Count() > 0) ? listAPPMainEntity[0].APPMainId : tDatatemp.Data["verifyTicket"].ToString(),
                            ParameterNo = batchmainid,
                            Note = "成功授权回调。"
                        };
                        listBatchSingleDetailEntity.Add(batchSingleDetailEntity);

                        // A single repository object is taken here so that BeginTrans, both
                        // inserts and Commit or Rollback all act on the same instance.
                        var repository = this.BaseRepository("WSDataLink");   //打开数据库链接
                        try
                        {
                            repository.BeginTrans();                                //开启事务
                            repository.Insert(listBatchMainEntity);                 //批次表
                            // The header list is inserted and SaveChanges runs before the detail
                            // rows that carry its BatchMainId are added. Both inserts fall inside
                            // the single BeginTrans/Commit pair.
                            repository.SaveChanges();
                            repository.Insert(listBatchSingleDetailEntity);   //批次明细表
                            repository.Commit();                                    //提交事务
                        }
                        catch (Exception)
                        {
                            // The exception is rolled back and not rethrown, so execution
                            // continues and the method still reports Tag 1 below.
                            repository.Rollback();                                  //回滚事务
                        }
                    }
                    else if (tDatatemp.Data["InfoType"].ToString() == "unauthorized")
                    {
                        Utils.WriteLog($"取消授权", false);
                        //取消授权业务逻辑
                        List<APPMainEntity> listAPPMainEntity = this.BaseRepository("WSDBRead").FindList<APPMainEntity>("select * from WX_APPMain where AppId=@AppId", new { AppId = tDatatemp.Data["verifyTicket"].ToString() }).ToList();
                        if (listAPPMainEntity.Count() > 0)
                        {
                            string appinfoid = listAPPMainEntity[0].APPMainId;
                            string modifyUserId = "System";
                            string modifyUserName = "微信回调";
                            // Updates through raw SQL instead of loading and saving the entity.
                            // EnabledMark and AuthStatus become 0, and AuthDate and ModifyDate
                            // take the database server's getdate() instead of the application's
                            // DateTime.Now.
                            this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set EnabledMark=0,AuthStatus=0,AuthDate=getdate(),ModifyDate=getdate(),ModifyUserId=@ModifyUserId,ModifyUserName=@ModifyUserName where APPMainId=@APPMainId", new { ModifyUserId = modifyUserId, ModifyUserName = modifyUserName, APPMainId = appinfoid });
                        }

                        // Like the authorized branch, this uses listAPPMainEntity[0] when a
                        // matching app row exists, and otherwise the raw AppId.
                        CallBackBizEntity entity = new CallBackBizEntity()
                        {
                            CallBackBizId = Guid.NewGuid().ToString(),
                            Receivetime = DateTime.Now,
                            Tousername = (listAPPMainEntity.Count() > 0) ? listAPPMainEntity[0].APPMainId : tDatatemp.Data["verifyTicket"].ToString(),
                            AppId = (listAPPMainEntity.Count() > 0) ? listAPPMainEntity[0].APPMainId : tDatatemp.Data["verifyTicket"].ToString(),
                            Msgtype = "取消授权回调",
                            Event = "取消授权回调",
                            PostBody = tDatatemp.ToJson(),
                            CreateDate = DateTime.Now
                        };
                        this.BaseRepository("WSDataLink").Insert(entity);

                        //批次
                        string batchmainid = Guid.NewGuid().ToString();
                        BatchMainEntity batchMainEntity = new BatchMainEntity()
                        {
                            EnableMark = 1,
                            CreateDate = DateTime.Now,
                            CreateUserId = "System",
                            CreateUserName = "微信回调",
                            BatchMainId = batchmainid,
                            BatchNo = Str.GetNew15(),
                            BatchTitle = "取消授权",
                            CategoryId = 1,
                            BusinessCategoryId = "取消授权回调",
                            OperationCategoryId = "回调"
                        };
                        listBatchMainEntity.Add(batchMainEntity);
                        // These numbered log markers trace how far the unauthorized branch got
                        // before and into the transaction.
                        Utils.WriteLog($"取消授权(1)", false);
                        BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity()
                        {
                            BatchSingleDetailId = Guid.NewGuid().ToString(),
                            BatchMainId = batchmainid,
                            ParameterModel = 1,
                            ParameterKeyId = (listAPPMainEntity.Count() > 0) ? listAPPMainEntity[0].APPMainId : tDatatemp.Data["verifyTicket"].ToString(),
                            ParameterNo = batchmainid,
                            Note = "取消授权回调成功。"
                        };
                        listBatchSingleDetailEntity.Add(batchSingleDetailEntity);
                        Utils.WriteLog($"取消授权(2)", false);

                        var repository = this.BaseRepository("WSDataLink");   //打开数据库链接
                        try
                        {
                            Utils.WriteLog($"取消授权(3)", false);
                            repository.BeginTrans();                                //开启事务
                            repository.Insert(listBatchMainEntity);                 //批次表
                            repository.SaveChanges();
                            repository.Insert(listBatchSingleDetailEntity);   //批次明细表
                            repository.Commit();                                    //提交事务
                        }
                        catch (Exception exp)
                        {
                            // As in the authorized branch, the rollback is not rethrown, so the
                            // result below still reports Tag 1.
                            repository.Rollback();                                  //回滚事务
                        }
                    }


                    // Reached for every InfoType once the parse returned Tag 1, including InfoType
                    // values no branch handles. The message reads Data["Result"]; if that key is
                    // absent, ToString on the null value throws and the outer catch replaces this
                    // result with Tag 0.
                    tData.Tag = 1;
                    tData.Message = "存储成功。InfoType：" + tDatatemp.Data["InfoType"].ToString() + "，PostBody：" + tDatatemp.Data["Result"].ToString();
                }
                else if (tDatatemp.Tag == 1)
                {
                    tData.Tag = 0;
                    tData.Message = "存储到其他。InfoType：" + tDatatemp.Data["InfoType"].ToString() + "，PostBody：" + tDatatemp.Data["Result"].ToString();
                }
                else
                {
                    // Any Tag other than 1 from the parse ends here, with nothing written.
                    tData.Tag = 0;
                    tData.Message = "存储失败。";
                }
            }
            catch (Exception ex)
            {
                // Catches any exception from the parse, the lookups or the inserts before the
                // batch. Rows already written by earlier steps are not undone by this catch; it
                // only fills Tag and Message.
                tData.Tag = 0;
                tData.Message = "存储失败，" + ex.Message.ToString();
            }
            return tData;
        }

        /// <summary>
        /// 自定义业务处理
        /// </summary>
        /// <param name="inputStream">字符流</param>
        /// <returns></returns>
        public TData CustomMessageHandlerExecute(Stream inputStream, WXPostModel wXPostModel)
        {
            // Created outside the try so that the early return and the catch can both fill it.
            // Every path sets its Tag and Message.
            TData tData = new TData();
            try
            {
                List<BatchMainEntity> listBatchMainEntity = new List<BatchMainEntity>();
                List<BatchSingleDetailEntity> listBatchSingleDetailEntity = new List<BatchSingleDetailEntity>();
                List<BatchMultiDetailEntity> listBatchMultiDetailEntity = new List<BatchMultiDetailEntity>();
                // MessageEventHandling parses the push into a typed IRequestMessageBase in Data
                // and sets InfoType, which the switch below uses to pick a case.
                TData<Custom.Weixin.Open.IRequestMessageBase> tDatatemp = new Custom.Weixin.Open.WXMessageService().MessageEventHandling(inputStream, wXPostModel);
                if (tDatatemp.Tag == 1)
                {
                    // Tag 1 without Data returns early with Tag 0 and the parser's own Message,
                    // before any row is written.
                    if (tDatatemp.Data == null)
                    {
                        tData.Tag = 0;
                        tData.Message = $"处理失败；" + tDatatemp.Message; ;
                        return tData;
                    }
                    // bValue decides whether a batch is written after the switch. It starts true
                    // and only the ComponentVerifyTicket case clears it. callBackBizEntity is
                    // replaced by each event case and later supplies the batch title, categories,
                    // detail note and ParameterKeyId.
                    var bValue = true;
                    CallBackBizEntity callBackBizEntity = new CallBackBizEntity();
                    switch (tDatatemp.InfoType)
                    {
                        case RequestInfoType.ComponentVerifyTicket:
                            // A ticket push is stored in WX_CallBackComponent with the ticket text
                            // in PostBody. No CallBackBizEntity is created, and bValue set to
                            // false skips the batch.
                            RequestMessageComponentVerifyTicket requestMessageComponentVerifyTicket = tDatatemp.Data as RequestMessageComponentVerifyTicket;
                            CallBackComponentEntity entity = new CallBackComponentEntity()
                            {
                                CallBackComponentId = Guid.NewGuid().ToString(),
                                Receivetime = DateTime.Now,
                                Infotype = requestMessageComponentVerifyTicket.InfoType.ToString(),
                                PostBody = requestMessageComponentVerifyTicket.ComponentVerifyTicket,
                                CreateDate = DateTime.Now
                            };
                            this.BaseRepository("WSDataLink").Insert(entity);
                            bValue = false;
                            break;
                        case RequestInfoType.Authorized:
                        // Updateauthorized pushes fall through to the same handling as Authorized.
                        case RequestInfoType.Updateauthorized:
                            #region Authorized
                            {
                                #region 变量
                                var requestMessage = tDatatemp.Data as RequestMessageAuthorized;
                                #endregion

                                #region 授权通知
                                // Looks up the app through APPMainBLL by AppId, whereas
                                // InsertEntity queries WX_APPMain directly with SQL for the same
                                // lookup.
                                APPMainEntity appentity = new APPMainBLL().GetEntityByField(t => t.AppId == requestMessage.AuthorizerAppid);
                                // A found app gets EnabledMark 1 and AuthStatus 2 and is saved
                                // with Update. If no app matches, only the callback log is
                                // written.
                                if (appentity.IsNotEmpty())
                                {
                                    appentity.EnabledMark = 1;
                                    appentity.AuthStatus = 2;
                                    appentity.AuthDate = DateTime.Now;
                                    appentity.ModifyDate = DateTime.Now;
                                    appentity.ModifyUserId = "System";
                                    appentity.ModifyUserName = "微信回调";
                                    this.BaseRepository("WSDataLink").Update(appentity);
                                }
                                #endregion

                                #region 回调记录
                                // Here Tousername and AppId are always the authorizer AppId and
                                // never APPMainId. As a result, the batch detail's ParameterKeyId
                                // carries the AppId for this case but usually the APPMainId for
                                // Unauthorized.
                                callBackBizEntity = new CallBackBizEntity()
                                {
                                    CallBackBizId = Guid.NewGuid().ToString(),
                                    Receivetime = DateTime.Now,
                                    Tousername = requestMessage.AuthorizerAppid,
                                    AppId = requestMessage.AuthorizerAppid,
                                    Msgtype = "授权成功回调",
                                    Event = "授权成功回调",
                                    PostBody = tDatatemp.ToJson(),
                                    CreateDate = DateTime.Now
                                };
                                this.BaseRepository("WSDataLink").Insert(callBackBizEntity);
                                #endregion

                                bValue = true;
                                break;
                            }
                        #endregion
                        case RequestInfoType.Unauthorized:
                            #region Unauthorized
                            {
                                #region 变量
                                var requestMessage = tDatatemp.Data as RequestMessageUnauthorized;
                                #endregion

                                #region 取消授权通知
                                APPMainEntity appentity = new APPMainBLL().GetEntityByField(t => t.AppId == requestMessage.AuthorizerAppid);
                                if (appentity.IsNotEmpty())
                                {
                                    string appinfoid = appentity.APPMainId;
                                    string modifyUserId = "System";
                                    string modifyUserName = "微信回调";
                                    // Performs the same raw-SQL revoke as InsertEntity:
                                    // EnabledMark and AuthStatus are set to 0, and the dates come
                                    // from the server's getdate().
                                    this.BaseRepository("WSDataLink").ExecuteBySql("update WX_APPMain set EnabledMark=0,AuthStatus=0,AuthDate=getdate(),ModifyDate=getdate(),ModifyUserId=@ModifyUserId,ModifyUserName=@ModifyUserName where APPMainId=@APPMainId", new { ModifyUserId = modifyUserId, ModifyUserName = modifyUserName, APPMainId = appinfoid });
                                }
                                #endregion

                                #region 回调记录
                                // Uses appentity.APPMainId when the lookup above found a row, and
                                // otherwise the authorizer AppId.
                                callBackBizEntity = new CallBackBizEntity()
                                {
                                    CallBackBizId = Guid.NewGuid().ToString(),
                                    Receivetime = DateTime.Now,
                                    Tousername = appentity.IsNotEmpty() ? appentity.APPMainId : requestMessage.AuthorizerAppid,
                                    AppId = appentity.IsNotEmpty() ? appentity.APPMainId : requestMessage.AuthorizerAppid,
                                    Msgtype = "取消授权回调",
                                    Event = "取消授权回调",
                                    PostBody = tDatatemp.ToJson(),
                                    CreateDate = DateTime.Now
                                };
                                this.BaseRepository("WSDataLink").Insert(callBackBizEntity);
                                #endregion



                                bValue = true;
                                break;
                            }
                        #endregion
                        case RequestInfoType.IcpVerifyTask:
                            #region IcpVerifyTask
                            {
                                #region 变量
                                var requestMessage = tDatatemp.Data as RequestMessageIcpVerifyTask;
                                #endregion

                                #region 保存
                                // Finds the verify task by the pushed task_id, stores the push's
                                // result as FaceStatus and clears errmsg. A push for an unknown
                                // task_id gets only the callback log.
                                IcpVerifyTaskEntity icpVerifyTaskEntity = new WXIcpVerifyTaskBLL().GetEntityByField(t => t.TaskId == requestMessage.task_id);
                                if (icpVerifyTaskEntity.IsNotEmpty())
                                {
                                    this.BaseRepository("WSDataLink").ExecuteBySql(" UPDATE [dbo].[WX_IcpVerifyTask] SET FaceStatus=@FaceStatus,ModifyDate=GETDATE(),errmsg='' WHERE 1=1 AND VerifyTaskId=@VerifyTaskId", new { FaceStatus = requestMessage.result, VerifyTaskId = icpVerifyTaskEntity.VerifyTaskId });
                                }
                                #endregion

                                #region 回调记录
                                // Keyed by verify_appid, so the batch detail created after the
                                // switch points at that AppId.
                                callBackBizEntity = new CallBackBizEntity()
                                {
                                    CallBackBizId = Guid.NewGuid().ToString(),
                                    Receivetime = DateTime.Now,
                                    Tousername = requestMessage.verify_appid,
                                    AppId = requestMessage.verify_appid,
                                    Msgtype = "发起小程序管理员人脸核身成功回调",
                                    Event = "发起小程序管理员人脸核身成功回调",
                                    PostBody = tDatatemp.ToJson(),
                                    CreateDate = DateTime.Now
                                };
                                this.BaseRepository("WSDataLink").Insert(callBackBizEntity);
                                #endregion

                                bValue = true;
                                break;
                            }
                        #endregion
                        case RequestInfoType.ApplyIcpFiling:
                            #region ApplyIcpFiling
                            {
                                #region 变量
                                var requestMessage = tDatatemp.Data as RequestMessageApplyIcpFiling;
                                #endregion

                                #region 备案状态
                                // Runs two lookups in sequence: the app by authorizer_appid, then
                                // its filing record by that app's APPMainId. Each query is passed
                                // as a JSON string built from an anonymous object. The filing
                                // update runs only when the app exists with a non-empty key and
                                // the filing record exists.
                                APPMainEntity appentity = new APPMainService().GetEntityByQuery(new { AppId = requestMessage.authorizer_appid }.ToJson());
                                if (appentity.IsNotEmpty() && appentity.APPMainId.IsNotEmpty())
                                {
                                    ApplyIcpFilingEntity applyIcpFilingEntity = new WXApplyIcpFilingService().GetEntityByQuery(new { APPMainId = appentity.APPMainId }.ToJson());
                                    if (applyIcpFilingEntity.IsNotEmpty())
                                    {
                                        // Writes the pushed beian_status to the matching filing
                                        // row and clears its ErrMsg.
                                        this.BaseRepository("WSDataLink").ExecuteBySql(" UPDATE [dbo].[WX_ApplyIcpFiling] SET BeianStatus=@BeianStatus,ErrMsg='' WHERE 1=1 AND IcpFilingId=@IcpFilingId ", new { BeianStatus = requestMessage.beian_status, IcpFilingId = applyIcpFilingEntity.IcpFilingId });
                                    }
                                }
                                #endregion

                                #region 回调记录
                                callBackBizEntity = new CallBackBizEntity()
                                {
                                    CallBackBizId = Guid.NewGuid().ToString(),
                                    Receivetime = DateTime.Now,
                                    Tousername = requestMessage.authorizer_appid,
                                    AppId = requestMessage.authorizer_appid,
                                    Msgtype = "小程序备案事件推送成功",
                                    Event = "小程序备案事件推送成功",
                                    PostBody = tDatatemp.ToJson(),
                                    CreateDate = DateTime.Now
                                };
                                this.BaseRepository("WSDataLink").Insert(callBackBizEntity);
                                #endregion
                                bValue = true;
                                break;
                            }
                            #endregion
                    }
                    // Success is set before the batch so that a batch failure below can replace it
                    // with Tag 0 and the error text. An InfoType with no case also arrives here
                    // with Tag 1.
                    tData.Tag = 1;
                    tData.Message = "存储成功。InfoType：" + tDatatemp.InfoType;
                    //批次
                    if (bValue && callBackBizEntity.IsNotEmpty() && callBackBizEntity.CallBackBizId.IsNotEmpty())
                    {
                        // Runs only when bValue is still true and callBackBizEntity has a
                        // non-empty CallBackBizId. For example, an IcpVerifyTask push yields a
                        // header titled with that case's Msgtype and a detail whose ParameterKeyId
                        // is verify_appid.
                        string batchmainid = Guid.NewGuid().ToString();
                        BatchMainEntity batchMainEntity = new BatchMainEntity()
                        {
                            EnableMark = 1,
                            CreateDate = DateTime.Now,
                            CreateUserId = "System",
                            CreateUserName = "微信回调",
                            BatchMainId = batchmainid,
                            BatchNo = Str.GetNew15(),
                            BatchTitle = callBackBizEntity.Msgtype,
                            CategoryId = 1,
                            BusinessCategoryId = callBackBizEntity.Msgtype,
                            OperationCategoryId = "回调"
                        };
                        listBatchMainEntity.Add(batchMainEntity);
                        BatchSingleDetailEntity batchSingleDetailEntity = new BatchSingleDetailEntity()
                        {
                            BatchSingleDetailId = Guid.NewGuid().ToString(),
                            BatchMainId = batchmainid,
                            ParameterModel = 1,
                            ParameterKeyId = (callBackBizEntity.AppId),
                            ParameterNo = batchmainid,
                            Note = callBackBizEntity.Msgtype
                        };
                        listBatchSingleDetailEntity.Add(batchSingleDetailEntity);

                        var repository = this.BaseRepository("WSDataLink");   //打开数据库链接
                        try
                        {
                            repository.BeginTrans();                                //开启事务
                            // The emptiness checks guard each insert; on this path each list holds
                            // exactly the one row added above.
                            if (listBatchMainEntity.IsNotEmptyList<BatchMainEntity>())
                                repository.Insert(listBatchMainEntity);             //批次表
                            repository.SaveChanges();
                            if (listBatchSingleDetailEntity.IsNotEmptyList<BatchSingleDetailEntity>())
                                repository.Insert(listBatchSingleDetailEntity);   //批次明细表
                            repository.Commit();                                    //提交事务
                        }
                        catch (Exception exp)
                        {
                            // Unlike InsertEntity, a failed batch write is reported to the caller:
                            // Tag drops to 0 and the message carries the InfoType and the
                            // exception text.
                            repository.Rollback();
                            tData.Tag = 0;
                            tData.Message = "存储失败。InfoType：" + tDatatemp.InfoType + "ErrMsg:=" + exp.Message; ;
                        }
                    }
                }
                else if (tDatatemp.Tag == 1)
                {
                    tData.Tag = 0;
                    tData.Message = "存储到其他。InfoType：" + tDatatemp.InfoType + "，PostBody：" + tDatatemp.Data.ToString();
                }
                else
                {
                    // Any Tag other than 1 from MessageEventHandling ends here, with nothing
                    // written.
                    tData.Tag = 0;
                    tData.Message = "存储失败。";
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the switch cases, such as a failed lookup, update or insert, end
                // here as Tag 0 with the exception message. Writes that finished before the
                // failure stay as they are.
                tData.Tag = 0;
                tData.Message = "存储失败，" + ex.Message.ToString();
            }
            return tData;
        }
        #endregion
    }
}
