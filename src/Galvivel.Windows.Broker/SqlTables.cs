/*
 * Holds the SQLite CREATE TABLE statements for the broker's local database, each exposed as a
 * static string property or field. Nothing here runs SQL: callers read a string and execute it on
 * a connection. Every statement uses IF NOT EXISTS, so running the whole set at each start is
 * harmless. For the same reason, editing a column list here never changes a table that already
 * exists in a database file. Two members hold several statements in one string, so whatever runs
 * them must execute every statement, not only the first.
 */
namespace Galvivel.Windows.Broker
{
    /// <summary>
    /// Sqlite3
    /// 
    /// SQLite 关键词
    /// ABORT	AFTER	ANALYZE	ASC	ATTACH	BEFORE	BEGIN	BY
    /// CASCADE	CAST	COLUMNKEY	CONFLICT	DATABASE	DEFERRED	DESC	DETACH
    /// EACH	END	EXCLUSIVE	EXPLAIN	FAIL	FOR	GLOB	IGNORE
    /// IMMEDIATE	INITIALLY	INSTEAD	LIKE	MATCH	NO	PLAN	QUERY
    /// KEY	OF	OFFSET	PRAGMA	RAISE	RECURSIVE	REPLACE	RESTRICT
    /// ROW	TABLE	TEMP	TEMPORARY	THEN	TRIGGER	VACUUM	VIEW
    /// VIRTUAL	WITH	WITHOUT	
    /// </summary>
    public static class SqlTables
    {
        #region 离线数据表 2018年8月16日

        /// <summary>
        /// Builds offline_data, a single required text column with no primary key. Identical values
        /// can be stored any number of times, and SQLite tells rows apart only by their hidden
        /// rowid.
        /// </summary>
        public static string OfflineTable
        {
            get
            {
                // Because value is NOT NULL, an insert that passes a null value fails with a
                // constraint error instead of storing an empty row.
                return "CREATE TABLE IF NOT EXISTS offline_data (value text NOT NULL);";
            }
        }

        #endregion

        #region  智能柜本地版本号表 2018年8月17日

        /// <summary>
        /// Builds appversion, keyed on the pair (software_id, app_code). The same software_id may
        /// appear once for each distinct app_code.
        /// </summary>
        public static string VersionTable
        {
            get
            {
                // app_code is not declared NOT NULL. SQLite lets a non-integer primary key column
                // hold NULL and treats each NULL as distinct, so rows whose app_code is NULL are
                // not kept unique by this key. The integer columns such as force_update and
                // current_version hold plain numbers, because SQLite has no boolean type.
                return "CREATE TABLE IF NOT EXISTS appversion (software_id text NOT NULL,  software_name TEXT,  app_package_name TEXT,  webapp_url TEXT,  zip_path TEXT,  version TEXT,  version_id text,  force_update integer,  file_hash_code TEXT,  using_online_url integer,  current_version integer,  local_path TEXT, app_code TEXT, PRIMARY KEY (software_id,app_code));";
            }
        }

        #endregion

        #region 用户表 2018年8月18日

        /// <summary>
        /// Builds userinfo with one row per userName.
        /// </summary>
        public static string UserTable
        {
            get
            {
                // A second insert with an existing userName fails on the primary key unless the
                // statement uses OR REPLACE or OR IGNORE. password may be null.
                return "CREATE TABLE IF NOT EXISTS userinfo(userName text not null,password text,  PRIMARY KEY (userName));";

            }
        }

        #endregion

        #region app秘钥表 2018年8月24日

        /// <summary>
        /// Builds app_secretinfo, storing the RSA public key and AES key as text with one row per
        /// id.
        /// </summary>
        public static string SecretInfoTable
        {
            get
            {
                // id is the whole primary key, so each id keeps at most one key pair. Storing new
                // keys for an existing id needs an UPDATE or a replacing insert.
                return "CREATE TABLE IF NOT EXISTS app_secretinfo(id text not null,rsa_public_key text ,aes_key text,  PRIMARY KEY (id));";
            }
        }

        #endregion

        #region 产品 2018年8月25日

        /// <summary>
        /// Builds productinfo, keyed by id. Products are not ordered by insertion; orderNo is an
        /// ordinary integer column that a query has to sort on explicitly.
        /// </summary>
        public static string ProductTable
        {
            get
            {
                // needLogin and usingOnlineUrl are integer columns with no default, so they stay
                // NULL unless the insert supplies them.
                return "CREATE TABLE IF NOT EXISTS productinfo(id text not null,appClientCode text,productName text,productImage text,productType text,remark text,gateWayUrl text,homeSourcePackageId text,homeIndexUrl text,needLogin integer,usingOnlineUrl integer,webUrl text,orderNo integer,  PRIMARY KEY (id));";

            }
        }

