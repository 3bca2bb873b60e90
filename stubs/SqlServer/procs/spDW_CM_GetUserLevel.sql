-- The level (2 M2 .. 5 M5) of the staff member who is the current login, in post today; 0 when the login is no such person.
SELECT IFNULL((SELECT StaffLevel_ID FROM DW_Staff WHERE Login = suser_sname() AND DateFrom <= date('now', 'localtime')
                  AND (DateTo IS NULL OR DateTo >= date('now', 'localtime'))), 0) AS "UserLevel:int";
