namespace ObmeVex.Service.CyteVexDataServiceReference {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Code", Namespace="http://schemas.datacontract.org/2004/07/ObmeVex.Application.TJ.WCF.Entity")]
    public enum Code : int {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c0 = 0,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1 = 1,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1001 = 1001,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1002 = 1002,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1003 = 1003,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1004 = 1004,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1005 = 1005,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1006 = 1006,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1101 = 1101,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1102 = 1102,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1103 = 1103,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1104 = 1104,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1105 = 1105,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1111 = 1111,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1112 = 1112,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1121 = 1121,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1122 = 1122,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1123 = 1123,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c1131 = 1131,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c2101 = 2101,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c2111 = 2111,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c3001 = 3001,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c3004 = 3004,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c4001 = 4001,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c5001 = 5001,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c5002 = 5002,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c6001 = 6001,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        c7001 = 7001,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CyteVexDataServiceReference.ICyteVexData")]
    public interface ICyteVexData {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyteVexData/CheckProductStock", ReplyAction="http://tempuri.org/ICyteVexData/CheckProductStockResponse")]
        WcfResultEntityOfArrayOfBarcodeError8YTjvyOh CheckProductStock(ReqCheckProductStock data);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyteVexData/CheckProductStock", ReplyAction="http://tempuri.org/ICyteVexData/CheckProductStockResponse")]
        System.Threading.Tasks.Task<WcfResultEntityOfArrayOfBarcodeError8YTjvyOh> CheckProductStockAsync(ReqCheckProductStock data);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyteVexData/ChangeStatus", ReplyAction="http://tempuri.org/ICyteVexData/ChangeStatusResponse")]
        WcfResultEntityOfArrayOfBarcodeError8YTjvyOh ChangeStatus(ReqChangeStatus data);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyteVexData/ChangeStatus", ReplyAction="http://tempuri.org/ICyteVexData/ChangeStatusResponse")]
        System.Threading.Tasks.Task<WcfResultEntityOfArrayOfBarcodeError8YTjvyOh> ChangeStatusAsync(ReqChangeStatus data);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyteVexData/GetGetGoodsNoAndImg", ReplyAction="http://tempuri.org/ICyteVexData/GetGetGoodsNoAndImgResponse")]
        WcfResultEntityOfArrayOfResGetGoodsNoAndImg8YTjvyOh GetGetGoodsNoAndImg(ReqGetGoodsNoAndImg data, bool MoreImg);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICyteVexData/GetGetGoodsNoAndImg", ReplyAction="http://tempuri.org/ICyteVexData/GetGetGoodsNoAndImgResponse")]
        System.Threading.Tasks.Task<WcfResultEntityOfArrayOfResGetGoodsNoAndImg8YTjvyOh> GetGetGoodsNoAndImgAsync(ReqGetGoodsNoAndImg data, bool MoreImg);
    }
}