        #endregion

        #region 变更信息表 2018年8月25日

        /// <summary>
        /// Builds the change-record table, where each row describes one data change with its table,
        /// node, version, report flag and retry count.
        /// </summary>
        public static string CreateBrokerNodeDbDataChangeInfo
        {
            get
            {
                // The three datetime defaults store the local time as text such as 2020-01-02
                // 03:04:05, and only when an INSERT leaves the column out. No trigger is declared,
                // so update_time does not change on UPDATE unless the statement sets it.
                // retry_times starts at 0 for new rows.
                return @"CREATE TABLE IF NOT EXISTS vd_broker_node_db_data_change_info (
		            id TEXT NOT NULL PRIMARY KEY,
		            execution_time datetime  default  (datetime(CURRENT_TIMESTAMP,'localtime')),
		            table_name TEXT,
		            node_db_version TEXT,
		            node TEXT,
		            create_time datetime  default  (datetime(CURRENT_TIMESTAMP,'localtime')),
		            change_data_info TEXT,
		            is_del INTEGER,
		            remark TEXT,
		            update_time datetime  default  (datetime(CURRENT_TIMESTAMP,'localtime')),
		            report_flag INTEGER,
		            data_version INTEGER,
	                change_type INTEGER,
                    retry_times inteager default 0,
                    error_msg text,
                    zip_file_path text,
                    transaction_id text
	            );";
            }
        }

        #endregion

        #region 信息上报失败表 2018年8月25日

