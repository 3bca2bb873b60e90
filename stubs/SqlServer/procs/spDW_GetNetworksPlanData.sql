-- Plan values of type N: one row per M2 under the M3 @M3_ID, the plan columns of the month by position (Col1..Col8, as spDW_GetNetworksPlanMeta names them).
WITH cols AS (SELECT Column_ID, ROW_NUMBER() OVER (ORDER BY SortOrder, Column_ID) AS rn
              FROM MM_PlanColumn WHERE Country_ID = @CountryID AND PlanType = 'N' AND Date = date(@Date, 'start of month')),
     v AS (SELECT p.Staff_ID, c.rn, p.Value FROM MM_MonthlyPlan p JOIN cols c ON c.Column_ID = p.Column_ID)
SELECT s.Staff_ID AS StaffID, s.StaffName AS StaffName
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 1) AS "Col1:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 2) AS "Col2:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 3) AS "Col3:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 4) AS "Col4:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 5) AS "Col5:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 6) AS "Col6:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 7) AS "Col7:decimal(15,3)"
     , (SELECT Value FROM v WHERE v.Staff_ID = s.Staff_ID AND v.rn = 8) AS "Col8:decimal(15,3)"
FROM MM_Staff s WHERE s.Parent_ID = @M3_ID AND s.Country_ID = @CountryID ORDER BY s.StaffName;
