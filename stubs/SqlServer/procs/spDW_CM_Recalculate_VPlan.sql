-- Recomputes the contract's volume plan: its promotional outlets' monthly sales over the term.
UPDATE CM_Contract SET VOLUME_PLAN = CONTRACT_LENGTH * (SELECT IFNULL(SUM(o.DAL_MONTH), 0) FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID
  WHERE co.CONTRACT_ID = CM_Contract.ID AND co.IS_CONTROL = 0) WHERE ID = @Contract_ID;