        /// <summary>
        /// Builds the report-failure table, which repeats most change-record columns under the same
        /// id key.
        /// </summary>
        public static string CreateBrokerDbDataReportFailure
        {
            get
            {
                // Unlike the change-record table, no time column here has a default, so times
                // copied from a change row must be supplied or they stay NULL. This table has
                // report_type, defaulting to 0, and does not have zip_file_path or transaction_id.
                // A copy from one table to the other has to list its columns rather than rely on
                // matching column order.
                return @"CREATE TABLE  IF NOT EXISTS vd_broker_node_db_data_report_failure (
              id TEXT NOT NULL,
              execution_time datetime,
              table_name TEXT,
              node_db_version TEXT,
              node TEXT,
              create_time datetime,
              change_data_info TEXT,
              is_del INTEGER,
              remark TEXT,
              update_time dateime,
              report_flag INTEGER,
              data_version INTEGER,
              change_type INTEGER,
              retry_times inteager DEFAULT 0,
              error_msg text,
              report_type integer DEFAULT 0,
              PRIMARY KEY (id)
            );";
            }
        }

        #endregion

        #region 数据库升级历史记录表 2018年8月25日

        /// <summary>
        /// Builds the database upgrade history, one row per id with a version number and status.
        /// </summary>
        public static string DatabaseUpdateHistory
        {
            get
            {
                // create_time is declared INTEGER here, whereas most other tables use datetime
                // with a local-time text default. Values are only written if the insert supplies
                // them.
                return @"create table  IF NOT EXISTS  database_update_historty (
                id                   text                           not null,
                version_no           INTEGER,
                create_time          INTEGER,
                status               INTEGER,
                primary key (id)
                );";
            }
        }

        #endregion

        #region 执行方法SQL表 2018年8月25日

        /// <summary>
        /// Builds broker_execute_method_sql, where each row holds one SQL text with its parameters
        /// and type, linked to a method by method_id.
        /// </summary>
        public static string CreateBrokerExecuteMethodSql
        {
            get
            {
                return @"CREATE TABLE IF NOT EXISTS broker_execute_method_sql (
                  id varchar(50) NOT NULL,
                  method_id varchar(50),
                  execute_sql text,
                  sql_params text,
                  sql_type text,
                  show_order int,
                  is_del int DEFAULT 0,
                  create_time datetime DEFAULT (datetime(CURRENT_TIMESTAMP,'localtime')),
                  PRIMARY KEY (id),
                  FOREIGN KEY (method_id) REFERENCES broker_execute_method (id) ON DELETE NO ACTION ON UPDATE NO ACTION
                );";

            }
        }

        #endregion

        #region 表数据定义sql 2018年9月5日

        /// <summary>
        /// Holds the business tables in one string: organization, patient, retail, sales order,
        /// prescription and their detail tables.
        /// </summary>
        public static string DefaultTableSql
        {
            get
            {
                // SQLite accepts a foreign key that names a table created later, so statement
                // order matters only for readability. With foreign keys enforced, a child row
                // needs its parent row first, for example a patient before its retail or
                // prescription. Each statement has its own IF NOT EXISTS, so tables already
                // present are skipped while missing ones are still created. SQLite ignores the
                // (28,8) after real: amounts are stored as 8-byte floating point, so 0.1 plus 0.2
                // is not exactly 0.3. breath defaults to the text '0', not a number.
                return @"create table  IF NOT EXISTS organize
(
   id                   text not null,
   create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
   update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
   is_del               INTEGER                        default 0,
   remark               text,
   ca_organize_id       text,
   status               INTEGER,
   primary key (id)
);

create table IF NOT EXISTS patient (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
organize                 text,
ca_patient_id            text,
patient_name             text,
shorthand                text,
birthday             DATE,
sex                  INTEGER,
phone                    text,
home_address             text,
id_card_no               text,
agency                   text,
folk                     text,
validitytime             text,
finger_print         INTEGER,
device_type          INTEGER,
hrss_card_no             text,
hrss_card_exp_date       text,
hrss_card_id             text,
hrss_area_code           text,
sickness_history         text,
allergy_history          text,
primary key (id),
foreign key (organize)
      references organize (id)
);
create table IF NOT EXISTS retail (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
organize                 text,
patient                  text,
doctor                   text,
retail_date          datetime                    not null,
receiveble_cost      real(28,8)                   default 0,
paid_cost            real(28,8)                   default 0,
debt_cost            real(28,8)                   default 0,
outpatient_no            text                    not null,
discount             real(28,8)                   default 0,
status               INTEGER,
primary key (id),
foreign key (patient)
      references patient (id) 
);
create table IF NOT EXISTS retail_info (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
retail                   text,
spu                      text,
order_num            INTEGER                        not null,
quantity             real(28,8)                   default 0.00,
unit                     text,
unit_type                text,
usages                   text,
frequency                text,
dosage               real(28,8),
dosage_unit              text,
unit_price           real(28,8)                   default 0,
primary key (id),
foreign key (retail)
      references retail (id) 
);
create table IF NOT EXISTS sales_order (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
organize                 text,
patient                  text,
doctor                   text,
order_date           datetime,
order_no                 text,
total_amount         real(28,8),
total_discount       real(28,8),
total_sales          real(28,8),
order_discount_ratio real(28,8),
order_discount_amount real(28,8),
order_amount         real(28,8),
paid_cost            real(28,8),
debt_cost            real(28,8),
producer_doctor          text,
sales_doctor             text,
source_type          INTEGER,
source_id                text,
buying_price         real(28,8),
primary key (id) 
foreign key (patient)
      references patient (id) 
);
create table IF NOT EXISTS sales_order_info (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
sales_order              text,
source_type          INTEGER,
source_id                text,
spu                      text,
amount               real(28,8),
unit_price           real(28,8),
discount_ratio       real(28,8),
discount_cost        real(28,8),
sale_amount          real(28,8),
primary key (id),
foreign key (sales_order)
      references sales_order (id) 
);
create table IF NOT EXISTS prescription (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
prescription_type     integer                       default 1,
remark                   text,
organize                 text,
patient                  text,
doctor                   text,
registration             text,
diagnosis_date       datetime,
outpatient_no            text,
receiveble_cost      real(28,8)                   default 0,
paid_cost            real(28,8)                   default 0,
debt_cost            real(28,8)                   default 0,
status               INTEGER,
cancel_reason            text,
cancel_date          datetime,
primary key (id),
 
foreign key (patient)
      references patient (id) 
);
create table IF NOT EXISTS prescription_medical_record (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
prescription             text,
medical_record_description     text,
primary key (id),
foreign key (prescription)
      references prescription (id)
);
create table IF NOT EXISTS prescription_medical_record_file (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
prescription_medical_record     text,
file_path                text,
primary key (id),
foreign key (prescription_medical_record)
      references prescription_medical_record (id)
);
create table IF NOT EXISTS prescription_chief_complaint_physical_exam_diagnosis (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
prescription             text,
patients_complaint       text,
current_ill              text,
systolic_pressure        text,
diastolic_pressure       text,
pulse                    text,
blood_glucose            text,
breath                   text                     default '0',
height                   text,
temperature              text,
weight                   text,
exam_other               text,
visit_status         INTEGER,
diagnosis_result         text,
primary key (id),
foreign key (prescription)
      references prescription (id)
);
create table IF NOT EXISTS prescription_info (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
commodity_type       integer,
commodity_name       text,
remark                   text,
prescription             text,
spu                      text,
group_no             INTEGER,
order_num            INTEGER                        not null,
quantity             real(28,8)                   default 0.00,
unit                     text,
unit_type                text,
usages                   text,
frequency                text,
dosage               real(28,8),
dosage_unit              text,
unit_price           real(28,8)                   default 0,
primary key (id),
foreign key (prescription)
      references prescription (id)
);
create table IF NOT EXISTS prescription_template_doctor_order (
id                       text                    not null,
create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
is_del               INTEGER                        default 0,
remark                   text,
prescription_template     text,
group_no             INTEGER,
order_num            INTEGER,
docter_order             text,
primary key (id),
foreign key (prescription_template)
      references prescription_template (id)
);
 create table IF NOT EXISTS  prescription_doctor_order
(
   id                   text not null,
   create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
   update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
   is_del               INTEGER,
   remark               text,
   prescription         text,
   group_no             INTEGER,
   order_num            INTEGER,
   docter_order         text,
   primary key (id),
   foreign key (prescription) 
      references prescription (id)
);
";
            }
        }
        #endregion

        #region 问卷表 2018年10月23日

        /// <summary>
        /// Builds behaviorreport, a keyless log of behavior entries with an integer report_date, so
        /// duplicate rows are accepted.
        /// </summary>
        public static string BehaviorReportSql
        {
            get
            {
                // No column is NOT NULL, so an insert may leave any field NULL.
                return "CREATE TABLE IF NOT EXISTS behaviorreport( behavior text,report_date integer,caid text,from_type text); ";
            }
        }
        #endregion

        #region 发送给客户端需要保存到本地数据表 2018年11月07日
        /// <summary>
        /// Builds business_msg_record, where each row holds one message tied to a business data id
        /// and an organization id.
        /// </summary>
        public static string BusinessMsgRecord
        {
            get
            {
                // is_del starts at 0 and the time columns fill with local time on insert. flag has
                // no default and stays NULL unless it is set.
                return @"create table IF NOT EXISTS business_msg_record
            (
               id                       text not null,
               create_time          datetime  default  (datetime(CURRENT_TIMESTAMP,'localtime')),
               update_time          datetime default  (datetime(CURRENT_TIMESTAMP,'localtime')),
               is_del               INTEGER default 0,
               remark                   text,
               business_msg_record_type     text,
               business_data_id         text,
               msg                      text,
               flag                 INTEGER ,
               ca_organize_id           text,
               primary key (id)
            );";
            }
        }
        #endregion

        #region 本地节点库最新数据版本号表 2018年11月07日
        /// <summary>
        /// Builds localNodeDataVersion, which holds one data version number per id.
        /// </summary>
        public static string LocalNodeDbDataVersion
        {
            get
            {
                // dataVersion defaults to 0, so a row inserted with only an id starts at version
                // 0.
                return "create table IF NOT EXISTS localNodeDataVersion( id text not null,dataVersion INTEGER default 0, primary key (id)); ";
            }
        }
        #endregion

        /// <summary>
        /// Builds operate_log, where each row, keyed by sn, records a command's input, result and
        /// start and end times.
        /// </summary>
        public static string OperateLogTable
        {
            get
            {
                // uploadFlag defaults to 0 on insert. startTime and endTime are integers and are
                // only set when the insert or a later update provides them. Reusing an sn fails on
                // the primary key.
                return "CREATE TABLE IF NOT EXISTS operate_log ( sn TEXT not null, executeData TEXT, uploadFlag INTEGER DEFAULT 0, endTime INTEGER, startTime INTEGER, resultData TEXT, command TEXT, h5PackageName TEXT, h5Ver TEXT,PRIMARY KEY (sn));";

            }
        }

        /// <summary>
        /// 备份数据库记录表
        /// </summary>
        public static string BackupDatabaseRecordTable
        {
            // Builds backup_database_record, one row per backup with the local zip path and the
            // remote file path.
            get
            {
                // report_type defaults to 0 and both time columns default to local time at insert.
                // update_time keeps its insert value unless an UPDATE sets it.
                return "create table IF NOT EXISTS backup_database_record(id text not null,create_time datetime default (datetime(CURRENT_TIMESTAMP,'localtime')),update_time datetime default (datetime(CURRENT_TIMESTAMP,'localtime')),report_type integer DEFAULT 0,zip_file_path TEXT,oss_file_path TEXT,primary key (id));";
            }
        }
        
        /// <summary>
        /// Holds two statements in one string, so both must be executed: customSetting keyed by
        /// code, and app_cache keyed by key with is_remain defaulting to 0. Writing an existing
        /// code or key needs an UPDATE or a replacing insert.
        /// </summary>
        public static readonly string CustomSetting = @"CREATE TABLE IF NOT EXISTS customSetting(code text,value text, PRIMARY KEY (code));
