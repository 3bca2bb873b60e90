-- RPI POCs with problems (central database): price checks of the months in [@lowerDate, @upperDate] on the route (NULL = all) whose shelf
-- price misses the RPC aim or has been cut since the previous month.
SELECT OL_id, OLName, OLSubType_Id, OLSubTypeName, Product_Id, ProductName, PTC, PTP, Area_Id, Area_name, City_Id, City_name, District_Id, District_name,
       Region_Id, Region_name, RPI_Aim_ID, RPTC, PTCPreviousPeriod, PTPPreviousPeriod, HasPriceBeenCut, IsPriceMatchForRPTC, ReportMonth, CurrentMarkup,
       PreviousMarkup, TotalSalesDAL, OutletMarkup, Merch_Id, MerchName, Supervisor_Id, Supervisor_name, DSM_Id, DSM_Name, RM_Id, RM_Name, Route_Id, RouteName
  FROM RPI_POCList
 WHERE date(ReportMonth) BETWEEN date(@lowerDate) AND date(@upperDate) AND (@Route_id IS NULL OR Route_Id = @Route_id)
   AND (IsPriceMatchForRPTC = 0 OR HasPriceBeenCut = 1)
 ORDER BY Region_name, City_name, OLName, ProductName, ReportMonth;
