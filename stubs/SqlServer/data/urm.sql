-- Sample data for part 004 (AdminReportProvider): report assemblies, their groups and types, write access, user profiles.
CREATE TABLE URM_ObjectGroup (ObjectGroup_ID smallint PRIMARY KEY, ObjectGroupName nvarchar(100));
INSERT INTO URM_ObjectGroup VALUES (1, 'Sales'), (2, 'Equipment'), (3, 'Administration');

CREATE TABLE URM_ObjectType (ObjectType_ID tinyint PRIMARY KEY, ObjectTypeName nvarchar(100));
INSERT INTO URM_ObjectType VALUES (1, 'Report'), (2, 'Common assembly');

CREATE TABLE URM_Object (
  Object_ID integer PRIMARY KEY,
  ObjectName nvarchar(200), ObjectShortName nvarchar(100), ObjectLibrary nvarchar(200),
  ObjectData varbinary, ObjectConfig nvarchar(4000),
  ObjectGroup_ID smallint, ObjectType_ID tinyint, IsActive bit, ObjectVersion nvarchar(50),
  ObjectTypeLibrary nvarchar(50), IsAdminToolReport bit);
INSERT INTO URM_Object VALUES
  (101, 'RPTC analysis', 'RPTC', 'RPTCAnalysis.dll', NULL, '<Report Id="101" />', 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0),
  (102, 'AU pivot report', 'AU pivot', 'allerelAUPivotReport.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0),
  (103, 'M1M2 on trade', 'M1M2', 'allerelM1M2OnTrade.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0),
  (104, 'POC mapping data', 'POC mapping', 'wccppocmappingdata.dll', NULL, NULL, 2, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0),
  (105, 'RPI', 'RPI', 'Ixvonex.Reports.RPI.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0),
  (106, 'PTRW prices', 'PTRW', 'SyraRix.Reports.PTRWprices.dll', NULL, NULL, 1, 1, 0, '1.0.0.0', 'NETDLLMODULE', 0),
  (107, 'Summary', 'Summary', 'jalsaLix.dll', NULL, NULL, 3, 1, 1, '1.0.0.0', 'NETDLLMODULE', 1),
  (201, 'Report framework', 'Framework', 'Ixvonex.Reports.BaseReportControl.dll', NULL, NULL, 3, 2, 1, '1.0.0.0', 'NETDLLMODULE', 0);

-- Write access per login ('*' = every login).
CREATE TABLE URM_UserAccess (Login nvarchar(100), Object_ID int, CanWrite bit);
INSERT INTO URM_UserAccess VALUES ('*', 101, 1), ('*', 102, 0), ('admin', 102, 1);

-- Report settings XML per login (spDW_UserProfileget / spDW_UserProfilePut).
CREATE TABLE UserProfile (Login nvarchar(100) PRIMARY KEY, XML nvarchar(4000));
INSERT INTO UserProfile VALUES ('admin', '<?xml version="1.0" encoding="utf-8" ?><Reports><Report_101 /></Reports>');
