-- Trade campaigns, the latest first.
SELECT Action_ID, ActionName, DateFrom, DateTo FROM AU_Action ORDER BY DateFrom DESC;
