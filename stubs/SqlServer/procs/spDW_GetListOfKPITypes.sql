SELECT KpiType_ID AS Id, KpiTypeName AS Name FROM MM_KPIType ORDER BY KpiType_ID;
