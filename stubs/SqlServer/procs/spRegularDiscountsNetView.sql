-- Regular chain discounts of a country whose period meets @startdate..@enddate (only status 1 when @onlyActive = 1), for the
-- distributors, customers, chains and products the session put into #distributors, #customers, #networks and #products
-- (an empty #products means every product).
SELECT r.* FROM PTRW_AllRows r
 WHERE r.Type_id = 4 AND r.Country_id = CAST(@country_id AS INTEGER)
   AND r.StartDate <= @enddate AND r.EndDate >= @startdate
   AND (IFNULL(@onlyActive, 0) = 0 OR r.Status = 1)
   AND (r.DISTR_Id IS NULL OR r.DISTR_Id IN (SELECT distr_id FROM #distributors))
   AND r.Cust_Id IN (SELECT cust_id FROM #customers)
   AND (r.Network_id IS NULL OR r.Network_id IN (SELECT network_id FROM #networks))
   AND (r.Product_id IS NULL OR NOT EXISTS (SELECT 1 FROM #products) OR r.Product_id IN (SELECT product_id FROM #products))
 ORDER BY r.Cust_NAME, r.StartDate, r.Id;
