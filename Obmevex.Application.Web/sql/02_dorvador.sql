-- Program B (obmevex_web): the DORVADOR module (Obmevex.Application.TwoDevelopment/src/DORVADOR).
-- Shared tables (ec_Action is in 01_framework.sql), and the base tables of the per-project tables: a new project gets ec_<name>_<ProjectIndex>
-- made LIKE the base table (ec_projectBLL.SynDataToProject); ec_business_table lists those tables and
-- IsCopyData = 1 marks the ones whose base rows (the template data below) are copied in.

CREATE TABLE IF NOT EXISTS ec_case (
  `CaseID` varchar(50) NOT NULL, `CaseName` varchar(255), `CaseNameEN` varchar(255), `OrderID` int, `Remark` text,
  `CreateTime` datetime, `CreateUserID` varchar(50), `CreateUserName` varchar(255), `UpdateTime` datetime,
  `UpdateUserID` varchar(50), PRIMARY KEY (CaseID));
CREATE TABLE IF NOT EXISTS ec_RefCircuitBreaker (
  `ID` varchar(50) NOT NULL, `Name` varchar(255), `breakerType` varchar(255), `Maker` varchar(255),
  `Capacity_Min` varchar(255), `Capacity_Max` varchar(255), `Remark` text, `CreateTime` datetime,
  `CreateUserID` varchar(50), `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (ID));
CREATE TABLE IF NOT EXISTS ec_access (
  `AccessID` varchar(50) NOT NULL, `EntityTableID` varchar(50), `AccessType` varchar(255), `ObjectType` varchar(255),
  `ObjectID` varchar(50), `ObjectName` varchar(255), `CreateTime` datetime, `CreateUserID` varchar(50),
  PRIMARY KEY (AccessID));
CREATE TABLE IF NOT EXISTS ec_business_table (
  `BusinessTableID` varchar(50) NOT NULL, `BusinessTableCode` varchar(255), `BusinessTableName` varchar(255),
  `IsCopyData` int, `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (BusinessTableID));
CREATE TABLE IF NOT EXISTS ec_synrel_table (
  `SynRelTableID` varchar(50) NOT NULL, `MainBusinessTableID` varchar(50), `MainBusinessTableCode` varchar(255),
  `RelBusinessTableID` varchar(50), `RelBusinessTableCode` varchar(255), `CreateTime` datetime,
  `CreateUserID` varchar(50), PRIMARY KEY (SynRelTableID));
CREATE TABLE IF NOT EXISTS ec_dataitem (
  `DataItemID` varchar(50) NOT NULL, `UpDataItemID` varchar(50), `DataItemCode` varchar(255),
  `DataItemName` varchar(255), `IsAllowEdit` int, `IsEnabled` int, `OrderID` int, `Remark` text, `CreateTime` datetime,
  `CreateUserID` varchar(50), `CreateUserName` varchar(255), `UpdateTime` datetime, `UpdateUserID` varchar(50),
  `UpdateUserName` varchar(255), PRIMARY KEY (DataItemID));