CREATE TABLE IF NOT EXISTS app_cache(key text,value text,is_remain integer default 0, PRIMARY KEY (key));
";

        /// <summary>
        /// Builds conn_item, holding one connection string and an integer provider per id. SQLite
        /// has no boolean type, so is_remote gets numeric affinity and holds values such as 0 and
        /// 1.
        /// </summary>
        public static readonly string ConnConfig = @"CREATE TABLE if not exists conn_item(id text NOT NULL ,client_id text NOT NULL  ,is_remote boolean ,db_connstr text  ,db_provider integer NOT NULL ,primary key (id));";

        /// <summary>
        /// Builds sys_log. create_time is NOT NULL with no default, so every insert must pass a
        /// time or it fails. log_level is also required.
        /// </summary>
        public static readonly string LogData = @"CREATE TABLE if not exists sys_log(id text NOT NULL ,log_level text NOT NULL  ,create_time datetime NOT NULL  ,message text NULL  ,primary key (id)  );";

        /// <summary>
        /// Builds sync_item. Besides id, the columns name, sync_time, sync_direction, is_enable,
        /// interval and children_string are NOT NULL with no default, so an insert must give all of
        /// them. The pre, final and update SQL columns may be left NULL.
        /// </summary>
        public static readonly string SyncItem = @"CREATE TABLE if not exists sync_item(id text NOT NULL ,name text NOT NULL  ,sync_time datetime NOT NULL  ,desc text NULL  ,sync_direction text NOT NULL  ,is_enable boolean NOT NULL  ,interval integer NOT NULL  ,pre_sql text NULL  ,final_sql text NULL  ,update_sql text NULL  ,children_string text NOT NULL   ,primary key (id)  );";

        /// <summary>
        /// Builds vd_broker_node, one row per node keyed by id. is_center and is_del default to 0,
        /// and the descriptive and account columns default to NULL.
        /// </summary>
        public static readonly string BrokerNode = @"CREATE TABLE  IF NOT EXISTS vd_broker_node (
  id TEXT NOT NULL,
  create_time datetime default  (datetime(CURRENT_TIMESTAMP,'localtime')),
  update_time datetime default  (datetime(CURRENT_TIMESTAMP,'localtime')),
  is_del INTEGER DEFAULT 0,
  node_no TEXT DEFAULT NULL,
  node_name TEXT DEFAULT NULL,
  node_cc_account TEXT DEFAULT NULL,
  node_cc_pwd TEXT DEFAULT NULL,
  remark TEXT DEFAULT NULL,
  is_center INTEGER DEFAULT 0,
  device_unique_id TEXT DEFAULT NULL,
  PRIMARY KEY (id)
);";



        /// <summary>
        /// Builds short_video, a keyless record of video watch events with integer times and flags.
        /// Repeated identical rows are kept, and every column may be NULL.
        /// </summary>
        public static string ShortVideosTable = "CREATE TABLE IF NOT EXISTS short_video(video_id text,start_time integer,end_time integer,is_forward integer,is_leave_active integer,leave_video_time integer,report_date integer );";

        /// <summary>
        /// 版本信息表
        /// </summary>
        public static readonly string BrokerDbVersion = @"create table IF NOT EXISTS vd_broker_node_db_version (
        id                       text                    not null,
        create_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
        update_time          datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
        is_del               INTEGER                        default 0,
        node_db                  text,
        version_no               text,
        version_sort         INTEGER,
        is_current_version   INTEGER                        default 0,
        is_need_application_update INTEGER                        default 1,
        remark                   text,
        base_version_datalist       text,
        structure_dtos       text,
        updateinfo_dtos       text,
        is_update_success    INTEGER,
        is_base_version      INTEGER                        default 0,
        primary key (id) 
        );";


        /// <summary>
        /// 节点数据表
        /// </summary>
        public static readonly string BrokerNodeDb = @"CREATE TABLE IF NOT EXISTS vd_broker_node_db (
          id TEXT NOT NULL,
          create_time datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
          update_time datetime                     default  (datetime(CURRENT_TIMESTAMP,'localtime')),
          is_del INTEGER                        default 0,
          data_owner_org TEXT DEFAULT NULL,
          remark TEXT DEFAULT NULL,
          name TEXT DEFAULT NULL,
          PRIMARY KEY (id)
        );";

    }
}
