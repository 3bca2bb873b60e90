-- Rights of the calling login in the inventory tool (R 1, RW 2, SA 3, none 0). The caller reads the function's value
-- as the call's return value; this stand-in sends it as the return status, an int.
SELECT IFNULL((SELECT CASE Rights WHEN 'R' THEN 1 WHEN 'RW' THEN 2 WHEN 'SA' THEN 3 END FROM POS_InventoryToolRight WHERE Login = suser_sname()), 0) AS "@RETURN_VALUE";
