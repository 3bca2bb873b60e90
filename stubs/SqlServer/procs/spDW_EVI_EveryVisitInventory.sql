-- Equipment counted on every visit from @DateFrom to @DateTo by the staff listed in @Staff (<ids><id>..</id></ids>),
-- with the RM (M4), M3 and M2 above the visitor (or the visitor, at that level).
WITH RECURSIVE up(Staff_id, Anc_id) AS (
  SELECT Staff_id, Staff_id FROM DW_Staff
  UNION ALL
  SELECT up.Staff_id, s.Parent_id FROM up JOIN DW_Staff s ON s.Staff_id = up.Anc_id WHERE s.Parent_id IS NOT NULL)
SELECT (SELECT a.StaffName FROM up JOIN DW_Staff a ON a.Staff_id = up.Anc_id WHERE up.Staff_id = i.Staff_id AND a.StaffLevel_ID = 4) AS RM,
       (SELECT a.StaffName FROM up JOIN DW_Staff a ON a.Staff_id = up.Anc_id WHERE up.Staff_id = i.Staff_id AND a.StaffLevel_ID = 3) AS M3,
       (SELECT a.StaffName FROM up JOIN DW_Staff a ON a.Staff_id = up.Anc_id WHERE up.Staff_id = i.Staff_id AND a.StaffLevel_ID = 2) AS M2,
       s.StaffName AS Merchandiser, i.VisitDate AS "VisitDate:datetime", o.OLName, o.OLAddress, i.Invent_No, i.ModelName,
       i.Found AS "Found:bit", i.Comment
  FROM EVI_Inventory i
  JOIN EVI_Outlet o ON o.OL_id = i.OL_id
  JOIN DW_Staff s ON s.Staff_id = i.Staff_id
 WHERE i.VisitDate BETWEEN date(@DateFrom) AND date(@DateTo)
   AND instr(@Staff, '<id>' || i.Staff_id || '</id>') > 0
 ORDER BY 1, 4, 5, 6, 8;
