-- Average MACO per dal of the contract's promotional outlets, weighted by their sales.
SELECT IFNULL(round(SUM(o.MACO_PER_DAL * o.DAL_MONTH) / NULLIF(SUM(o.DAL_MONTH), 0), 2), 0) AS "MACO:decimal(10,2)"
FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID WHERE co.CONTRACT_ID = @CONTRACT_ID AND co.IS_CONTROL = 0;
