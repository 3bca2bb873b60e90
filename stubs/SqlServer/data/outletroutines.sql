-- Sample data for part 002 (addresses editor, channel list): territories, staff and their routes, outlets, research filters.
CREATE TABLE ChanelType (ChanelType_id int PRIMARY KEY, ChanelType nvarchar(50));
INSERT INTO ChanelType VALUES (1, 'On trade'), (2, 'Off trade'), (3, 'KA trade');

-- Regions (Level 1) and their cities (Level 2).
CREATE TABLE OR_Territory (Territory_id int PRIMARY KEY, Parent_id int, Name nvarchar(100), Level int);
INSERT INTO OR_Territory VALUES (1, NULL, 'North', 1), (2, NULL, 'South', 1),
  (11, 1, 'Northport', 2), (12, 1, 'Lakeside', 2), (21, 2, 'Southbay', 2);

CREATE TABLE OR_Staff (Staff_id int PRIMARY KEY, StaffName nvarchar(100), ChanelType_id int, City_id int);
INSERT INTO OR_Staff VALUES (501, 'Ivanov A.', 1, 11), (502, 'Petrova M.', 2, 11), (503, 'Sidorov K.', 1, 12), (504, 'Orlova E.', 2, 21);

CREATE TABLE OR_Route (Route_id int PRIMARY KEY, RouteName nvarchar(100), Staff_id int, IsActive bit);
INSERT INTO OR_Route VALUES (7001, 'Northport centre', 501, 1), (7002, 'Northport port', 502, 1), (7003, 'Lakeside', 503, 1),
  (7004, 'Southbay old', 504, 0), (7005, 'Southbay', 504, 1);

CREATE TABLE OR_Outlet (OL_id bigint PRIMARY KEY, OL_Name nvarchar(100), OL_Address nvarchar(200), City_id int, ChanelType_id int, Route_id int, OL_IsActive bit);
INSERT INTO OR_Outlet VALUES
  (100001, 'Harbour bar', '1 Quay St', 11, 1, 7001, 1),
  (100002, 'Corner shop', '5 Main St', 11, 2, 7002, 1),
  (100003, 'Lake cafe', '2 Shore Rd', 12, 1, 7003, 1),
  (100004, 'Mega market', '10 Ring Rd', 21, 2, 7005, 1),
  (100005, 'Old kiosk', '3 Mill Ln', 21, 2, 7004, 0),
  (100006, 'Sea view pub', '8 Beach Rd', 11, 1, 7001, 1);

CREATE TABLE OR_ResearchFilter (TomasResearchFilter_ID bigint PRIMARY KEY, FilterName nvarchar(100), ChanelType_id int, IsActive bit);
INSERT INTO OR_ResearchFilter VALUES (1, 'Premium on trade', 1, 1), (2, 'Big stores', 2, 1), (3, 'Archive 2019', 2, 0);
CREATE TABLE OR_ResearchOutlet (TomasResearchFilter_ID bigint, OL_id bigint);
INSERT INTO OR_ResearchOutlet VALUES (1, 100001), (1, 100006), (1, 100003), (2, 100004), (3, 100005);