CREATE TABLE IF NOT EXISTS ec_dataitemdetail (
  `DataItemDetailID` varchar(50) NOT NULL, `DataItemID` varchar(50), `UpDataItemDetailID` varchar(50),
  `DataItemCode` varchar(255), `DataItemName` varchar(255), `DataItemNameEN` varchar(255), `IsEnabled` int,
  `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50), `CreateUserName` varchar(255),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), `UpdateUserName` varchar(255), PRIMARY KEY (DataItemDetailID),
  KEY ix_DataItemID (DataItemID));
CREATE TABLE IF NOT EXISTS ec_REFLOOKUPTABLE (
  `SP_ID` varchar(50) NOT NULL, `Name` varchar(255), `ObjectTypeId` varchar(50), `DefaultFlag` int, PRIMARY KEY (SP_ID));
CREATE TABLE IF NOT EXISTS ec_REFLOOKUPTABLEAttr (
  `SP_ID` varchar(50) NOT NULL, `lookupTableID` varchar(50), `PropertyID` varchar(50), `PropertyName` varchar(255),
  `inOutFlag` int, `orderId` int, `overwriteFlag` int, PRIMARY KEY (SP_ID), KEY ix_lookupTableID (lookupTableID),
  KEY ix_PropertyID (PropertyID));
CREATE TABLE IF NOT EXISTS ec_REFLOOKUPTABLEData (
  `SP_ID` varchar(50) NOT NULL, `lookupTableAttrId` varchar(50), `lookupValue` text,
  `recordNumber` int NOT NULL DEFAULT 0, PRIMARY KEY (SP_ID), KEY ix_lookupTableAttrId (lookupTableAttrId));
CREATE TABLE IF NOT EXISTS ec_measuring_unittype (
  `MeasuringUnitTypeID` varchar(50) NOT NULL, `MeasuringUnitTypeCode` varchar(255), `MeasuringUnitTypeName` varchar(255),
  `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50), `UpdateTime` datetime,
  `UpdateUserID` varchar(50), PRIMARY KEY (MeasuringUnitTypeID));
CREATE TABLE IF NOT EXISTS ec_measuring_unit (
  `MeasuringUnitID` varchar(50) NOT NULL, `MeasuringUnitTypeID` varchar(50), `MeasuringUnitCode` varchar(255),
  `MeasuringUnitName` varchar(255), `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (MeasuringUnitID));
CREATE TABLE IF NOT EXISTS ec_notification (
  `NotificationID` varchar(50) NOT NULL, `SenderUserID` varchar(50), `RetrieveUserID` varchar(50),
  `DrawingSynID` varchar(50), `CheckFLG` int, `CheckTime` datetime, `CreateTime` datetime, `CreateUserID` varchar(50),
  PRIMARY KEY (NotificationID));
CREATE TABLE IF NOT EXISTS ec_operate_log (
  `OperateLogID` varchar(50) NOT NULL, `OwnerID` varchar(50), `OperateType` varchar(255), `OperateContent` text,
  `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50), `CreateUserName` varchar(255),
  PRIMARY KEY (OperateLogID), KEY ix_OwnerID (OwnerID));
CREATE TABLE IF NOT EXISTS ec_project (
  `ProjectId` varchar(50) NOT NULL, `ProjectIndex` int NOT NULL DEFAULT 0, `ProjectCode` varchar(255),
  `ProjectName` varchar(255), `ShipNameCN` varchar(255), `ShipNameEN` varchar(255), `ShipOwner` varchar(255),
  `IMONumber` varchar(255), `ShipTypeCNName` varchar(255), `ShipTypeENName` varchar(255), `ShipSocietyName` varchar(255),
  `FlagStateName` varchar(255), `Describe1` varchar(255), `Describe2` varchar(255), `Describe3` varchar(255),
  `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50), `CreateUserName` varchar(255), `UpdateTime` datetime,
  `UpdateUserID` varchar(50), `UpdateUserName` varchar(255), PRIMARY KEY (ProjectId),
  UNIQUE KEY ix_ProjectIndex (ProjectIndex));
CREATE TABLE IF NOT EXISTS ec_projectSettings (
  `SettingID` varchar(50) NOT NULL, `SettingName` varchar(255), `SettingValue` text, `OrderID` int, `Remark` text,
  `CreateTime` datetime, `CreateUserID` varchar(50), `UpdateTime` datetime, `UpdateUserID` varchar(50),
  PRIMARY KEY (SettingID));
CREATE TABLE IF NOT EXISTS ec_project_bakup (
  `ProjectBakupID` varchar(50) NOT NULL, `ProjectId` varchar(50), `ProjectName` varchar(255), `BakupName` varchar(255),
  `FolderId` varchar(50), `FileSize` bigint, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `CreateUserName` varchar(255), PRIMARY KEY (ProjectBakupID), KEY ix_ProjectId (ProjectId));
CREATE TABLE IF NOT EXISTS ec_reltype (
  `RelTypeID` varchar(50) NOT NULL, `RelTypeName` varchar(255), `RelType` varchar(255), `ObjectTypeID1` varchar(255),
  `ObjectTypeID2` varchar(255), `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (RelTypeID));
