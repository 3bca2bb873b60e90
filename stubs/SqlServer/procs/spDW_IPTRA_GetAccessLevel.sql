-- The login's access to the action plan of the period holding @Date: its level while the period is open, else 0.
SELECT IFNULL((SELECT a.AccessLevel FROM IPTRA_UserAccess a WHERE a.Login = suser_sname()
                  AND EXISTS (SELECT 1 FROM IPTRA_Period p WHERE p.IsOpen = 1 AND date(@Date) BETWEEN p.DateFrom AND p.DateTo)), 0) AS "AccessLevel:int";
