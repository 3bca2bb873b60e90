-- Saves a route set of supervisor @Supervisor_id: a new one when @RouteSet_ID is NULL, else over set @RouteSet_ID (which must
-- exist). @Data: <rows><row Route_ID Merch_ID Ol_Id Ol_Number(0-based)/>...</rows>; @DataRoute: <rows><row Route_ID Distance
-- OptDistance (km)/>...</rows>, distances kept in metres. @isLoad = 1 also makes the set's routes the current routes (for a
-- customer @cust_id only that customer's outlets of the routes are replaced).
SELECT raiserror('Набор маршрутов ' || @RouteSet_ID || ' не найден.') WHERE @RouteSet_ID IS NOT NULL AND NOT EXISTS (SELECT 1 FROM RMT_RouteSet WHERE RouteSet_ID = @RouteSet_ID);
INSERT INTO RMT_RouteSet (Supervisor_id, RouteSetDate, Comment, isLoad, cust_id) SELECT @Supervisor_id, @RouteSetDate, @Comment, @isLoad, @cust_id WHERE @RouteSet_ID IS NULL;
UPDATE RMT_RouteSet SET Supervisor_id = @Supervisor_id, RouteSetDate = @RouteSetDate, Comment = @Comment, isLoad = @isLoad, cust_id = @cust_id WHERE RouteSet_ID = @RouteSet_ID;
CREATE TEMP TABLE IF NOT EXISTS RMT_Save (Id int, Route_ID bigint, Merch_ID int, Ol_Id bigint, Ol_Number int, Distance float, OptDistance float);
DELETE FROM temp.RMT_Save;
INSERT INTO temp.RMT_Save (Id) SELECT COALESCE(@RouteSet_ID, last_insert_rowid());
WITH RECURSIVE split(rest, row) AS (
  SELECT @Data, NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '/>') + 2), substr(rest, instr(rest, '<row '), instr(rest, '/>') - instr(rest, '<row '))
  FROM split WHERE instr(rest, '<row ') > 0),
items AS (SELECT row || ' ' AS row FROM split WHERE row IS NOT NULL)
INSERT INTO temp.RMT_Save (Route_ID, Merch_ID, Ol_Id, Ol_Number)
SELECT CAST(substr(row, instr(row, 'Route_ID="') + 10, instr(substr(row, instr(row, 'Route_ID="') + 10), '"') - 1) AS INTEGER),
       CAST(substr(row, instr(row, 'Merch_ID="') + 10, instr(substr(row, instr(row, 'Merch_ID="') + 10), '"') - 1) AS INTEGER),
       CAST(substr(row, instr(row, 'Ol_Id="') + 7, instr(substr(row, instr(row, 'Ol_Id="') + 7), '"') - 1) AS INTEGER),
       CAST(substr(row, instr(row, 'Ol_Number="') + 11, instr(substr(row, instr(row, 'Ol_Number="') + 11), '"') - 1) AS INTEGER)
FROM items;
WITH RECURSIVE split(rest, row) AS (
  SELECT @DataRoute, NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '/>') + 2), substr(rest, instr(rest, '<row '), instr(rest, '/>') - instr(rest, '<row '))
  FROM split WHERE instr(rest, '<row ') > 0),
items AS (SELECT row || ' ' AS row FROM split WHERE row IS NOT NULL)
INSERT INTO temp.RMT_Save (Id, Route_ID, Distance, OptDistance)
SELECT -1,
       CAST(substr(row, instr(row, 'Route_ID="') + 10, instr(substr(row, instr(row, 'Route_ID="') + 10), '"') - 1) AS INTEGER),
       1000 * CAST(substr(row, instr(row, 'Distance="') + 10, instr(substr(row, instr(row, 'Distance="') + 10), '"') - 1) AS REAL),
       1000 * CAST(substr(row, instr(row, 'OptDistance="') + 13, instr(substr(row, instr(row, 'OptDistance="') + 13), '"') - 1) AS REAL)
FROM items;
DELETE FROM RMT_RouteSetDetail WHERE RouteSet_ID = (SELECT Id FROM temp.RMT_Save WHERE Route_ID IS NULL);
DELETE FROM RMT_RouteSetRoute WHERE RouteSet_ID = (SELECT Id FROM temp.RMT_Save WHERE Route_ID IS NULL);
INSERT INTO RMT_RouteSetDetail SELECT (SELECT Id FROM temp.RMT_Save WHERE Route_ID IS NULL), Route_ID, Merch_ID, Ol_Id, Ol_Number FROM temp.RMT_Save WHERE Ol_Id IS NOT NULL;
INSERT INTO RMT_RouteSetRoute SELECT (SELECT Id FROM temp.RMT_Save WHERE Route_ID IS NULL), Route_ID, Distance, OptDistance FROM temp.RMT_Save WHERE Id = -1;
DELETE FROM RMT_RouteOutlet WHERE @isLoad = 1 AND Route_id IN (SELECT Route_ID FROM temp.RMT_Save WHERE Id = -1)
  AND (IFNULL(@cust_id, 0) IN (0, -1) OR OL_id IN (SELECT OL_id FROM RMT_Outlet WHERE Cust_id = @cust_id));
INSERT INTO RMT_RouteOutlet SELECT Route_ID, Ol_Id, Ol_Number + 1 FROM temp.RMT_Save WHERE @isLoad = 1 AND Ol_Id IS NOT NULL;
UPDATE RMT_Route SET Distance = (SELECT s.Distance FROM temp.RMT_Save s WHERE s.Id = -1 AND s.Route_ID = RMT_Route.Route_id),
                     OptDistance = (SELECT s.OptDistance FROM temp.RMT_Save s WHERE s.Id = -1 AND s.Route_ID = RMT_Route.Route_id)
WHERE @isLoad = 1 AND Route_id IN (SELECT Route_ID FROM temp.RMT_Save WHERE Id = -1);
DELETE FROM temp.RMT_Save;
