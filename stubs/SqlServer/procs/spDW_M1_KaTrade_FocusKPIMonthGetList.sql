-- The focus KPI text of a DSM for the month of @date.
SELECT Focus_Text FROM KA_FocusKpi WHERE DSM_ID = @ID AND StartDate = date(@date, 'start of month');
