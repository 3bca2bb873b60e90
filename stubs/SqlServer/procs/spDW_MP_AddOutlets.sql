-- Adds the known outlets of the comma list @listOutlets to activity @Action_ID (promo or control group by @isCnt) with @AddComment;
-- answers ErrorCode 1 and a message when some codes are no known outlet, else ErrorCode 0.
SELECT CASE WHEN n > 0 THEN 1 ELSE 0 END AS "ErrorCode:int",
       CASE WHEN n > 0 THEN 'Точки продаж не были обработаны: ' || n END AS ErrorMessage
  FROM (SELECT length(@listOutlets) - length(replace(@listOutlets, ',', '')) + 1
               - (SELECT COUNT(*) FROM MP_Outlet WHERE ',' || @listOutlets || ',' LIKE '%,' || OL_id || ',%') AS n);
INSERT INTO MP_ActionOutlet (Action_ID, OL_id, isCnt, Comment, Filter_ID, isConfirmed)
SELECT @Action_ID, o.OL_id, IFNULL(@isCnt, 0), @AddComment, @Filter_ID, 0 FROM MP_Outlet o
 WHERE ',' || @listOutlets || ',' LIKE '%,' || o.OL_id || ',%'
   AND NOT EXISTS (SELECT 1 FROM MP_ActionOutlet ao WHERE ao.Action_ID = @Action_ID AND ao.OL_id = o.OL_id);
