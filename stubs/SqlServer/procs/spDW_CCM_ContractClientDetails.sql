-- A client's requisites (@ID), or for a new client (@ID NULL) those that the records of its first outlet (@OUTLET_ID) give.
SELECT c.ID, c.LEGAL_NAME, d.LEGAL_ADDRESS, d.EDRPOU, d.IIN, d.FISCALTYPE_ID, ds.Region_id AS "REGION_ID:int", s.DISTRICT_ID,
       s.SETTLEMENT_TYPE, d.CITY_ID, d.ACCOUNTANT, d.ACCOUNTANT_PHONE, d.NOTES, d.ASSIGNEE, d.ASSIGNEE_APPOINTMENT, d.ASSIGNEE_PHONE,
       d.ASSIGNEE_MOBILE, d.ASSIGNEE_EMAIL
FROM CM_Client c LEFT JOIN CCM_ClientDetails d ON d.CLIENT_ID = c.ID LEFT JOIN CCM_Settlement s ON s.ID = d.CITY_ID
LEFT JOIN DW_District ds ON ds.District_Id = s.DISTRICT_ID
WHERE c.ID = @ID
UNION ALL
SELECT NULL, i.OL_LEGAL_NAME, o.OL_ADDRESS, i.OL_EDRPOU, NULL, NULL, ds.Region_id, s.DISTRICT_ID, s.SETTLEMENT_TYPE, i.CITY_ID,
       NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL
FROM CM_Outlet o JOIN CCM_OutletInfo i ON i.OL_ID = o.OL_ID LEFT JOIN CCM_Settlement s ON s.ID = i.CITY_ID
LEFT JOIN DW_District ds ON ds.District_Id = s.DISTRICT_ID
WHERE @ID IS NULL AND o.OL_ID = @OUTLET_ID;
