-- 数据库升级记录
CREATE TABLE IF NOT EXISTS `base_database_version` (
  `id` varchar(32) NOT NULL,
  `version` varchar(50) NOT NULL,
  `file_name` varchar(100) NOT NULL,
  `status` int NOT NULL COMMENT '2：已执行',
  `version_time` datetime NULL,
  `remark` varchar(200) NULL,
  `is_del` tinyint NOT NULL DEFAULT 0,
  `create_time` datetime NOT NULL,
  `update_time` datetime NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
