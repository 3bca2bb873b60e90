-- Distributors of the outlets served by the chosen M2s, or by the M2s under the chosen M3s or M4s ("(..)" lists; all
-- three empty or NULL for every distributor): ID, NAME.
SELECT DISTINCT ds.Distr_id AS ID, ds.DistrName AS NAME
FROM RPTC_Outlet o
JOIN DW_Distributor ds ON ds.Distr_id = o.Distr_id
JOIN DW_Staff m2 ON m2.Staff_id = o.Staff_id
JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
WHERE (IFNULL(@m2, '') = '' AND IFNULL(@m3, '') = '' AND IFNULL(@m4, '') = '')
   OR instr(replace(replace(IFNULL(@m2, ''), '(', ','), ')', ','), ',' || m2.Staff_id || ',') > 0
   OR instr(replace(replace(IFNULL(@m3, ''), '(', ','), ')', ','), ',' || m3.Staff_id || ',') > 0
   OR instr(replace(replace(IFNULL(@m4, ''), '(', ','), ')', ','), ',' || m3.Parent_id || ',') > 0
ORDER BY ds.DistrName;