CREATE TABLE IF NOT EXISTS ec_CircuitBreaker (
  `EngineerDataID` varchar(50) NOT NULL, `PDBId` varchar(50), `CableID` varchar(50), `Name` varchar(255),
  `breakerType` varchar(255), `Capacity` varchar(255), `RefCBID` varchar(50), `OrderID` int, `CreateTime` datetime,
  `CreateUserID` varchar(50), `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (EngineerDataID),
  KEY ix_PDBId (PDBId));
CREATE TABLE IF NOT EXISTS ec_enginedata (
  `EngineDataID` varchar(50) NOT NULL, `TagNumber` varchar(255), `ObjectTypeID` varchar(50), `SerialNumber` int,
  `DataStatus` varchar(255), `CaseID` varchar(50), `Locked` varchar(255), `Remark` text, `CreateTime` datetime,
  `CreateUserID` varchar(50), `CreateUserName` varchar(255), `UpdateTime` datetime, `UpdateUserID` varchar(50),
  `UpdateUserName` varchar(255), PRIMARY KEY (EngineDataID), KEY ix_TagNumber (TagNumber),
  KEY ix_ObjectTypeID (ObjectTypeID));
CREATE TABLE IF NOT EXISTS ec_enginedata_pixel (
  `EngineDataPixelID` varchar(50) NOT NULL, `EngineDataID` varchar(50), `DrawingFileID` varchar(50),
  `LibraryFileID` varchar(50), `PixelCode` varchar(255), `MinPointX` varchar(255), `MinPointY` varchar(255),
  `MaxPointX` varchar(255), `MaxPointY` varchar(255), `DeleteFlg` int, `CreateTime` datetime, `CreateUserID` varchar(50),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (EngineDataPixelID), KEY ix_EngineDataID (EngineDataID),
  KEY ix_DrawingFileID (DrawingFileID), KEY ix_PixelCode (PixelCode));
CREATE TABLE IF NOT EXISTS ec_enginedata_property (
  `EngineDataPropertyID` varchar(50) NOT NULL, `EngineDataID` varchar(50), `PropertyName` varchar(255),
  `PropertyValue` text, `MeasuringUnit` varchar(255), `CaseID` varchar(50), `CreateTime` datetime,
  `CreateUserID` varchar(50), `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (EngineDataPropertyID),
  KEY ix_EngineDataID (EngineDataID));
CREATE TABLE IF NOT EXISTS ec_enginedata_rel (
  `EngineDataRelID` varchar(50) NOT NULL, `RelTypeID` varchar(50), `RelEngineData1ID` varchar(50),
  `RelEngineData2ID` varchar(50), `OPCPixel` varchar(255), `CreateTime` datetime, `CreateUserID` varchar(50),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (EngineDataRelID),
  KEY ix_RelEngineData1ID (RelEngineData1ID), KEY ix_RelEngineData2ID (RelEngineData2ID));
CREATE TABLE IF NOT EXISTS ec_enginedata_propertyhis (
  `EngineDataPropertyHisID` varchar(50) NOT NULL, `EngineDataID` varchar(50), `TagNumber` varchar(255),
  `PropertyName` varchar(255), `OldPropertyValue` text, `NewPropertyValue` text, `CaseID` varchar(50),
  `CreateTime` datetime, `CreateUserID` varchar(50), `CreateUserName` varchar(255),
  PRIMARY KEY (EngineDataPropertyHisID), KEY ix_EngineDataID (EngineDataID), KEY ix_TagNumber (TagNumber));
CREATE TABLE IF NOT EXISTS ec_objTypeLayoutFilter (
  `SP_ID` varchar(50) NOT NULL, `Name` varchar(255), `ObjectTypeId` varchar(50), `LayoutLibFileID` varchar(50),
  `Operator` varchar(255), PRIMARY KEY (SP_ID));
