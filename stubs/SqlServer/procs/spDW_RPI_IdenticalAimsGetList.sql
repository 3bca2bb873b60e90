-- RPI aims in force identical to the given one: the same ids (NULL = -1 = any), flags, period borders (1899-01-01 = open) and value.
SELECT * FROM RPI_AimList a
 WHERE IFNULL(a.Region_ID, -1) = @Region_ID AND IFNULL(a.District_ID, -1) = @District_ID AND IFNULL(a.City_ID, -1) = @City_ID
   AND a.ProductCn_ID = @ProductCn_ID AND a.RPI_KPI_ID = @RPI_KPI_ID
   AND IFNULL(a.DSM_ID, -1) = @DSM_ID AND IFNULL(a.Supervisor_ID, -1) = @Supervisor_ID AND IFNULL(a.Settlement_ID, -1) = @Settlement_ID
   AND IFNULL(a.Proximity_ID, -1) = @Proximity_ID AND IFNULL(a.OLType_ID, -1) = @OLType_ID AND IFNULL(a.OLSubType_ID, -1) = @OLSubType_ID
   AND IFNULL(a.OLGroup_ID, -1) = @OLGroup_ID AND a.isFocused = @isFocused
   AND a.isStartDateApproved = @isStartDateApproved AND a.isEndDateApproved = @isEndDateApproved
   AND IFNULL(date(a.DateStartPeriod), '1899-01-01') = date(@DateStartPeriod) AND IFNULL(date(a.DateEndPeriod), '1899-01-01') = date(@DateEndPeriod)
   AND a.KPIValue = @KPIValue
 ORDER BY a.RPI_Aim_ID;
