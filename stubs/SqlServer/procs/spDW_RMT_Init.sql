-- Creates the route set tables when they are missing (the route tool's own database objects).
CREATE TABLE IF NOT EXISTS RMT_RouteSet (RouteSet_ID INTEGER PRIMARY KEY AUTOINCREMENT, Supervisor_id int, RouteSetDate datetime, Comment nvarchar(200), isLoad bit, cust_id int);
CREATE TABLE IF NOT EXISTS RMT_RouteSetDetail (RouteSet_ID int, Route_ID bigint, Merch_ID int, Ol_Id bigint, Ol_Number int);
CREATE TABLE IF NOT EXISTS RMT_RouteSetRoute (RouteSet_ID int, Route_ID bigint, Distance float, OptDistance float);
