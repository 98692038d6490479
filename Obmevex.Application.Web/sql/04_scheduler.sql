-- Program B (obmevex_web): the scheduled jobs that BaseScheduler.Start() (Obmevex.Application.Scheduler) reads at start.
-- A row whose RUNSTATUS is 'running' runs the public parameterless Execute() of TASKCLASS
-- (a class of the Obmevex.Application.TwoDevelopment assembly) on the Quartz cron CROMEXPRESS.

CREATE TABLE IF NOT EXISTS Job_Schedule (
  ID varchar(50) NOT NULL PRIMARY KEY,
  JOBNAME varchar(100) NOT NULL,
  JOBGROUP varchar(100) NOT NULL,
  RUNSTATUS varchar(20),
  CROMEXPRESS varchar(100),
  ALIASNAME varchar(100),
  TASKCLASS varchar(200),
  DESCRIPTION varchar(500)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The nightly backup of every project (ProjectBakupJob, with BackupTable's tables).
INSERT IGNORE INTO Job_Schedule (ID, JOBNAME, JOBGROUP, RUNSTATUS, CROMEXPRESS, ALIASNAME, TASKCLASS, DESCRIPTION)
VALUES ('6F3C2A1E-0B7D-4C52-9E1A-3D8B5F0C7A41', 'ProjectBakupJob', 'System', 'running', '0 0 2 * * ?', '项目备份',
        'Obmevex.Application.Web.Common.ProjectBakupJob', '每天 02:00 备份全部项目（库表与附件打包为 zip）');
