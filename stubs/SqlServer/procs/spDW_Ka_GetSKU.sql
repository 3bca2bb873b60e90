-- SKU groups in force in the month of @date, with their products (SelectedIdList) and whether the login's regions let it edit them.
SELECT g.ProductCnTop_ID, g.GroupName, g.Region_ID, g.StartDate AS "StartDate:datetime", g.GroupRowNum,
       EXISTS (SELECT 1 FROM DW_UserRegionAccess a WHERE a.Region_id = g.Region_ID AND a.Login = suser_sname()) AS "Editable:bit",
       IFNULL((SELECT group_concat(ProductCn_ID, ',') FROM (SELECT ProductCn_ID FROM KA_SkuGroupItem i WHERE i.ProductCnTop_ID = g.ProductCnTop_ID ORDER BY ProductCn_ID)), '') AS SelectedIdList
  FROM KA_SkuGroup g WHERE g.StartDate <= date(@date, 'start of month', '+1 month', '-1 day')
 ORDER BY g.GroupRowNum;
