-- Writes the action of equipment @POS_ID for the month of @Date. Only in an open period and by a login with access; the
-- status is set by level 2 only (level 1 keeps it, or "new" for a first action).
SELECT raiserror('Период закрыт или нет прав на изменение плана действий') AS "@check"
 WHERE NOT EXISTS (SELECT 1 FROM IPTRA_Period WHERE IsOpen = 1 AND date(@Date) BETWEEN DateFrom AND DateTo)
    OR IFNULL((SELECT AccessLevel FROM IPTRA_UserAccess WHERE Login = suser_sname()), 0) = 0;
INSERT INTO IPTRA_ActionPlan (POS_ID, Month, Action_ID, Status_ID, ReallocationOL_ID, Responsible_ID, ChangedBy)
VALUES (@POS_ID, date(@Date, 'start of month'), @Action_ID,
        CASE WHEN (SELECT AccessLevel FROM IPTRA_UserAccess WHERE Login = suser_sname()) = 2 THEN IFNULL(@Status_ID, 1) ELSE 1 END,
        @ReallocationOL_ID, @Responsible_ID, suser_sname())
ON CONFLICT (POS_ID, Month) DO UPDATE SET Action_ID = excluded.Action_ID, ReallocationOL_ID = excluded.ReallocationOL_ID,
       Responsible_ID = excluded.Responsible_ID, ChangedBy = excluded.ChangedBy,
       Status_ID = CASE WHEN (SELECT AccessLevel FROM IPTRA_UserAccess WHERE Login = suser_sname()) = 2 THEN IFNULL(@Status_ID, Status_ID) ELSE Status_ID END;
