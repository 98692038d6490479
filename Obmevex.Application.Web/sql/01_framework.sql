-- Program B (obmevex_web): the framework tables that the login, the log filter and the
-- Base / Organization / IM / WorkFlow modules use, and the first user to log in with.
-- Loaded by scripts/db.sh (and so by Obmevex.Application.Web/run.sh) in file-name order.

CREATE TABLE IF NOT EXISTS lr_base_company (
  F_CompanyId varchar(50) NOT NULL PRIMARY KEY,
  F_ParentId varchar(50) DEFAULT '0',
  F_EnCode varchar(50),
  F_FullName varchar(200),
  F_SortCode int,
  F_DeleteMark int DEFAULT 0,
  F_EnabledMark int DEFAULT 1
);

CREATE TABLE IF NOT EXISTS lr_base_user (
  F_UserId varchar(50) NOT NULL PRIMARY KEY,
  F_Account varchar(50) NOT NULL,
  F_Password varchar(50),
  F_RealName varchar(50),
  F_CompanyId varchar(50),
  F_DepartmentId varchar(50),
  F_OpenId varchar(100),
  F_EnabledMark int DEFAULT 1,
  F_DeleteMark int DEFAULT 0,
  F_CreateDate datetime,
  PasswordUpdateTime datetime,
  UNIQUE KEY ix_user_account (F_Account)
);

CREATE TABLE IF NOT EXISTS lr_base_post (
  F_PostId varchar(50) NOT NULL PRIMARY KEY,
  F_ParentId varchar(50) DEFAULT '0',
  F_Name varchar(200),
  F_EnCode varchar(50),
  F_CompanyId varchar(50),
  F_DepartmentId varchar(50),
  ProjectId varchar(50),
  F_Description varchar(500),
  F_DeleteMark int DEFAULT 0,
  F_CreateDate datetime,
  F_CreateUserId varchar(50),
  F_CreateUserName varchar(50),
  F_ModifyDate datetime,
  F_ModifyUserId varchar(50),
  F_ModifyUserName varchar(50)
);

CREATE TABLE IF NOT EXISTS lr_base_role (
  F_RoleId varchar(50) NOT NULL PRIMARY KEY,
  F_EnCode varchar(50),
  F_FullName varchar(200),
  F_Description varchar(500),
  ProjectId varchar(50),
  F_DeleteMark int DEFAULT 0,
  F_EnabledMark int DEFAULT 1,
  F_CreateDate datetime
);

CREATE TABLE IF NOT EXISTS lr_base_userrelation (
  F_UserRelationId varchar(50) NOT NULL PRIMARY KEY,
  F_UserId varchar(50),
  F_Category int,
  F_ObjectId varchar(50),
  ProjectId varchar(50),
  F_CreateDate datetime
);

CREATE TABLE IF NOT EXISTS lr_base_authorize (
  F_AuthorizeId varchar(50) NOT NULL PRIMARY KEY,
  F_ObjectType int,
  F_ObjectId varchar(50),
  F_ItemType int,
  F_ItemId varchar(50),
  F_CreateDate datetime,
  F_CreateUserId varchar(50),
  F_CreateUserName varchar(50)
);

CREATE TABLE IF NOT EXISTS lr_base_annexesfile (
  F_Id varchar(50) NOT NULL PRIMARY KEY,
  F_FolderId varchar(100),
  F_FileName varchar(500),
  F_FilePath varchar(1000),
  F_FileSize varchar(50),
  F_FileExtensions varchar(50),
  F_FileType varchar(50),
  F_CreateDate datetime,
  F_CreateUserId varchar(50),
  F_CreateUserName varchar(50),
  KEY ix_annexes_folder (F_FolderId)
);

CREATE TABLE IF NOT EXISTS lr_base_dataitem (
  F_ItemId varchar(50) NOT NULL PRIMARY KEY,
  F_ItemCode varchar(100),
  F_ItemName varchar(200),
  F_DeleteMark int DEFAULT 0,
  F_EnabledMark int DEFAULT 1
);