CREATE TABLE IF NOT EXISTS ec_objTypeLayoutFilterP (
  `SP_ID` varchar(50) NOT NULL, `FilterID` varchar(50), `PropertyID` varchar(50), `PropertyName` varchar(255),
  `Value` varchar(255), PRIMARY KEY (SP_ID), KEY ix_FilterID (FilterID), KEY ix_PropertyID (PropertyID));
CREATE TABLE IF NOT EXISTS ec_objecttype (
  `ObjectTypeID` varchar(50) NOT NULL, `UpObjectTypeID` varchar(50), `ObjectTypeName` varchar(255),
  `ObjectTypeNameEN` varchar(255), `FullPath` text, `FullPathCN` text, `DefaultLayoutLibFileID` varchar(50),
  `IsSerialNumber` int, `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `CreateUserName` varchar(255), `UpdateTime` datetime, `UpdateUserID` varchar(50), `UpdateUserName` varchar(255),
  PRIMARY KEY (ObjectTypeID));
CREATE TABLE IF NOT EXISTS ec_objecttypep (
  `ObjectTypePID` varchar(50) NOT NULL, `ObjectTypeID` varchar(50), `PropertyID` varchar(50), `IsRequired` int,
  `CreateTime` datetime, `CreateUserID` varchar(50), PRIMARY KEY (ObjectTypePID), KEY ix_ObjectTypeID (ObjectTypeID),
  KEY ix_PropertyID (PropertyID));
CREATE TABLE IF NOT EXISTS ec_objecttypelib (
  `ObjectTypeLibID` varchar(50) NOT NULL, `ObjectTypeID` varchar(50), `LibraryFileID` varchar(50), `OrderID` int,
  `CreateTime` datetime, `CreateUserID` varchar(50), PRIMARY KEY (ObjectTypeLibID), KEY ix_ObjectTypeID (ObjectTypeID));
CREATE TABLE IF NOT EXISTS ec_objecttypenamingconv (
  `ObjectTypeNamingConvID` varchar(50) NOT NULL, `ObjectTypeID` varchar(50), `ConvType` varchar(255), `ConvValue` text,
  `SplitChar` varchar(255), `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `UpdateTime` datetime, `UpdateUserID` varchar(50), PRIMARY KEY (ObjectTypeNamingConvID),
  KEY ix_ObjectTypeID (ObjectTypeID));
