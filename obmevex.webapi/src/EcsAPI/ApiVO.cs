using obmevex.iapplication;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace obmevex.webapi.Controllers.EcsAPI
{
    #region 获取所有物料信息的类
    /// <summary>
    /// 获取所有物料信息的类
    /// </summary>
    public class GetAllCurrentAllMaterialInput
    {
        public string DeviceName { get; set; }

        public string ProductCode { get; set; }
    }
    #endregion

    public  class GetSortDatasListInputDto
    {
        public string productCode { get; set; }
        public string stationName { get; set; }

        /// <summary>
        /// A single-precision value; fractional inputs are rounded to float precision when bound.
        /// </summary>
        public float value { get; set; }
    }
    /// <summary>
    /// The payload travels as a string in data, so structured results must be serialized before
    /// they are assigned.
    /// </summary>
    public class Response
    {
        public int code { get; set; }
        public string message { get; set; }
        public string data { get; set; }
    }


    /// <summary>
    /// Sent when a part leaves a station. IsBeginOrEnd defaults to 2, so a caller that omits it is
    /// treated as a middle step rather than a begin or end step.
    /// </summary>
    public class ExitStepInputDto
    {
        [Required]
        public string ProductCode { get; set; }

        /// <summary>
        /// Both this and ProductCode are validated as required; a request missing either fails
        /// model validation before the action runs.
        /// </summary>
        [Required]
        public string DeviceName { get; set; }

        /// <summary>
        /// 开始生产时间
        /// </summary>
        public string BeginDate { get; set; }
        /// <summary>
        /// 结束生产时间
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// 0 开始生产时间， 1结束生产时间，2 中间生产
        /// </summary>
        public int IsBeginOrEnd { get; set; } = 2;

        /// <summary>
        /// Starts as an empty list, so a request that omits Data reaches the handler with zero
        /// items rather than null.
        /// </summary>
        public List<CheckDataInfo> Data { get; set; } = new List<CheckDataInfo> ();
    }

    public class CheckDataInfo
    {

        /// <summary>
        /// 检查项目
        /// </summary>
        public string CheckName { get; set; }

        /// <summary>
        /// 检查项目编码
        /// </summary>
        public string CheckCode { get; set; } = "";

        /// <summary>
        /// 检查值
        /// </summary>
        public string CheckInput { get; set; }

        /// <summary>
        /// 检查结果
        /// </summary>
        public string CheckResult { get; set; }

        /// <summary>
        /// 检查项目单位
        /// </summary>
        public string CheckUnit { get; set; }
    }

    public class MesApiUtil
    {
     

    }

    /// <summary>
    /// Every measured value and limit travels as a string; only isNormal is numeric, and it is 0
    /// unless set.
    /// </summary>
    public class UpLoadDataToMesVO
    {
        /// <summary>
        ///当前主键
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 夹具编码
        /// </summary>
        public string lineId { get; set; }
        /// <summary>
        /// 工序编码
        /// </summary>
        public string operationCode { get; set; }
        /// <summary>
        /// 工序值
        /// </summary>
        public string characterName { get; set; }
        /// <summary>
        /// 产品编码
        /// </summary>
        public string itemCode { get; set; }
        /// <summary>
        /// 产品条码
        /// </summary>
        public string productCode { get; set; }
        /// <summary>
        /// 工序值
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 工序码
        /// </summary>
        public string cNumber { get; set; } 
        /// <summary>
        /// 位置编码
        /// </summary>
        public string positionNumber { get; set; }
        /// <summary>
        /// 特性类别
        /// </summary>
        public string specialCategory { get; set; }
        /// <summary>
        /// 工序重要性
        /// </summary>
        public string cImportance { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 标准上限值
        /// </summary>
        public string normalMax { get; set; }
        /// <summary>
        /// 标准下限值
        /// </summary>
        public string normalMin { get; set; }
        /// <summary>
        /// 是否正常
        /// </summary>
        public int isNormal { get; set; }
        /// <summary>
        /// 检具编码
        /// </summary>
        public string checkToolNumber { get; set; }
        /// <summary>
        /// 加工设备
        /// </summary>
        public string machineNumber { get; set; }
        /// <summary>
        /// 设备主轴
        /// </summary>
        public string machineSpinderNumber { get; set; }
        /// <summary>
        /// 设备夹具
        /// </summary>
        public string machineClampingNumber { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public string inputDate { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string reMarks { get; set; }
        /// <summary>
        /// 检查值
        /// </summary>
        public string checkInput { get; set; } = "";
    }
}
