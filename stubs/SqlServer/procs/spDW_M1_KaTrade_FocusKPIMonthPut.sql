-- Saves the focus KPI text of a DSM for a month.
INSERT OR REPLACE INTO KA_FocusKpi (DSM_ID, StartDate, Focus_Text) VALUES (@DSM_ID, date(@date), @Focus_Text);
