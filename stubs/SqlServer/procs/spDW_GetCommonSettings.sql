-- Common settings of each M3 of the country for the month of @Date (empty values where none are saved yet).
SELECT s.Country_ID AS CountryId, s.Staff_ID AS M3Id, c.AmountOfTheWorstOLs, c.AmountOfFocusOLs, c.TimeOfFirstVisit, c.TimeOfLastVisit, c.InBevBeerVolumeLimit,
       c.AmountOfDistrPushSKU, c.AmountOfFocusSKU, c.AmountOfMP, c.AmountOfFocusTargets, c.DSMFocusText AS FocusByDSM
FROM MM_Staff s LEFT JOIN MM_CommonSettings c ON c.M3_ID = s.Staff_ID AND c.Country_ID = s.Country_ID AND c.Date = date(@Date, 'start of month')
WHERE s.Country_ID = @Country_ID AND s.StaffLevel = 3 ORDER BY s.StaffName;
