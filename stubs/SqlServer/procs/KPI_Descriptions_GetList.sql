-- EVDATRA.KPI_Descriptions_GetList: the KPIs of a channel with their standard and description.
SELECT Standart, KPIName, Description FROM EVDATRA_KPI WHERE ChanelType_ID = @ChannelType_ID ORDER BY Standart, KPIName;
