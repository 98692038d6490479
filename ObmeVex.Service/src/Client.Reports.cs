/*
 * Serves the report and activity-entry operations of the WCF Client service, and supplies an error
 * handler plus a service-behavior attribute that installs it. Every public operation follows the
 * same path: log the request if the "IsLog" setting is "true", check the request key, and return
 * at once on a nonzero code. Otherwise it runs the query inside a try/catch that turns any
 * exception into Code.Exception with a logged message. Report operations call GetStartDate first,
 * because it writes DateEnd and, for most date types, DateStart back into the request that
 * ReportCache then reads. WcfExceptionBehaviourAttribute creates one handler from a given type and
 * attaches it to the service's channel dispatchers.
 */
using ObmeVex.Application.Busines.ActivityManage;
using ObmeVex.Application.Busines.ProductManage;
using ObmeVex.Application.Cache;
using ObmeVex.Application.Entity.ActivityManage;
using ObmeVex.Application.Entity.CustomerManage;
using ObmeVex.Application.Entity.ProductManage;
using ObmeVex.Application.Entity.SystemManage;
using ObmeVex.Application.Entity.TraceabilityRule;
using ObmeVex.Application.Entity.WorkAssignManage;
using ObmeVex.Application.WCF.Entity;
using ObmeVex.Application.WCF.Entity.Client;
using ObmeVex.Util;
using ObmeVex.Util.Encrypt;
using ObmeVex.Util.Log;
using ObmeVex.Util.Operat;
using System;
using System.Collections.Generic;
using System.Net;
using EVRADOR.Aliyun;
using EVRADOR.Aliyun.OSS;
using EVRADOR.ConvertObject;
using EVRADOR.Key;
using ObmeVex.Util.WebControl;
using ObmeVex.Application.WCF.Entity.ClientUser;
using ObmeVex.Application.WCF.Entity.Finance;

namespace ObmeVex.Service
{
    public partial class Client : IClient
    {
        /// <summary>
        /// Read from configuration once per Client instance and compared by exact string match, so
        /// only the lowercase value "true" turns on request logging; "True" or "1" leave it off.
        /// </summary>
        private string IsLog = Config.GetValue("IsLog");