CREATE TABLE IF NOT EXISTS ec_property (
  `PropertyID` varchar(50) NOT NULL, `PropertyGID` varchar(50), `PropertyName` varchar(255),
  `PropertyNameEN` varchar(255), `PropertyType` varchar(255), `DefaultValue` text, `MeasuringUnitTypeID` varchar(50),
  `DefaultUnit` varchar(255), `DecimalPoint` int, `EnumData` varchar(255), `CADBlockAlias` varchar(255),
  `BasicGroup` int, `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50),
  `CreateUserName` varchar(255), `UpdateTime` datetime, `UpdateUserID` varchar(50), `UpdateUserName` varchar(255),
  PRIMARY KEY (PropertyID));
CREATE TABLE IF NOT EXISTS ec_propertyg (
  `PropertyGID` varchar(50) NOT NULL, `PropertyGroupName` varchar(255), `PropertyGroupNameEN` varchar(255),
  `OrderID` int, `Remark` text, `CreateTime` datetime, `CreateUserID` varchar(50), `UpdateTime` datetime,
  `UpdateUserID` varchar(50), PRIMARY KEY (PropertyGID));-- The per-project tables (base name = BusinessTableCode). A code whose base table is not in the database is skipped.
INSERT IGNORE INTO ec_business_table (BusinessTableID, BusinessTableCode, BusinessTableName, IsCopyData, OrderID, CreateTime) VALUES
('bt-01', 'ec_dataitem', '数据字典分类', 1, 1, NOW()),
('bt-02', 'ec_dataitemdetail', '数据字典明细', 1, 2, NOW()),
('bt-03', 'ec_measuring_unittype', '计量单位类型', 1, 3, NOW()),
('bt-04', 'ec_measuring_unit', '计量单位', 1, 4, NOW()),
('bt-05', 'ec_propertyg', '属性组', 1, 5, NOW()),
('bt-06', 'ec_property', '属性', 1, 6, NOW()),
('bt-07', 'ec_objecttype', '对象类型', 1, 7, NOW()),
('bt-08', 'ec_objecttypep', '对象类型属性', 1, 8, NOW()),
('bt-09', 'ec_objecttypelib', '对象类型图例', 1, 9, NOW()),
('bt-10', 'ec_objecttypenamingconv', '位号命名规则', 1, 10, NOW()),
('bt-11', 'ec_objTypeLayoutFilter', '图例细分', 1, 11, NOW()),
('bt-12', 'ec_objTypeLayoutFilterP', '图例细分规则', 1, 12, NOW()),
('bt-13', 'ec_reltype', '关系类型', 1, 13, NOW()),
('bt-14', 'ec_projectSettings', '项目设置', 1, 14, NOW()),
('bt-15', 'ec_REFLOOKUPTABLE', '查找表', 1, 15, NOW()),
('bt-16', 'ec_REFLOOKUPTABLEAttr', '查找表列', 1, 16, NOW()),
('bt-17', 'ec_REFLOOKUPTABLEData', '查找表值', 1, 17, NOW()),
('bt-18', 'ec_library_catalogue', '图库目录', 1, 18, NOW()),
('bt-19', 'ec_library_file', '图库文件', 1, 19, NOW()),
('bt-20', 'ec_template_catalogue', '样板目录', 1, 20, NOW()),
('bt-21', 'ec_template_file', '样板文件', 1, 21, NOW()),
('bt-22', 'ec_report_catalogue', '报表目录', 1, 22, NOW()),
('bt-23', 'ec_report_file', '报表文件', 1, 23, NOW()),
('bt-24', 'ec_Wire_Group_Template', '信号模板', 1, 24, NOW()),
('bt-25', 'ec_enginedata', '工程数据', 0, 25, NOW()),
('bt-26', 'ec_enginedata_property', '工程数据属性', 0, 26, NOW()),
('bt-27', 'ec_enginedata_pixel', '工程数据图元', 0, 27, NOW()),
('bt-28', 'ec_enginedata_rel', '工程数据关系', 0, 28, NOW()),
('bt-29', 'ec_enginedata_propertyhis', '属性修改记录', 0, 29, NOW()),
('bt-30', 'ec_relData', '关系数据', 0, 30, NOW()),
('bt-31', 'ec_case', '工况', 0, 31, NOW()),
('bt-32', 'ec_CircuitBreaker', '断路器', 0, 32, NOW()),
('bt-33', 'ec_operate_log', '操作日志', 0, 33, NOW()),
('bt-34', 'ec_access', '授权', 0, 34, NOW()),
('bt-35', 'ec_notification', '通知', 0, 35, NOW()),
('bt-36', 'ec_drawing_catalogue', '图纸目录', 0, 36, NOW()),
('bt-37', 'ec_drawing_file', '图纸文件', 0, 37, NOW()),
('bt-38', 'ec_drawing_publish', '图纸出版', 0, 38, NOW()),
('bt-39', 'ec_drawing_syn', '图纸入库记录', 0, 39, NOW()),
('bt-40', 'ec_Archive_enginedata', '出版时的工程数据', 0, 40, NOW()),
('bt-41', 'ec_Archive_Pixel', '出版时的图元', 0, 41, NOW()),
('bt-42', 'ec_Archive_Property', '出版时的属性', 0, 42, NOW()),
('bt-43', 'ec_Archive_Rel', '出版时的关系', 0, 43, NOW()),
('bt-44', 'ec_cable_set', '电缆芯组', 0, 44, NOW()),
('bt-45', 'ec_cable_set_wire', '电缆芯线', 0, 45, NOW()),
('bt-46', 'ec_Cable', '电缆', 0, 46, NOW()),
('bt-47', 'ec_parallel_cable', '并联电缆', 0, 47, NOW()),
('bt-48', 'ec_Panel', '配电柜', 0, 48, NOW()),
('bt-49', 'ec_Panel_Channel', '通道', 0, 49, NOW()),
('bt-50', 'ec_Panel_Strip', '端子排', 0, 50, NOW()),
('bt-51', 'ec_panel_strip_term', '端子', 0, 51, NOW()),
('bt-52', 'ec_Softtag', '软位号', 0, 52, NOW()),
('bt-53', 'ec_Wire_Group', '信号', 0, 53, NOW()),
('bt-54', 'ec_wire_group_log', '信号日志', 0, 54, NOW()),
('bt-55', 'ec_wire_group_notice', '信号通知', 0, 55, NOW()),
('bt-56', 'ec_wire_group_propertyhis', '信号属性记录', 0, 56, NOW()),
('bt-57', 'ec_Wire_Terminal', '接线', 0, 57, NOW());

-- Template data that every new project starts with.
INSERT IGNORE INTO ec_dataitem (DataItemID, UpDataItemID, DataItemCode, DataItemName, IsAllowEdit, IsEnabled, OrderID, CreateTime) VALUES
('di-01', '0', 'Be_DrawingType', '图纸类型', 1, 1, 1, NOW()),
('di-02', '0', 'Be_DrawingStage', '图纸阶段', 1, 1, 2, NOW()),
('di-03', '0', 'Be_DrawingSystem', '图纸系统', 1, 1, 3, NOW());
INSERT IGNORE INTO ec_dataitemdetail (DataItemDetailID, DataItemID, UpDataItemDetailID, DataItemCode, DataItemName, DataItemNameEN, IsEnabled, OrderID, CreateTime) VALUES
('dd-01', 'di-01', '0', 'SYS', '系统图', 'System diagram', 1, 1, NOW()),
('dd-02', 'di-01', '0', 'LAY', '布置图', 'Layout', 1, 2, NOW()),
('dd-03', 'di-02', '0', 'BD', '送审', 'Basic design', 1, 1, NOW()),
('dd-04', 'di-02', '0', 'DD', '详细设计', 'Detail design', 1, 2, NOW()),
('dd-05', 'di-03', '0', 'PWR', '电力系统', 'Power', 1, 1, NOW()),
('dd-06', 'di-03', '0', 'LGT', '照明系统', 'Lighting', 1, 2, NOW());
INSERT IGNORE INTO ec_measuring_unittype (MeasuringUnitTypeID, MeasuringUnitTypeCode, MeasuringUnitTypeName, OrderID, CreateTime) VALUES
('mt-01', 'Length', '长度', 1, NOW()), ('mt-02', 'Current', '电流', 2, NOW()), ('mt-03', 'Power', '功率', 3, NOW());
INSERT IGNORE INTO ec_measuring_unit (MeasuringUnitID, MeasuringUnitTypeID, MeasuringUnitCode, MeasuringUnitName, OrderID, CreateTime) VALUES
('mu-01', 'mt-01', 'm', 'm', 1, NOW()), ('mu-02', 'mt-01', 'mm', 'mm', 2, NOW()), ('mu-03', 'mt-02', 'A', 'A', 1, NOW()), ('mu-04', 'mt-03', 'kW', 'kW', 1, NOW());
INSERT IGNORE INTO ec_reltype (RelTypeID, RelTypeName, RelType, OrderID, CreateTime) VALUES ('rt-01', '设备_电缆', '0', 1, NOW());
INSERT IGNORE INTO ec_propertyg (PropertyGID, PropertyGroupName, OrderID, CreateTime) VALUES ('pg-01', '基本属性', 1, NOW());

