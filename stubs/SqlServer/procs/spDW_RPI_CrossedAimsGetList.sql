-- RPI aims in force crossing the given one: same SKU and aim type, overlapping territory, staff and outlet kind (-1 = any)
-- and overlapping period (1899-01-01 = open border).
SELECT * FROM RPI_AimList a
 WHERE a.ProductCn_ID = @ProductCn_ID AND a.RPI_KPI_ID = @RPI_KPI_ID
   AND (IFNULL(a.Region_ID, -1) < 0 OR @Region_ID < 0 OR a.Region_ID = @Region_ID)
   AND (IFNULL(a.District_ID, -1) < 0 OR @District_ID < 0 OR a.District_ID = @District_ID)
   AND (IFNULL(a.City_ID, -1) < 0 OR @City_ID < 0 OR a.City_ID = @City_ID)
   AND (IFNULL(a.DSM_ID, -1) < 0 OR @DSM_ID < 0 OR a.DSM_ID = @DSM_ID)
   AND (IFNULL(a.Supervisor_ID, -1) < 0 OR @Supervisor_ID < 0 OR a.Supervisor_ID = @Supervisor_ID)
   AND (IFNULL(a.OLGroup_ID, -1) < 0 OR @OLGroup_ID < 0 OR a.OLGroup_ID = @OLGroup_ID)
   AND (IFNULL(a.OLType_ID, -1) < 0 OR @OLType_ID < 0 OR a.OLType_ID = @OLType_ID)
   AND (IFNULL(a.OLSubType_ID, -1) < 0 OR @OLSubType_ID < 0 OR a.OLSubType_ID = @OLSubType_ID)
   AND (a.DateStartPeriod IS NULL OR date(@DateEndPeriod) <= '1899-01-01' OR date(a.DateStartPeriod) <= date(@DateEndPeriod))
   AND (a.DateEndPeriod IS NULL OR date(@DateStartPeriod) <= '1899-01-01' OR date(a.DateEndPeriod) >= date(@DateStartPeriod))
 ORDER BY a.RPI_Aim_ID;
