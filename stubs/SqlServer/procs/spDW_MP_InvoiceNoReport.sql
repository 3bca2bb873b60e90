-- On-invoice discounts from @DateStartReport to @DateEndReport for the staff (@StaffID), actions (@Action_ID) and cities or
-- distributors (@FieldCode, empty = all) given as <ids><id>..</id></ids>; by invoice when @InvoiceNoShow, by product when
-- @SKU_Detail, and only the action's promoted products when @SKU_Discount.
SELECT s.StaffName AS Staff, a.ActionName AS Action, i.OL_Name AS Outlet,
       CASE WHEN @InvoiceNoShow THEN i.InvoiceNo END AS InvoiceNo,
       CASE WHEN @SKU_Detail OR @SKU_Discount THEN l.ProductName END AS Product,
       SUM(l.Volume) AS "Volume:decimal(12,2)", SUM(l.Amount) AS "Amount:decimal(12,2)", SUM(l.Discount) AS "Discount:decimal(12,2)"
  FROM OI_Invoice i
  JOIN OI_InvoiceLine l ON l.InvoiceNo = i.InvoiceNo
  JOIN OI_Action a ON a.Action_ID = i.Action_ID
  JOIN DW_Staff s ON s.Staff_id = i.Staff_id
 WHERE i.InvoiceDate BETWEEN date(@DateStartReport) AND date(@DateEndReport)
   AND instr(@StaffID, '<id>' || i.Staff_id || '</id>') > 0
   AND instr(@Action_ID, '<id>' || i.Action_ID || '</id>') > 0
   AND (IFNULL(@FieldCode, '<ids></ids>') = '<ids></ids>' OR instr(@FieldCode, '<id>' || i.City_id || '</id>') > 0
        OR instr(@FieldCode, '<id>' || i.Distr_id || '</id>') > 0)
   AND (NOT @SKU_Discount OR EXISTS (SELECT 1 FROM OI_ActionSKU k WHERE k.Action_ID = i.Action_ID AND k.Product_id = l.Product_id))
 GROUP BY 1, 2, 3, 4, 5
 ORDER BY 1, 2, 3, 4, 5;
