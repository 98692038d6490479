-- Program A (MES web API) schema, part 2: the tables of the BLLs and services (order plans,
-- traces, markings, material traces, run model, station history, store item codes, alarm types,
-- the App_Test demo tables), the sign-in tables lr_base_user and lr_base_log, and the tables of
-- the other controllers that part 1 does not make. Columns as the obmevex.iappdev entities declare them.

CREATE TABLE IF NOT EXISTS `dl_om_orderplanmanage` (
  `OrderPlanId` varchar(50) NOT NULL,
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
  PRIMARY KEY (`OrderPlanId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_om_ordertrace` (
  `ProductId` varchar(50) NOT NULL,
  `PlanIdFK` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `ProductType` varchar(255) NULL,
  `WipEntityName` varchar(255) NULL,
  `BomHeaderId` varchar(255) NULL,
  `itemCode` varchar(255) NULL,
  `ItemId` varchar(255) NULL,
  `MesPlanOrder` int NULL,
  `ErpStartDate` datetime NULL,
  `MesStartDate` datetime NULL,
  `ProductStartDate` datetime NULL,
  `ProductEndDate` datetime NULL,
  `IsQualified` int NULL,
  `NgStation` varchar(255) NULL,
  `QualityTrace` text NULL,
  `MaterialTrace` text NULL,
  `CurrentTray` varchar(255) NULL,
  `workersInfo` text NULL,
  `UserAccount` varchar(255) NULL,
  `Param2` varchar(255) NULL,
  `Param3` varchar(255) NULL,
  PRIMARY KEY (`ProductId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_productmarkinginfo` (
  `MarkingInfoId` varchar(50) NOT NULL,
  `ItemCode` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `NameplateType` varchar(255) NULL,
  `Type` varchar(255) NULL,
  `BasicType` varchar(255) NULL,
  `NameplateItemCode` varchar(255) NULL,
  `CustomItemCode` varchar(255) NULL,
  `EnableDate` datetime NULL,
  `BomMaturity` varchar(255) NULL,
  `BomVersion` varchar(255) NULL,
  PRIMARY KEY (`MarkingInfoId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_om_materialtraceinfo` (
  `MatBindId` varchar(50) NOT NULL,
  `StationIdFK` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `StationName` varchar(255) NULL,
  `MaterialCode` varchar(255) NULL,
  `MaterialName` varchar(255) NULL,
  `MaterialNumber` varchar(255) NULL,
  `Mark` varchar(255) NULL,
  `CreatedTime` datetime NULL,
  `Param1` varchar(255) NULL,
  `Param2` varchar(255) NULL,
  PRIMARY KEY (`MatBindId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bm_runmodel` (
  `RunID` varchar(50) NOT NULL,
  `Run_flag` int NULL,
  `Run_Mark` varchar(255) NULL,
  PRIMARY KEY (`RunID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_em_stationandproducthis` (
  `EqProuctHisid` varchar(50) NOT NULL,
  `h_StationId` varchar(255) NULL,
  `h_StationName` varchar(255) NULL,
  `h_ProductCode` varchar(255) NULL,
  `h_TrayId` int NULL,
  `h_EnterDateTime` datetime NULL,
  `h_EndDateTime` datetime NULL,
  `h_Eq_Param1` varchar(255) NULL,
  `h_Eq_Param2` varchar(255) NULL,
  `h_Eq_Param3` varchar(255) NULL,
  PRIMARY KEY (`EqProuctHisid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_om_storeitemcode` (
  `s_Id` varchar(50) NOT NULL,
  `s_itemCode` varchar(255) NULL,
  `s_productCode` varchar(255) NULL,
  `s_param1` varchar(255) NULL,
  `s_param2` varchar(255) NULL,
  PRIMARY KEY (`s_Id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_basedata_alarmdefine` (
  `s_id` varchar(50) NOT NULL,
  `s_alarmname` varchar(255) NULL,
  `s_alarmcode` varchar(255) NULL,
  `n_startbyte` int NULL,
  `n_bytelength` int NULL,
  `n_startbit` int NULL,
  `s_description` varchar(255) NULL,
  `s_stationname` varchar(255) NULL,
  `n_eflag` int NULL,
  `s_spare1` varchar(255) NULL,
  `s_spare2` varchar(255) NULL,
  `s_spare3` varchar(255) NULL,
  PRIMARY KEY (`s_id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_bb_configurationtable` (
  `id` varchar(50) NOT NULL,
  `p_WorkStation` varchar(255) NULL,
  `p_ProductType` varchar(255) NULL,
  `p_MaterialNo` varchar(255) NULL,
  `p_MaterialName` varchar(255) NULL,
  `p_AssembleSort` int NULL,
  `p_ChannelLocation` int NULL,
  `p_Quantity` int NULL,
  `p_IsOrNoTight` int NULL,
  `p_TightValue` double NULL,
  `p_IsServo` int NULL,
  `p_Servo1` varchar(255) NULL,
  `p_Servo2` varchar(255) NULL,
  `p_SleeveSelection` varchar(255) NULL,
  `p_param1` varchar(255) NULL,
  `p_param2` varchar(255) NULL,
  `p_param3` varchar(255) NULL,
  `p_param4` varchar(255) NULL,
  `p_param5` varchar(255) NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_cm_technologymaterialinfo` (
  `t_TecholgyProcessId` varchar(50) NOT NULL,
  `c_TechnologyID` varchar(255) NULL,
  `t_MaterialId` varchar(255) NULL,
  `t_materialCode` varchar(255) NULL,
  `t_materialName` varchar(255) NULL,
  `t_quanity` int NOT NULL DEFAULT 0,
  `t_Sort` int NULL,
  `t_StationnId` varchar(255) NULL,
  `t_StationName` varchar(255) NULL,
  `t_MaterialChannel` int NOT NULL DEFAULT 0,
  `t_MaterialChannelName` varchar(255) NULL,
  `t_pram1` varchar(255) NULL,
  `t_pram2` varchar(255) NULL,
  `t_pram3` varchar(255) NULL,
  `t_pram4` varchar(255) NULL,
  `t_pram5` varchar(255) NULL,
  `t_ProductLineId` varchar(255) NULL,
  PRIMARY KEY (`t_TecholgyProcessId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_comematerialrecord` (
  `l_LoadingId` varchar(50) NOT NULL,
  `l_MaterialId` varchar(255) NULL,
  `l_MaterialName` varchar(255) NULL,
  `l_MaterialType` varchar(255) NULL,
  `l_MaterialBatchCode` varchar(255) NULL,
  `l_MaterialNumber` varchar(255) NULL,
  `l_SupplyCompany` varchar(255) NULL,
  `l_SupplyCompanyCode` varchar(255) NULL,
  `l_Quantity` int NULL,
  `l_CreateTime` datetime NULL,
  `l_CreatorId` varchar(255) NULL,
  `l_CreatorUser` varchar(255) NULL,
  `l_StationID` varchar(255) NULL,
  `ElectronicLabel1` int NULL,
  `ElectronicLabel2` int NULL,
  `channelLocationFK` varchar(255) NULL,
  `param4` varchar(255) NULL,
  `param5` varchar(255) NULL,
  PRIMARY KEY (`l_LoadingId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `dl_mm_onlinematerialinfo` (
  `OlineMaterialId` varchar(50) NOT NULL,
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
  `channelLocation` varchar(255) NULL,
  `param2` varchar(255) NULL,
  `param3` varchar(255) NULL,
  `param4` varchar(255) NULL,
  `param5` varchar(255) NULL,
  PRIMARY KEY (`OlineMaterialId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `cw_history` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ProductType` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `ItemCode` varchar(255) NULL,
  `WipEntityName` varchar(255) NULL,
  `ZP10` text NULL,
  `ZP20` text NULL,
  `ZP30` text NULL,
  `ZP40_1` text NULL,
  `ZP40_2` text NULL,
  `ZP50_1` text NULL,
  `ZP50_2` text NULL,
  `ZP60` text NULL,
  `BomHeaderId` varchar(255) NULL,
  `CreateTime` datetime NULL,
  `UpdateTime` datetime NULL,
  `ZP70_1` text NULL,
  `ZP70_2` text NULL,
  `ZP80` text NULL,
  `ZP90` text NULL,
  `BZ01` text NULL,
  `BZ01_1` text NULL,
  `BZ02` text NULL,
  `IsOK` varchar(255) NULL,
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `cw_scan_history` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ScanCode` varchar(255) NULL,
  `ProductCode` varchar(255) NULL,
  `mCode` varchar(255) NULL,
  `Station` varchar(255) NULL,
  `IsSuccess` varchar(255) NULL,
  `CreateTime` datetime NULL,
  `ProductType` varchar(255) NULL,
  `Param2` varchar(255) NULL,
  PRIMARY KEY (`ID`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `lr_crm_invoice` (
  `F_InvoiceId` varchar(50) NOT NULL,
  `F_CustomerId` varchar(255) NULL,
  `F_CustomerCode` varchar(255) NULL,
  `F_CustomerName` varchar(255) NULL,
  `F_InvoiceContent` text NULL,
  `F_SortCode` int NULL,
  `F_DeleteMark` int NULL,
  `F_EnabledMark` int NULL,
  `F_Description` text NULL,
  `F_CreateDate` datetime NULL,
  `F_CreateUserId` varchar(255) NULL,
  `F_CreateUserName` varchar(255) NULL,
  `F_ModifyDate` datetime NULL,
  `F_ModifyUserId` varchar(255) NULL,
  `F_ModifyUserName` varchar(255) NULL,
  PRIMARY KEY (`F_InvoiceId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `lr_crm_order` (
  `F_OrderId` varchar(50) NOT NULL,
  `F_CustomerId` varchar(255) NULL,
  `F_SellerId` varchar(255) NULL,
  `F_OrderDate` datetime NULL,
  `F_OrderCode` varchar(255) NULL,
  `F_DiscountSum` decimal(18,2) NULL,
  `F_Accounts` decimal(18,2) NULL,
  `F_ReceivedAmount` decimal(18,2) NULL,
  `F_PaymentDate` datetime NULL,
  `F_PaymentMode` varchar(255) NULL,
  `F_PaymentState` int NULL,
  `F_SaleCost` decimal(18,2) NULL,
  `F_AbstractInfo` text NULL,
  `F_ContractCode` varchar(255) NULL,
  `F_ContractFile` varchar(255) NULL,
  `F_SortCode` int NULL,
  `F_DeleteMark` int NULL,
  `F_EnabledMark` int NULL,
  `F_Description` text NULL,
  `F_CreateDate` datetime NULL,
  `F_CreateUserId` varchar(255) NULL,
  `F_CreateUserName` varchar(255) NULL,
  `F_ModifyDate` datetime NULL,
  `F_ModifyUserId` varchar(255) NULL,
  `F_ModifyUserName` varchar(255) NULL,
  PRIMARY KEY (`F_OrderId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `lr_crm_orderproduct` (
  `F_OrderEntryId` varchar(50) NOT NULL,
  `F_OrderId` varchar(255) NULL,
  PRIMARY KEY (`F_OrderEntryId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `f_parent` (
  `F_ParentId` varchar(50) NOT NULL,
  PRIMARY KEY (`F_ParentId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `f_children` (
  `F_ChildrenId` varchar(50) NOT NULL,
  `F_ParentId` varchar(255) NULL,
  PRIMARY KEY (`F_ChildrenId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `lr_base_user` (
  `F_UserId` varchar(50) NOT NULL,
  `F_Account` varchar(255) NULL,
  `F_RealName` varchar(255) NULL,
  `F_Password` varchar(255) NULL,
  `F_Secretkey` varchar(255) NULL,
  `F_EnabledMark` int NULL,
  PRIMARY KEY (`F_UserId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `lr_base_log` (
  `F_LogId` varchar(50) NOT NULL,
  `F_CategoryId` int NULL,
  `F_OperateTypeId` varchar(255) NULL,
  `F_OperateType` varchar(255) NULL,
  `F_OperateAccount` varchar(255) NULL,
  `F_OperateUserId` varchar(255) NULL,
  `F_OperateTime` datetime NULL,
  `F_IPAddress` varchar(255) NULL,
  `F_Module` varchar(255) NULL,
  `F_ExecuteResult` int NULL,
  `F_ExecuteResultJson` text NULL,
  PRIMARY KEY (`F_LogId`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- A first account to sign in with (ComeMaterialRecord/ConfirmUserInfo): admin / admin.
-- F_Password = lower-case hex MD5(MD5(password) + F_Secretkey); change it after the first sign-in.
INSERT IGNORE INTO `lr_base_user` (`F_UserId`, `F_Account`, `F_RealName`, `F_Password`, `F_Secretkey`, `F_EnabledMark`)
VALUES ('System', 'admin', '管理员', MD5(CONCAT(MD5('admin'), 'a1b2c3d4e5f60718')), 'a1b2c3d4e5f60718', 1);
