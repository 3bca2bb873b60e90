-- How many other contracts have this number (0: the number is free).
SELECT COUNT(*) AS "Cnt:int" FROM CM_Contract WHERE CONTRACT_NUM = @contractNo AND ID <> IFNULL(@contractId, 0);
