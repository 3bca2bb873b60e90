-- Rating KPIs of the country for the month of @Date; Values is "CapsChannelId,ProductGroupId" for KPI type 2.
SELECT RKPI_ID AS Id, M3_ID AS M3Id, Channel_ID AS ChannelId, KpiType_ID AS KpiTypeId, Column_ID AS ColumnId, Weight,
       CASE WHEN KpiType_ID = 2 THEN CapsChannel_ID || ',' || ProductGroup_ID END AS "Values"
FROM MM_RatingKPI WHERE Country_ID = @Country_ID AND Date = date(@Date, 'start of month') ORDER BY M3_ID, RKPI_ID;
