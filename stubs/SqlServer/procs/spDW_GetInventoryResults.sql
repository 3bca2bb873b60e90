-- Inventory results of wave @InventoryPeriod for the equipment at outlets of the cities in @Cities served by the M3
-- staff in @M3 (xml <ids><id>n</id>...</ids>; an empty list does not restrict), and in the warehouses of @Warehouses
-- (NULL: none); results not yet counted (status 0) only with @ShowNotInventoried = 1.
SELECT r.ID AS "ID:int", e.Invent_No, e.Serial_No, m.TypeName AS EquipmentType, IFNULL(ol.GeographyName, d.WarehouseName) AS Location,
       city.GeographyName AS City, s.Name AS Merchandiser, r.InventoryStatus AS "InventoryStatus:tinyint",
       r.Serial_No_Found AS "Serial_No_Found:nvarchar(20)", r.Comment AS "Comment:nvarchar(200)", r.InventoryDate AS "InventoryDate:date"
FROM POS_InventoryResult r
JOIN EQ_Equipment e ON e.POS_ID = r.POS_ID
JOIN EQ_Model m ON m.ModelID = e.ModelID
JOIN EQ_Distributor d ON d.DistrID = e.DistrID
LEFT JOIN EQ_Geography ol ON ol.GeographyID = e.OL_id AND e.SystemDateReturn IS NULL
LEFT JOIN EQ_Geography city ON city.GeographyID = ol.ParentID
LEFT JOIN EQ_Staff s ON s.StaffID = e.MerchID
WHERE r.Wave_ID = @InventoryPeriod
  AND (r.InventoryStatus <> 0 OR @ShowNotInventoried = 1)
  AND ((ol.GeographyID IS NOT NULL AND instr(@Cities, '<id>' || city.GeographyID || '</id>') > 0
        AND (@M3 = '<ids></ids>' OR EXISTS (SELECT 1 FROM EQ_Staff m3 WHERE m3.StaffID = e.MerchID AND instr(@M3, '<id>' || m3.StaffID || '</id>') > 0)))
    OR (ol.GeographyID IS NULL AND instr(IFNULL(@Warehouses, ''), '<id>' || e.DistrID || '</id>') > 0))
ORDER BY Location, e.Invent_No;
