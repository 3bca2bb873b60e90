-- Deletes saved route set @RouteSet_ID with its routes and outlets; an unknown set is an error.
SELECT raiserror('Набор маршрутов ' || @RouteSet_ID || ' не найден.') WHERE NOT EXISTS (SELECT 1 FROM RMT_RouteSet WHERE RouteSet_ID = @RouteSet_ID);
DELETE FROM RMT_RouteSetDetail WHERE RouteSet_ID = @RouteSet_ID;
DELETE FROM RMT_RouteSetRoute WHERE RouteSet_ID = @RouteSet_ID;
DELETE FROM RMT_RouteSet WHERE RouteSet_ID = @RouteSet_ID;