        public WcfResultEntity<ResClientGetListActivityNewProductEntryEntity> GetActivityNewProductEntry(ReqClientGetListActivityNewProductEntryEntity data)
        {
            if (IsLog == "true")
            {
                // The operation name comes from the current stack frame, so the log entry names
                // whichever operation is running without a hard-coded string.
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<ResClientGetListActivityNewProductEntryEntity> wcfResultEntity = WcfResultEntity<ResClientGetListActivityNewProductEntryEntity>.GetEntity();
            // The key check's outcome is copied into the result, so a failed check already carries
            // its code and message when returned on the next line.
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            // When CommonValid reports true for the id, the request is refused with
            // Code.WrongFormat before any BLL object is created; the message says
            // NewProductEntryId is not a valid value.
            if (data.NewProductEntryId.CommonValid()) { wcfResultEntity.code = Code.WrongFormat; wcfResultEntity.msg = "NewProductEntryId不是有效值"; return wcfResultEntity; }

            ActivityNewProductEntryBLL activityNewProductEntryBLL = new ActivityNewProductEntryBLL();
            try
            {
                ActivityNewProductEntryEntity activityNewProductEntryEntity = activityNewProductEntryBLL.GetEntity(data.NewProductEntryId);
                // The converted entity becomes the payload; the code stays at the value Create set
                // after the key check passed.
                wcfResultEntity.data = ClientConvert.ResToGetActivityNewProductEntry(activityNewProductEntryEntity);
            }
            catch (Exception ex3)
            {
                // Failures in lookup or conversion are reported in the result body instead of
                // being rethrown, so WCF's error handler does not see them.
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                // Error logging happens whether or not IsLog is "true", and it includes the
                // exception message as an extra argument.
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// 获取开始时间，顺便把截至时间配置上
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private DateTime GetStartDate(ReqClientReportEntity data)
        {
            // A blank end date becomes the current time, formatted with the server culture's
            // default DateTime.ToString pattern.
            if (string.IsNullOrWhiteSpace(data.DateEnd))
            {
                data.DateEnd = DateTime.Now.ToString();
            }

            // Type 0 returns the current moment and leaves DateStart exactly as the caller sent
            // it.
            if (data.DateType == 0) { return DateTime.Now; }
            // Fallback for any DateType outside 0 to 5: ten years before now, keeping the current
            // time of day.
            var result = DateTime.Now.AddYears(-10);

            // Formatting to a short date and parsing back drops the time, giving midnight today;
            // types 2 to 5 step back from that midnight, e.g. type 2 at 15:30 gives midnight seven
            // days earlier, and AddMonths clamps the day, so a one-month step back from the 31st
            // can land on the 30th.
            if (data.DateType == 1) { result = Convert.ToDateTime(DateTime.Now.ToShortDateString()); }
            else if (data.DateType == 2) { result = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddDays(-7); }
            else if (data.DateType == 3) { result = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddMonths(-1); }
            else if (data.DateType == 4) { result = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddMonths(-3); }
            else if (data.DateType == 5) { result = Convert.ToDateTime(DateTime.Now.ToShortDateString()).AddYears(-1); }

            // Only the date part is stored, so in the fallback case the string loses the time of
            // day that the returned value keeps.
            data.DateStart = result.ToShortDateString();

            return result;
        }

        /// <summary>
        /// Returns a list of registration counts for the period described by the request's date
        /// fields.
        /// </summary>
        public WcfResultEntity<List<ResRpRegisterCountEntity>> RpRegisterCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpRegisterCountEntity>> wcfResultEntity = WcfResultEntity<List<ResRpRegisterCountEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                // This must run before the cache query because it fills data.DateEnd and
                // DateStart, which ReportCache receives through the same request object.
                var startDate = GetStartDate(data);

                // A new ReportCache is created for each call; nothing is shared between requests
                // through this object.
                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpRegisterCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Unlike its neighbours, this operation returns a single active-count entity rather than a
        /// list.
        /// </summary>
        public WcfResultEntity<ResRpActiveCountEntity> RpActiveCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<ResRpActiveCountEntity> wcfResultEntity = WcfResultEntity<ResRpActiveCountEntity>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                // Needed for its changes to the request's date fields, which GetRpActiveCount
                // reads.
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpActiveCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Returns activation counts as a list, with the same key check, date preparation and error
        /// handling as the other report operations.
        /// </summary>
        public WcfResultEntity<List<ResRpActivateCountEntity>> RpActivateCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpActivateCountEntity>> wcfResultEntity = WcfResultEntity<List<ResRpActivateCountEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                // Fills the date range in the request before the cache call reads it.
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpActivateCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Order counts grouped by date, for the range GetStartDate writes into the request.
        /// </summary>
        public WcfResultEntity<List<ResRpOrderCountByDateEntity>> RpOrderCountByDate(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpOrderCountByDateEntity>> wcfResultEntity = WcfResultEntity<List<ResRpOrderCountByDateEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                // The request goes to the cache with its date fields already set by GetStartDate.
                wcfResultEntity.data = reportCache.GetRpOrderCountByDate(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Order counts grouped by channel; its flow matches RpOrderCountByDate apart from the
        /// cache method called.
        /// </summary>
        public WcfResultEntity<List<ResRpOrderCountByChannelEntity>> RpOrderCountByChannel(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpOrderCountByChannelEntity>> wcfResultEntity = WcfResultEntity<List<ResRpOrderCountByChannelEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpOrderCountByChannel(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Order counts per gold type item, using the shared date-range preparation.
        /// </summary>
        public WcfResultEntity<List<ResRpOrderCountByGoldTypeItemEntity>> RpOrderCountByGoldTypeItem(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpOrderCountByGoldTypeItemEntity>> wcfResultEntity = WcfResultEntity<List<ResRpOrderCountByGoldTypeItemEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpOrderCountByGoldTypeItem(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Returns the InterTotal count list; apart from the result type and cache method, it
        /// follows the same steps as the other reports.
        /// </summary>
        public WcfResultEntity<List<ResRpInterTotalCountEntity>> RpInterTotalCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpInterTotalCountEntity>> wcfResultEntity = WcfResultEntity<List<ResRpInterTotalCountEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpInterTotalCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Returns the InterDay count list for the prepared date range.
        /// </summary>
        public WcfResultEntity<List<ResRpInterDayCountEntity>> RpInterDayCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpInterDayCountEntity>> wcfResultEntity = WcfResultEntity<List<ResRpInterDayCountEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpInterDayCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        /// <summary>
        /// Product access counts; no Top limit is applied here, so the request's Top value, if the
        /// cache uses it, passes through unchanged.
        /// </summary>
        public WcfResultEntity<List<ResRpProductCountEntity>> RpAccessProductCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpProductCountEntity>> wcfResultEntity = WcfResultEntity<List<ResRpProductCountEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpAccessProductCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }

        public WcfResultEntity<List<ResRpProductCountEntity>> RpCartProductCount(ReqClientReportEntity data)
        {
            if (IsLog == "true")
            {
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data));
            }

            WcfResultEntity<List<ResRpProductCountEntity>> wcfResultEntity = WcfResultEntity<List<ResRpProductCountEntity>>.GetEntity();
            wcfResultEntity.Create(WcfValidate.ValidateKey(data));
            if (wcfResultEntity.code != 0) { return wcfResultEntity; }

            try
            {
                var startDate = GetStartDate(data);
                // Only this operation clamps Top, to the range 10 to 100: 0 becomes 10, 250
                // becomes 100, 50 is kept. This happens after the date preparation and before the
                // cache query.
                if (data.Top < 10) { data.Top = 10; }
                else if (data.Top > 100) { data.Top = 100; }

                ReportCache reportCache = new ReportCache();
                wcfResultEntity.data = reportCache.GetRpCartProductCount(data);
            }
            catch (Exception ex3)
            {
                wcfResultEntity.code = Code.Exception;
                wcfResultEntity.msg = CommonMethod.GetException(ex3);
                WcfValidate.GetRequestJson(3, data, new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name, Json.ToJson(data), wcfResultEntity.msg);
            }

            return wcfResultEntity;
        }
    }

    /// <summary>
    /// WCF error handler that writes uncaught exceptions to the "WcfInterface" log and replaces the
    /// reply with a fault that carries a readable message.
    /// </summary>
    public class WcfExceptionHandler : System.ServiceModel.Dispatcher.IErrorHandler
    {
        public bool HandleError(Exception ex)
        {
            Log logger = LogFactory.GetLogger("WcfInterface");

            LogMessage logMessage = new LogMessage();
            logMessage.OperationTime = DateTime.Now;
            // The UserName field of the log entry holds the name of the method that threw, taken
            // from the exception's TargetSite.
            logMessage.UserName = ex.TargetSite.Name;
            // Message and stack trace are joined with CRLF, so the log entry holds both parts.
            logMessage.ExceptionInfo = ex.Message + "\r\n" + ex.StackTrace;
            string exceptionInfo = new LogFormat().InterfaceFormat(logMessage);
            logger.Error(exceptionInfo);

            // Returning true tells WCF the error has been handled, so it does not abort the
            // session or instance context because of it.
            return true;
        }

        public void ProvideFault(Exception ex, System.ServiceModel.Channels.MessageVersion version, ref System.ServiceModel.Channels.Message msg)
        {
            // The fault text names the failing method and the exception message so the caller can
            // see both.
            var message = string.Format("调用WCF接口 '{0}' 出错，详情：{1}\r\n", ex.TargetSite.Name, ex.Message);
            var faultEx = new System.ServiceModel.FaultException(message);//FaultException;只有这个返回描述信息，其他的只能返回500错误
            var faultMessage = faultEx.CreateMessageFault();
            // The outgoing message is replaced with a SOAP fault built for the request's message
            // version, using the fault exception's Action.
            msg = System.ServiceModel.Channels.Message.CreateMessage(version, faultMessage, faultEx.Action);
        }

        /// <summary>
        /// 2.我最开始的方法,尽量改为第一种方式，有些方式不兼容.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="version"></param>
        /// <param name="msg"></param>
        public void ProvideFault2(Exception ex, System.ServiceModel.Channels.MessageVersion version, ref System.ServiceModel.Channels.Message msg)
        {
            // Builds a plain result object with Code.Exception and the raw exception message
            // instead of a SOAP fault. This method is not part of IErrorHandler, so WCF does not
            // call it by itself.
            var result = new WcfResultEntity();
            result.code = Code.Exception;
            result.msg = ex.Message;

            // The result is serialized as the body with DataContractJsonSerializer, with an empty
            // action.
            msg = System.ServiceModel.Channels.Message.CreateMessage(version, string.Empty, result, new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(WcfResultEntity)));

            // Marks the body as JSON so the web message encoder writes it as JSON instead of XML.
            var wbmfp = new System.ServiceModel.Channels.WebBodyFormatMessageProperty(System.ServiceModel.Channels.WebContentFormat.Json);
            msg.Properties.Add(System.ServiceModel.Channels.WebBodyFormatMessageProperty.Name, wbmfp);

            var rmp = new System.ServiceModel.Channels.HttpResponseMessageProperty();
            // Status 200 makes the client read the error as a normal result body rather than as an
            // HTTP failure.
            rmp.StatusCode = System.Net.HttpStatusCode.OK;//可以指定其他状态
            rmp.Headers[System.Net.HttpResponseHeader.ContentType] = "application/json";
            rmp.Headers[System.Net.HttpResponseHeader.ContentEncoding] = "utf-8";
            msg.Properties.Add(System.ServiceModel.Channels.HttpResponseMessageProperty.Name, rmp);
        }
    }

    /// <summary>
    /// Service behavior applied as an attribute on the service class; it takes the error-handler
    /// type to install.
    /// </summary>
    public class WcfExceptionBehaviourAttribute : Attribute, System.ServiceModel.Description.IServiceBehavior
    {
        /// <summary>
        /// Must name a type that implements IErrorHandler and has a public parameterless
        /// constructor, because ApplyDispatchBehavior creates it through Activator and casts it.
        /// </summary>
        readonly Type _errorHandlerType;

        public WcfExceptionBehaviourAttribute(System.Type errorHandlerType)
        {
            _errorHandlerType = errorHandlerType;
        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceDescription description, System.ServiceModel.ServiceHostBase serviceHostBase)
        {
            System.ServiceModel.Dispatcher.IErrorHandler errorHandler;

            // One handler instance is created and shared by every dispatcher it is added to, so it
            // must tolerate concurrent calls. A type that cannot be created or cast makes this
            // throw while the host opens.
            errorHandler = (System.ServiceModel.Dispatcher.IErrorHandler)Activator.CreateInstance(_errorHandlerType);
            foreach (System.ServiceModel.Dispatcher.ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                // Dispatchers that are not ChannelDispatcher instances have no ErrorHandlers
                // collection and are skipped.
                System.ServiceModel.Dispatcher.ChannelDispatcher channelDispatcher = channelDispatcherBase as System.ServiceModel.Dispatcher.ChannelDispatcher;
                if (channelDispatcher != null)
                {
                    channelDispatcher.ErrorHandlers.Add(errorHandler);
                }
            }
        }

        /// <summary>
        /// No validation is done; any service description is accepted.
        /// </summary>
        public void Validate(System.ServiceModel.Description.ServiceDescription description, System.ServiceModel.ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// This behavior adds no binding parameters.
        /// </summary>
        public void AddBindingParameters(System.ServiceModel.Description.ServiceDescription description, System.ServiceModel.ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<System.ServiceModel.Description.ServiceEndpoint> endpoints, System.ServiceModel.Channels.BindingParameterCollection parameters)
        {
        }
    }
}
