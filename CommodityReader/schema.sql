-- The reader's database: content groups (hubs), data sources, topics, stocks with their display
-- tags, and the agent status that each reader instance reports.
CREATE TABLE IF NOT EXISTS `sr_users_hub` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `hub_name` VARCHAR(100) NOT NULL UNIQUE
);

CREATE TABLE IF NOT EXISTS `data_source` (
  `ID` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `name` VARCHAR(100) NOT NULL,
  `provider` VARCHAR(100) NOT NULL,
  `type` VARCHAR(30) NOT NULL,
  `url` VARCHAR(255) NULL,
  `hubID` INT NULL
);

CREATE TABLE IF NOT EXISTS `stock_topic` (
  `ID` INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `market` VARCHAR(100) NOT NULL,
  `enabled` TINYINT(1) NOT NULL DEFAULT 1,
  `sourceID` INT NOT NULL,
  `hubID` INT NULL,
  `broadcastName` VARCHAR(100) NULL
);

CREATE TABLE IF NOT EXISTS `stock` (
  `ID` INT UNSIGNED NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `name` VARCHAR(200) NOT NULL,
  `topicID` INT UNSIGNED NOT NULL,
  `datafeedChar` VARCHAR(40) NULL,
  `symbol` VARCHAR(40) NOT NULL,
  `output` TINYINT(1) NOT NULL DEFAULT 1,
  `volume` INT UNSIGNED NULL,
  `priceChange` DOUBLE NULL,
  `price` DOUBLE NULL,
  `lastTrade` DATETIME NULL,
  FOREIGN KEY (`topicID`) REFERENCES `stock_topic` (`ID`) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS `stock_tag` (
  `stockID` INT UNSIGNED NOT NULL,
  `key` VARCHAR(50) NOT NULL,
  `value` VARCHAR(255) NULL,
  `type` VARCHAR(20) NOT NULL,
  PRIMARY KEY (`stockID`, `key`),
  FOREIGN KEY (`stockID`) REFERENCES `stock` (`ID`) ON DELETE CASCADE
);

CREATE TABLE IF NOT EXISTS `agent_status` (
  `instanceName` VARCHAR(100) NOT NULL,
  `agentType` VARCHAR(50) NOT NULL,
  `ok` TINYINT(1) NOT NULL,
  `active` TINYINT(1) NOT NULL,
  `message` VARCHAR(255) NULL,
  `secondsLeft` INT NOT NULL,
  `updated` DATETIME NOT NULL,
  PRIMARY KEY (`instanceName`, `agentType`)
);
