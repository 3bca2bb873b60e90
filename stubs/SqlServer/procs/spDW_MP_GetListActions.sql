-- Market programme activities with template, customer level, region, period, approval, outlet count (control group left out) and creator.
SELECT a.Action_ID AS "Action_ID:int", a.Action_Name, a.Template_ID AS "Template_ID:int", t.TemplateName, l.LevelName,
       a.Region_id AS "Region_id:int", r.TerritoryName AS RegionName, a.Action_Start, a.Action_End, a.isApproved,
       (SELECT COUNT(*) FROM MP_ActionOutlet o WHERE o.Action_ID = a.Action_ID AND o.isCnt = 0) AS "Outlet_Qnt:int", a.Creator
  FROM MP_Action a LEFT JOIN MP_ActionTemplate t ON t.Template_ID = a.Template_ID
  LEFT JOIN MP_Level l ON l.Level_ID = a.Action_Level LEFT JOIN DW_Territory r ON r.Territory_id = a.Region_id
 ORDER BY a.Action_Start DESC, a.Action_Name;
