-- m-shop 会员中心的数据库（MariaDB）
CREATE TABLE UserInfo (
  Uid int AUTO_INCREMENT PRIMARY KEY,
  UserName varchar(50) NOT NULL UNIQUE,
  Upwd varchar(50) NOT NULL,
  Mail varchar(100) NOT NULL DEFAULT '',
  NikName varchar(50) NOT NULL DEFAULT '',
  HeadFlag varchar(10) NOT NULL DEFAULT '21',
  Birthday varchar(20) NOT NULL DEFAULT '',
  Mobile varchar(20) NOT NULL DEFAULT '',
  Sex varchar(2) NOT NULL DEFAULT '男',
  Points decimal(18,2) NOT NULL DEFAULT 0,
  Money decimal(18,2) NOT NULL DEFAULT 0,
  IsJifo tinyint(1) NOT NULL DEFAULT 0,
  proSc varchar(1000) NOT NULL DEFAULT ','
);
CREATE TABLE BaseTable (
  BaseNo varchar(10) PRIMARY KEY,
  BaseName varchar(50) NOT NULL,
  BaseType varchar(10) NOT NULL,
  BaseMemo varchar(50) NOT NULL DEFAULT ''
);
CREATE TABLE Addr (
  Aid int AUTO_INCREMENT PRIMARY KEY,
  UserId int NOT NULL,
  AUserName varchar(50) NOT NULL,
  Atel varchar(30) NOT NULL DEFAULT '',
  Amobile varchar(30) NOT NULL,
  Acode varchar(10) NOT NULL DEFAULT '',
  Asheng varchar(50) NOT NULL DEFAULT '',
  Acity varchar(50) NOT NULL DEFAULT '',
  Aadd varchar(200) NOT NULL,
  blDefault tinyint(1) NOT NULL DEFAULT 0
);
CREATE TABLE proInfo (
  Uid int AUTO_INCREMENT PRIMARY KEY,
  proTitle varchar(200) NOT NULL,
  oldPrice decimal(18,2) NOT NULL DEFAULT 0,
  Integral decimal(18,2) NOT NULL DEFAULT 0,
  Sort int NOT NULL DEFAULT 0
);
CREATE TABLE shopCart (
  Sid int AUTO_INCREMENT PRIMARY KEY,
  shopNo varchar(50) NOT NULL DEFAULT '',
  UserId int NOT NULL,
  UserName varchar(50) NOT NULL DEFAULT '',
  ShouldPrice decimal(18,2) NOT NULL DEFAULT 0,
  YfPrice decimal(18,2) NOT NULL DEFAULT 0,
  SfPrice decimal(18,2) NOT NULL DEFAULT 0,
  YunFei decimal(18,2) NOT NULL DEFAULT 0,
  shopStatus varchar(10) NOT NULL DEFAULT '1',
  AddrId int NOT NULL DEFAULT 0,
  EndTime datetime NULL,
  ShopTime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE detailCart (
  Sid int AUTO_INCREMENT PRIMARY KEY,
  shopId int NOT NULL,
  proId int NOT NULL,
  buyNum int NOT NULL DEFAULT 1,
  buyPrice decimal(18,2) NOT NULL DEFAULT 0
);
CREATE TABLE shopCoupon (
  Cid int AUTO_INCREMENT PRIMARY KEY,
  CouponName varchar(100) NOT NULL,
  CouponType int NOT NULL DEFAULT 1,
  FaceValue decimal(18,2) NOT NULL DEFAULT 0,
  CountInt int NOT NULL DEFAULT 0,
  UsedInt int NOT NULL DEFAULT 0,
  byNum int NOT NULL DEFAULT 0,
  buyInt decimal(18,2) NOT NULL DEFAULT 0,
  Noprefix varchar(20) NOT NULL DEFAULT '',
  BeganNum int NOT NULL DEFAULT 0,
  EndNum int NOT NULL DEFAULT 0,
  beizhu varchar(200) NOT NULL DEFAULT '',
  isShow tinyint(1) NOT NULL DEFAULT 1,
  EndTime datetime NOT NULL,
  upTime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ShopTime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE CouponType (
  CpId int NOT NULL,
  reachInt decimal(18,2) NOT NULL,
  reduceInt decimal(18,2) NOT NULL
);
CREATE TABLE detailCoupon (
  Did int AUTO_INCREMENT PRIMARY KEY,
  CpId int NOT NULL,
  DCode varchar(50) NOT NULL UNIQUE,
  UserId int NOT NULL DEFAULT 0,
  UserName varchar(50) NOT NULL DEFAULT '',
  Cstatus tinyint(1) NOT NULL DEFAULT 0,
  surplus decimal(18,2) NOT NULL DEFAULT -1.00,
  BuyTime datetime NULL,
  useTime datetime NULL
);
CREATE TABLE useInt (
  Uid int AUTO_INCREMENT PRIMARY KEY,
  UserId int NOT NULL,
  UserName varchar(50) NOT NULL DEFAULT '',
  ExcId int NOT NULL,
  Money decimal(18,2) NOT NULL DEFAULT 0,
  beizhu varchar(200) NOT NULL DEFAULT '',
  Utime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Integral (
  Uid int AUTO_INCREMENT PRIMARY KEY,
  UserId int NOT NULL,
  UserName varchar(50) NOT NULL DEFAULT '',
  Money decimal(18,2) NOT NULL DEFAULT 0,
  beizhu varchar(200) NOT NULL DEFAULT '',
  Ptime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Prepaid (
  Uid int AUTO_INCREMENT PRIMARY KEY,
  UserId int NOT NULL,
  UserName varchar(50) NOT NULL DEFAULT '',
  Money decimal(18,2) NOT NULL DEFAULT 0,
  beizhu varchar(200) NOT NULL DEFAULT '',
  Ptime datetime NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE Jifo (
  jfId int AUTO_INCREMENT PRIMARY KEY,
  UserId int NOT NULL,
  Mail varchar(100) NOT NULL,
  Jifo varchar(50) NOT NULL,
  blForget tinyint(1) NOT NULL DEFAULT 0
);
CREATE TABLE OnlinePay (
  payNo varchar(100) NOT NULL,
  payId varchar(50) NOT NULL,
  payPwd varchar(100) NOT NULL
);
CREATE TABLE peiSong (
  ComName int NOT NULL,
  provinceName varchar(50) NOT NULL,
  Pmoney decimal(18,2) NOT NULL DEFAULT 0
);
CREATE TABLE webBase (
  FromEmailAddrdss varchar(100) NOT NULL,
  FromEMailUserName varchar(50) NOT NULL,
  FromEMailUserPsw varchar(50) NOT NULL,
  EMailServerAddress varchar(100) NOT NULL,
  toMailFize text NOT NULL,
  NoFreight decimal(18,2) NOT NULL DEFAULT 0
);

INSERT INTO BaseTable (BaseNo, BaseName, BaseType, BaseMemo) VALUES
('1', '未付款', '05', ''), ('2', '已付款', '05', ''), ('3', '已发货', '05', ''), ('4', '已收货', '05', ''),
('11', '普通快递', '08', ''), ('12', 'EMS', '08', ''),
('21', '普通会员', '01', '1.00'), ('22', 'VIP会员', '01', '0.90');
INSERT INTO peiSong (ComName, provinceName, Pmoney) VALUES (11, '广东省', 10.00), (12, '广东省', 20.00);
INSERT INTO webBase VALUES ('service@shop.example', 'service', 'service', '127.0.0.1',
'<p>{NikName}（{username}）您好：</p><p>请点击下面的链接激活您的登录邮箱：</p><p><a href="{url}">{url}</a></p><p>{timenow}</p>', 200.00);
