-- Program A (MES web API) schema, part 1: the tables of the CRUD controllers,
-- one per 009 entity, columns as the entity declares them ([NotWrited] members are not columns).
-- Loaded into obmevex_mes by scripts/db.sh (sql/*.sql in name order) and by run.sh.

CREATE TABLE IF NOT EXISTS `dl_bm_messtaionmanage` (
  `m_id` varchar(50) NOT NULL,
  `m_operationIdFK` varchar(255) NULL,
  `m_operationCodeFk` varchar(255) NULL,
  `m_param1` varchar(255) NULL,
  `m_param2` varchar(255) NULL,
  PRIMARY KEY (`m_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_process` (
  `c_ProcessID` varchar(50) NOT NULL,
  `c_ProcessCode` varchar(255) NULL,
  `c_ProcessName` varchar(255) NULL,
  `c_Remark` varchar(255) NULL,
  `n_EFlag` int NULL,
  `d_CreateTime` datetime NULL,
  `c_CreateUserID_FK` varchar(255) NULL,
  `p_sort` int NOT NULL DEFAULT 0,
  `parameter2` varchar(255) NULL,
  PRIMARY KEY (`c_ProcessID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_processandmaterial` (
  `m_materialProcessID` varchar(50) NOT NULL,
  `t_TecholgyProcessIdFK` varchar(255) NULL,
  `t_MaterialId` varchar(255) NULL,
  `t_materialCode` varchar(255) NULL,
  `t_materialName` varchar(255) NULL,
  `t_quanity` int NOT NULL DEFAULT 0,
  `t_Sort` int NULL,
  `t_IsJointMaterial` varchar(255) NULL,
  `t_JointQuantiy` int NULL,
  `t_MaterialChannel` int NULL,
  `t_MaterialChannelName` varchar(255) NULL,
  `t_IsTightened` varchar(255) NULL,
  `t_TightValue` varchar(255) NULL,
  `t_IsServo` varchar(255) NULL,
  `t_Servo1` varchar(255) NULL,
  `t_Servo2` varchar(255) NULL,
  `t_ProductLineId` varchar(255) NULL,
  PRIMARY KEY (`m_materialProcessID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_productbominfo` (
  `b_id` varchar(50) NOT NULL,
  `bomHeaderId` varchar(255) NULL,
  `materialName` varchar(255) NULL,
  `quanity` int NULL,
  `keyFlag` varchar(255) NULL,
  `operationId` varchar(255) NULL,
  `operationCode` varchar(255) NULL,
  `assginedSupplierId` varchar(255) NULL,
  `assginedSupplierCode` varchar(255) NULL,
  `materialCode` varchar(255) NULL,
  `materialId` varchar(255) NULL,
  `productcode` varchar(255) NULL,
  `scheduleJobId` varchar(255) NULL,
  `param3` varchar(255) NULL,
  `param4` varchar(255) NULL,
  PRIMARY KEY (`b_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_productmodelandprocess` (
  `c_TechPcsID` varchar(50) NOT NULL,
  `c_TechnologyID_FK` varchar(255) NULL,
  `c_StationID_FK` varchar(255) NULL,
  `c_CurrentProcessID_FK` varchar(255) NULL,
  `c_sort` int NOT NULL DEFAULT 0,
  `n_IsFirst` int NULL,
  `n_IsLast` int NULL,
  `c_Para1` varchar(255) NULL,
  `c_Para2` varchar(255) NULL,
  `c_Para3` varchar(255) NULL,
  `c_Para4` varchar(255) NULL,
  `c_Para5` varchar(255) NULL,
  `c_Remark` varchar(255) NULL,
  `n_EFlag` int NULL,
  `d_CreateTime` datetime NULL,
  `c_CreateUserID_FK` varchar(255) NULL,
  PRIMARY KEY (`c_TechPcsID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_warehouseinfo` (
  `w_wareId` varchar(50) NOT NULL,
  `w_stationIdFK` varchar(255) NULL,
  `w_wareHouseName` varchar(255) NULL,
  `w_wareHouseCode` varchar(255) NULL,
  `w_param1` varchar(255) NULL,
  `w_param2` varchar(255) NULL,
  `w_param3` varchar(255) NULL,
  PRIMARY KEY (`w_wareId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_cm_itemcodelist` (
  `i_itemId` varchar(50) NOT NULL,
  `i_itemCode` varchar(255) NULL,
  `i_technolgyFk` varchar(255) NULL,
  `i_remark` varchar(255) NULL,
  `i_isFalg` int NULL,
  `i_param1` varchar(255) NULL,
  `i_param2` varchar(255) NULL,
  PRIMARY KEY (`i_itemId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_cm_technolgy` (
  `c_TechnologyID` varchar(50) NOT NULL,
  `c_TechnologyName` varchar(255) NULL,
  `c_Remark` varchar(255) NULL,
  `n_EFlag` int NULL,
  `n_Sort` int NULL,
  `d_CreateTime` datetime NULL,
  `c_CreateUserID_FK` varchar(255) NULL,
  `t_Param1` varchar(255) NULL,
  `t_Param2` varchar(255) NULL,
  `t_Param3` varchar(255) NULL,
  `t_Param4` varchar(255) NULL,
  `t_ProductLineId` varchar(255) NULL,
  PRIMARY KEY (`c_TechnologyID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_em_equipmentmanage` (
  `EquipmentId` varchar(50) NOT NULL,
  `EquipmentName` varchar(255) NULL,
  `EquipmentNumber` varchar(255) NULL,
  `EquipmentDescription` varchar(255) NULL,
  `EquipmentLocation` varchar(255) NULL,
  `ProductLineFk` varchar(255) NULL,
  `IsFeeding` varchar(255) NULL,
  `c_CrtUserID_FK` varchar(255) NULL,
  `e_Param4` varchar(255) NULL,
  PRIMARY KEY (`EquipmentId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_em_productlineinfo` (
  `ProductlineId` varchar(50) NOT NULL,
  `ProductLineName` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `ProductLineMark` varchar(255) NULL,
  `line_Prama1` varchar(255) NULL,
  `line_Prama2` varchar(255) NULL,
  `line_Prama3` varchar(255) NULL,
  `line_Prama4` varchar(255) NULL,
  PRIMARY KEY (`ProductlineId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_em_stationandproduct` (
  `EqProuctid` varchar(50) NOT NULL,
  `StationId` varchar(255) NULL,
  `StationName` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `TrayId` int NULL,
  `EnterDateTime` datetime NULL,
  `EndDateTime` datetime NULL,
  `Eq_Param1` varchar(255) NULL,
  `Eq_Param2` varchar(255) NULL,
  `Eq_Param3` varchar(255) NULL,
  PRIMARY KEY (`EqProuctid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_em_stationstateinfo` (
  `Id` varchar(50) NOT NULL,
  `StationFK` varchar(255) NULL,
  `StationStatus` varchar(255) NULL,
  `StartTime` datetime NULL,
  `EndTime` datetime NULL,
  `SpendSeconds` varchar(255) NULL,
  `OEE` varchar(255) NULL,
  `Beat` varchar(255) NULL,
  `UpdateTime` datetime NULL,
  `PlanID_FK` varchar(255) NULL,
  PRIMARY KEY (`Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_materialtraceinfo` (
  `UseMaterialId` varchar(50) NOT NULL,
  `MaterialCode` varchar(255) NULL,
  `MaterialName` varchar(255) NULL,
  `MaterialBarCode` varchar(255) NULL,
  `Supplier` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `Param2` varchar(255) NULL,
  `Param3` varchar(255) NULL,
  PRIMARY KEY (`UseMaterialId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_electtaginfo` (
  `E_Id` int NOT NULL AUTO_INCREMENT,
  `E_TagAddress` varchar(255) NULL,
  `E_MaterialNo` varchar(255) NULL,
  `E_MaterialName` varchar(255) NULL,
  `E_IsFlag` int NULL,
  `E_Mark` varchar(255) NULL,
  `E_Param1` varchar(255) NULL,
  `E_CreatedTime` datetime NULL,
  `E_CreatedUserId` varchar(255) NULL,
  `E_Param4` varchar(255) NULL,
  PRIMARY KEY (`E_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_hiscomematerialmanage` (
  `h_commaterialId` int NOT NULL AUTO_INCREMENT,
  `I_LoadingIdFK` varchar(255) NULL,
  `h_MaterialId` varchar(255) NULL,
  `h_MaterialName` varchar(255) NULL,
  `h_MaterialType` varchar(255) NULL,
  `h_MaterialBatchCode` varchar(255) NULL,
  `h_MaterialNumber` varchar(255) NULL,
  `h_SupplyCompany` varchar(255) NULL,
  `h_SupplyCompanyCode` varchar(255) NULL,
  `h_Quantity` int NULL,
  `h_CreateTime` datetime NULL,
  `h_CreatorId` varchar(255) NULL,
  `h_CreatorUser` varchar(255) NULL,
  `h_StationID` varchar(255) NULL,
  `tags1` varchar(255) NULL,
  `tag2` varchar(255) NULL,
  `channelLocationFK` varchar(255) NULL,
  `offtime` datetime NULL,
  `param5` varchar(255) NULL,
  PRIMARY KEY (`h_commaterialId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_offmaterialinfo` (
  `OffMaterialId` varchar(50) NOT NULL,
  `MaterialId` varchar(255) NULL,
  `MaterialName` varchar(255) NULL,
  `MaterialType` varchar(255) NULL,
  `MaterialBatchCode` varchar(255) NULL,
  `MaterialNumber` varchar(255) NULL,
  `SupplyCompany` varchar(255) NULL,
  `SupplyCompanyCode` varchar(255) NULL,
  `Quantity` int NULL,
  `CreateTime` datetime NULL,
  `CreatorId` varchar(255) NULL,
  `CreatorUser` varchar(255) NULL,
  `StationID` varchar(255) NULL,
  `channelLocationFK` varchar(255) NULL,
  `param2` varchar(255) NULL,
  `param3` varchar(255) NULL,
  `param4` varchar(255) NULL,
  `param5` varchar(255) NULL,
  `OffDateTiem` datetime NULL,
  PRIMARY KEY (`OffMaterialId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_onlinematerialchannel` (
  `o_OnlineId` varchar(50) NOT NULL,
  `o_MaterialName` varchar(255) NULL,
  `o_MaterialType` varchar(255) NULL,
  `o_MaterialNumber` varchar(255) NULL,
  `o_OnlneChannelLocation` int NOT NULL DEFAULT 0,
  `o_CreateTime` datetime NULL,
  `o_OfficeTime` datetime NULL,
  `o_StationFK` varchar(255) NULL,
  `o_StationName` varchar(255) NULL,
  `param1` varchar(255) NULL,
  `param2` varchar(255) NULL,
  `param3` varchar(255) NULL,
  `o_SerialNo` varchar(255) NULL,
  `ElectronicLabel1` int NULL,
  `ElectronicLabel2` int NULL,
  `c_CreateUserID_FK` varchar(255) NULL,
  PRIMARY KEY (`o_OnlineId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_productandchannel` (
  `P_PrdouctTypeID` varchar(50) NOT NULL,
  `P_ProductName` varchar(255) NULL,
  `P_ProductType` varchar(255) NULL,
  `P_ProductCode` varchar(255) NULL,
  `P_channelFK` varchar(255) NULL,
  `p_param2` varchar(255) NULL,
  PRIMARY KEY (`P_PrdouctTypeID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_om_orderplanfinish` (
  `OrderPlanFinshId` varchar(50) NOT NULL,
  `OrderPlanRunningId` varchar(255) NULL,
  `OrderPlanId` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `ItemId` varchar(255) NULL,
  `ProductType` varchar(255) NULL,
  `WipEntityId` varchar(255) NULL,
  `WipEntityName` varchar(255) NULL,
  `BomHeaderId` varchar(255) NULL,
  `MesPlanOrder` int NULL,
  `ErpStartDate` datetime NULL,
  `MesStartDate` datetime NULL,
  `IsLocked` varchar(255) NULL,
  `IsRunning` int NULL,
  `itemCode` varchar(255) NULL,
  `Param1` varchar(255) NULL,
  `Param2` varchar(255) NULL,
  `Param3` varchar(255) NULL,
  `IsQualified` int NULL,
  `UserAccount` varchar(255) NULL,
  `UserName` varchar(255) NULL,
  `RealStartTime` datetime NULL,
  `RealEndTime` datetime NULL,
  PRIMARY KEY (`OrderPlanFinshId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_om_orderplanrunning` (
  `OrderPlanRunningId` varchar(50) NOT NULL,
  `OrderPlanId` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `ItemId` varchar(255) NULL,
  `ProductType` varchar(255) NULL,
  `WipEntityId` varchar(255) NULL,
  `WipEntityName` varchar(255) NULL,
  `BomHeaderId` varchar(255) NULL,
  `MesPlanOrder` int NULL,
  `ErpStartDate` datetime NULL,
  `MesStartDate` datetime NULL,
  `IsLocked` varchar(255) NULL,
  `IsRunning` int NULL,
  `itemCode` varchar(255) NULL,
  `Param1` varchar(255) NULL,
  `Param2` varchar(255) NULL,
  `Param3` varchar(255) NULL,
  `UserAccount` varchar(255) NULL,
  `UserName` varchar(255) NULL,
  `RealStartTime` datetime NULL,
  PRIMARY KEY (`OrderPlanRunningId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_wm_workeronlinemanage` (
  `id` varchar(50) NOT NULL,
  `UserAccount` varchar(255) NULL,
  `UserName` varchar(255) NULL,
  `BelongStationId` varchar(255) NULL,
  `BelongStationName` varchar(255) NULL,
  `IpAddress` varchar(255) NULL,
  `param1` varchar(255) NULL,
  `param2` varchar(255) NULL,
  `param3` varchar(255) NULL,
  `OnlineTime` datetime NULL,
  `OfficeTime` datetime NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
