-- Name of the distributor whose local database this is.
SELECT d.DistrName AS DISTR_NAME FROM DW_Distributor d JOIN LDB_Distributor l ON l.Distr_id = d.Distr_id;
