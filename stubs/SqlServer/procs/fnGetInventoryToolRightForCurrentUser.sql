-- Rights of the calling login in the inventory tool: 'R', 'RW' or 'SA', '' when it has none. The caller reads the
-- function's value as the call's return value (a text "@RETURN_VALUE" is sent as the function's value).
SELECT IFNULL((SELECT Rights FROM POS_InventoryToolRight WHERE Login = suser_sname()), '') AS "@RETURN_VALUE";