CREATE TABLE IF NOT EXISTS lr_base_dataitemdetail (
  F_ItemDetailId varchar(50) NOT NULL PRIMARY KEY,
  F_ItemId varchar(50),
  F_ParentId varchar(50) DEFAULT '0',
  F_ItemName varchar(200),
  F_ItemValue varchar(200),
  F_SortCode int,
  F_DeleteMark int DEFAULT 0,
  F_EnabledMark int DEFAULT 1
);

CREATE TABLE IF NOT EXISTS lr_base_log (
  F_LogId varchar(50) NOT NULL PRIMARY KEY,
  F_CategoryId int,
  F_OperateTypeId varchar(50),
  F_OperateType varchar(50),
  F_OperateAccount varchar(100),
  F_OperateUserId varchar(50),
  F_OperateTime datetime,
  F_IPAddress varchar(50),
  F_Module varchar(100),
  F_ExecuteResult int,
  F_ExecuteResultJson text,
  F_SourceObjectId varchar(100),
  F_SourceContentJson text
);

CREATE TABLE IF NOT EXISTS lr_im_msg (
  F_MsgId varchar(50) NOT NULL PRIMARY KEY,
  F_SendUserId varchar(50),
  F_RecvUserId varchar(50),
  F_Content text,
  ProjectId varchar(50),
  F_IsRead int DEFAULT 0,
  F_CreateDate datetime
);

CREATE TABLE IF NOT EXISTS lr_nwf_process (
  F_Id varchar(50) NOT NULL PRIMARY KEY,
  F_SchemeCode varchar(50),
  F_SchemeName varchar(200),
  F_Title varchar(200),
  ProjectId varchar(50),
  F_EnabledMark int DEFAULT 1,
  F_IsFinished int DEFAULT 0,
  F_CreateDate datetime,
  F_CreateUserId varchar(50),
  F_CreateUserName varchar(50)
);

CREATE TABLE IF NOT EXISTS lr_nwf_task (
  F_Id varchar(50) NOT NULL PRIMARY KEY,
  F_ProcessId varchar(50),
  F_UserId varchar(50),
  F_Type int,
  F_IsFinished int DEFAULT 0
);

-- Call counts and mean times per Web API action (LogActionFilter, ec_ActionEntity).
CREATE TABLE IF NOT EXISTS ec_Action (
  ActionID varchar(50) NOT NULL PRIMARY KEY,
  ControllerName varchar(100),
  ActionName varchar(100),
  Count int DEFAULT 0,
  MeanTime bigint DEFAULT 0,
  CreateTime datetime,
  UpdateTime datetime,
  KEY ix_action_name (ControllerName, ActionName)
);

-- The first company and user: account admin, password 000000 (the InitialPassword setting);
-- F_Password is MD5 of the password, as LoginApi sends it on. PasswordUpdateTime NULL = first login.
INSERT IGNORE INTO lr_base_company (F_CompanyId, F_ParentId, F_EnCode, F_FullName, F_SortCode, F_DeleteMark, F_EnabledMark)
VALUES ('c0000000-0000-0000-0000-000000000001', '0', '01', '电气设计公司', 1, 0, 1);
INSERT IGNORE INTO lr_base_user (F_UserId, F_Account, F_Password, F_RealName, F_CompanyId, F_EnabledMark, F_DeleteMark, F_CreateDate)
VALUES ('u0000000-0000-0000-0000-000000000001', 'admin', MD5('000000'), '管理员', 'c0000000-0000-0000-0000-000000000001', 1, 0, NOW());

-- The default project role (ProjectId 'DefaultRole', see TableCode.DefaultRole) with admin as its user:
-- a new project gets a copy of it, its users and its resources (ec_projectController.CopyRole).
INSERT IGNORE INTO lr_base_role (F_RoleId, F_EnCode, F_FullName, ProjectId, F_DeleteMark, F_EnabledMark, F_CreateDate)
VALUES ('r0000000-0000-0000-0000-000000000001', 'ProjectMember', '项目成员', 'DefaultRole', 0, 1, NOW());
INSERT IGNORE INTO lr_base_userrelation (F_UserRelationId, F_UserId, F_Category, F_ObjectId, ProjectId, F_CreateDate)
VALUES ('ur000000-0000-0000-0000-000000000001', 'u0000000-0000-0000-0000-000000000001', 1, 'r0000000-0000-0000-0000-000000000001', 'DefaultRole', NOW());
