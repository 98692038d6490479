-- DORVADOR parts 3 and 4: base tables of drawings, libraries, templates, reports, publish archives, panels,
-- cables and signals. Each project gets its own copy (ec_<name>_<ProjectIndex>) when it is created, as listed in
-- ec_business_table (02_dorvador.sql); the base tables hold what a new project starts from and the general
-- signal templates.
CREATE TABLE IF NOT EXISTS ec_drawing_catalogue (
  DrawingCatalogueID varchar(50) NOT NULL PRIMARY KEY, UpDrawingCatalogueID varchar(50), DrawingCatalogueName varchar(200),
  FullPath varchar(2000), OrderID int, Remark varchar(500),
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_drawing_file (
  DrawingFileID varchar(50) NOT NULL PRIMARY KEY, DrawingCatalogueID varchar(50), DrawingFileName varchar(200),
  DrawingType varchar(50), DrawingSystem varchar(50), DrawingStage varchar(50), MaterialCensus int, MaterialRange varchar(500),
  FileVersion varchar(50), OrderID int, IsEngineDWG int, Describe1 varchar(500), Describe2 varchar(500), Describe3 varchar(500),
  FolderId varchar(50), FileMD5 varchar(64), IsCheckOut int DEFAULT 0, CheckOutUserID varchar(50), CheckOutTime datetime,
  PCInfo varchar(200), IsDelete int DEFAULT 0,
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_dwg_cat (DrawingCatalogueID));
CREATE TABLE IF NOT EXISTS ec_drawing_publish (
  DrawingPublishID varchar(50) NOT NULL PRIMARY KEY, DrawingFileID varchar(50), FileRevision varchar(100), FileVersion varchar(50),
  FolderId varchar(50), Remark varchar(500),
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_pub_dwg (DrawingFileID));
CREATE TABLE IF NOT EXISTS ec_drawing_syn (
  DrawingSynID varchar(50) NOT NULL PRIMARY KEY, DrawingFileID varchar(50), FolderId varchar(50), Remark varchar(500),
  cloud text, ApproveByAdmin int DEFAULT 0, ExtractDate datetime,
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_syn_dwg (DrawingFileID));
CREATE TABLE IF NOT EXISTS ec_library_catalogue (
  LibraryCatalogueID varchar(50) NOT NULL PRIMARY KEY, UpLibraryCatalogueID varchar(50), LibraryCatalogueName varchar(200),
  OrderID int, Remark varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_library_file (
  LibraryFileID varchar(50) NOT NULL PRIMARY KEY, LibraryCatalogueID varchar(50), LibraryFileName varchar(200), FolderId varchar(50),
  OrderID int, Remark varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_template_catalogue (
  TemplateCatalogueID varchar(50) NOT NULL PRIMARY KEY, UpTemplateCatalogueID varchar(50), TemplateCatalogueName varchar(200),
  OrderID int, Remark varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_template_file (
  TemplateFileID varchar(50) NOT NULL PRIMARY KEY, TemplateCatalogueID varchar(50), TemplateFileName varchar(200), FolderId varchar(50),
  OrderID int, Remark varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_report_catalogue (
  ReportCatalogueID varchar(50) NOT NULL PRIMARY KEY, UpReportCatalogueID varchar(50), ReportCatalogueName varchar(200),
  OrderID int, Remark varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_report_file (
  ReportFileID varchar(50) NOT NULL PRIMARY KEY, ReportCatalogueID varchar(50), ReportFileName varchar(200), FolderId varchar(50),
  OrderID int, Remark varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);

-- What was drawn on a drawing when it was published: copies of the engineering data tables with the publish id.
CREATE TABLE IF NOT EXISTS ec_Archive_Pixel LIKE ec_enginedata_pixel;
CREATE TABLE IF NOT EXISTS ec_Archive_enginedata LIKE ec_enginedata;
CREATE TABLE IF NOT EXISTS ec_Archive_Property LIKE ec_enginedata_property;
CREATE TABLE IF NOT EXISTS ec_Archive_Rel LIKE ec_enginedata_rel;
ALTER TABLE ec_Archive_Pixel ADD COLUMN IF NOT EXISTS DrawingPublishID varchar(50) NOT NULL FIRST, DROP PRIMARY KEY, ADD PRIMARY KEY (DrawingPublishID, EngineDataPixelID);
ALTER TABLE ec_Archive_enginedata ADD COLUMN IF NOT EXISTS DrawingPublishID varchar(50) NOT NULL FIRST, DROP PRIMARY KEY, ADD PRIMARY KEY (DrawingPublishID, EngineDataID);
ALTER TABLE ec_Archive_Property ADD COLUMN IF NOT EXISTS DrawingPublishID varchar(50) NOT NULL FIRST, DROP PRIMARY KEY, ADD PRIMARY KEY (DrawingPublishID, EngineDataPropertyID);
ALTER TABLE ec_Archive_Rel ADD COLUMN IF NOT EXISTS DrawingPublishID varchar(50) NOT NULL FIRST, DROP PRIMARY KEY, ADD PRIMARY KEY (DrawingPublishID, EngineDataRelID);

CREATE TABLE IF NOT EXISTS ec_Panel (
  PanelID varchar(50) NOT NULL PRIMARY KEY, EngineerDataID varchar(50), Panel_Loc_ID varchar(50), systempanel varchar(50),
  OrderID int, Remarks varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_Panel_Strip (
  StripID varchar(50) NOT NULL PRIMARY KEY, PanelID varchar(50), StripName varchar(200), Panel_Strip_Seq int, IO_Type varchar(50),
  OrderID int, Remarks varchar(500), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_strip_panel (PanelID));
CREATE TABLE IF NOT EXISTS ec_Panel_Channel (
  ChannelID varchar(50) NOT NULL PRIMARY KEY, StripID varchar(50), ChannelName varchar(200), Channel_Seq int, OrderID int, Remarks varchar(500),
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_channel_strip (StripID));
CREATE TABLE IF NOT EXISTS ec_panel_strip_term (
  TermID varchar(50) NOT NULL PRIMARY KEY, StripID varchar(50), ChannelID varchar(50), Term_No varchar(100), Term_Seq int, OrderID int, Remarks varchar(500),
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_term_strip (StripID));
CREATE TABLE IF NOT EXISTS ec_Cable (
  CableID varchar(50) NOT NULL PRIMARY KEY, EngineerDataID varchar(50), PanelID varchar(50), PreAssignIOType varchar(50), Remarks varchar(500),
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_cable_eng (EngineerDataID));
CREATE TABLE IF NOT EXISTS ec_cable_set (
  CableSetID varchar(50) NOT NULL PRIMARY KEY, CableID varchar(50), CableSetName varchar(100), CableSetSeq int, IO_Type varchar(50), KEY ix_set_cable (CableID));
CREATE TABLE IF NOT EXISTS ec_cable_set_wire (
  WireID varchar(50) NOT NULL PRIMARY KEY, CableSetID varchar(50), CableID varchar(50), Wire_Tag varchar(100), Polarity varchar(50), WireSeq int, KEY ix_wire_cable (CableID));
CREATE TABLE IF NOT EXISTS ec_Wire_Terminal (
  WireTerminalID varchar(50) NOT NULL PRIMARY KEY, TermID varchar(50), WireID varchar(50), CableID varchar(50),
  CreateUserID varchar(50), CreateTime datetime, KEY ix_wt_term (TermID));
CREATE TABLE IF NOT EXISTS ec_Wire_Group_Template (
  WireGroupTemplateID varchar(50) NOT NULL PRIMARY KEY, TemplateName varchar(200), TemplateCode varchar(100), Remark varchar(500), OrderID int,
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);
CREATE TABLE IF NOT EXISTS ec_Wire_Group (
  Wire_Group_ID varchar(50) NOT NULL PRIMARY KEY, WireGroupTemplateID varchar(50), Status int, LinkedID varchar(50), ParentID varchar(50),
  Group_Name varchar(200), Group_Desc varchar(500), Group_Desc_EN varchar(500), IO_Type varchar(50), Signal_Group varchar(100), Signal_SeqNo varchar(50),
  PanelID varchar(50), StripID varchar(50), ChannelID varchar(50), Code varchar(100), Range_Min varchar(50), Range_Max varchar(50), Unit varchar(50),
  Alarm_LL varchar(50), Alarm_L varchar(50), Alarm_H varchar(50), Alarm_HH varchar(50), AL_GRP varchar(100), BL_GRP varchar(100), Time_Delay varchar(50),
  Supplier varchar(200), EquipName varchar(200), SENSOR_CODE varchar(100), VDR_Record varchar(50), SLD varchar(50), SHD varchar(50), Remarks varchar(500),
  ElecOnly varchar(50), CommunicationPoint varchar(50), ECC varchar(50), WCC varchar(50), BCC varchar(50), InOrOut varchar(50),
  WHConsole varchar(50), WHCPU varchar(50), ECRConsole varchar(50), ECRCPU varchar(50), ShipOfficeConsole varchar(50), ShipOfficeCPU varchar(50),
  SafetyProt varchar(50), CableName varchar(200), CableId varchar(50), DeleteFlg tinyint(1) NOT NULL DEFAULT 0, OrderID int,
  CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime, KEY ix_wg_channel (ChannelID));
CREATE TABLE IF NOT EXISTS ec_wire_group_propertyhis (
  WireGroupPropertyhisID varchar(50) NOT NULL PRIMARY KEY, WireGroupID varchar(50), PropertyName varchar(100),
  OldPropertyValue varchar(1000), NewPropertyValue varchar(1000), CreateUserID varchar(50), CreateTime datetime, KEY ix_his_wg (WireGroupID));
CREATE TABLE IF NOT EXISTS ec_wire_group_log (
  WireGroupLogID varchar(50) NOT NULL PRIMARY KEY, WireGroupID varchar(50), ActionID int, Remark varchar(2000),
  CreateUserID varchar(50), CreateTime datetime, KEY ix_log_wg (WireGroupID));
CREATE TABLE IF NOT EXISTS ec_wire_group_notice (
  WireGroupNoticeID varchar(50) NOT NULL PRIMARY KEY, WireGroupID varchar(50), ActionID int, CompanyID int, CheckFLG tinyint(1) NOT NULL DEFAULT 0,
  Remark varchar(2000), CreateUserID varchar(50), CreateTime datetime, UpdateUserID varchar(50), UpdateTime datetime);

