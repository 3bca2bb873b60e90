-- Deletes the outlets of the comma list @OutletsList from activity @Action_ID; with @isOwn the ones a distributor confirmed stay,
-- and ErrorCode 2 with a message tells of them.
SELECT CASE WHEN n > 0 THEN 2 ELSE 0 END AS "ErrorCode:int",
       CASE WHEN n > 0 THEN 'Некоторые точки уже подтверждены дистрибьютором. Данные для этих ТТ не будут удалены.' END AS ErrorMessage
  FROM (SELECT COUNT(*) AS n FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND isConfirmed = 1 AND IFNULL(@isOwn, 0) = 1
           AND ',' || @OutletsList || ',' LIKE '%,' || OL_id || ',%');
DELETE FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND ',' || @OutletsList || ',' LIKE '%,' || OL_id || ',%'
   AND NOT (isConfirmed = 1 AND IFNULL(@isOwn, 0) = 1);
