-- M3 KA trade (part 006): the report (165) with its configuration, new staff ids, the SKU groups (of tblProductCombine),
-- the month's plans per staff (SKU groups, networks = SV_Customers, KPIs), KPI settings and focus KPI texts of a DSM
-- (SV_DSM > tblSupervisors > tblSyncStatus). Named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (165, 'M3 KA trade', 'M3 KA', 'M3KaTrade.dll', NULL, '<report><tabs>
<tab order="1"><id>A3C1D001-0006-4000-8000-000000000001</id><header>M1 за день</header><tables>
<table type="DailyMerch" mode="grd"><id>A3C1D001-0006-4000-8000-000000000011</id><header>M1</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M3KaTrade_M1Day</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@M1_IDs</name><datatype>NVarChar</datatype></param>
<param><name>@ExportMode</name><datatype>Int</datatype></param><param><name>@Staff_ID</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab>
<tab order="2"><id>A3C1D001-0006-4000-8000-000000000002</id><header>M2 за день</header><tables>
<table type="DailyMerch" mode="grd"><id>A3C1D001-0006-4000-8000-000000000012</id><header>M2</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M3KaTrade_M2Day</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@M2_IDs</name><datatype>NVarChar</datatype></param>
<param><name>@ExportMode</name><datatype>Int</datatype></param><param><name>@Staff_ID</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab>
<tab order="3"><id>A3C1D001-0006-4000-8000-000000000003</id><header>Рейтинг M2</header><tables>
<table type="Fact" mode="grd"><id>A3C1D001-0006-4000-8000-000000000013</id><header>Рейтинг</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M3KaTrade_Ratings</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@DSM_ID</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab></tabs></report>', 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);

-- Staff ids of the new staff structure (spDW_KaTrade_GetNewStaffId); staff not listed keep their id.
CREATE TABLE KA_StaffIdMap (StaffLevel nvarchar(2), OldStaffId int, StaffId int);
INSERT INTO KA_StaffIdMap VALUES ('M1', 101, 1101), ('M1', 102, 1102), ('M1', 103, 1103), ('M1', 105, 1105), ('M2', 201, 2201), ('M2', 202, 2202);

-- SKU groups (ProductCnTop) of a region from a month on, and their products.
CREATE TABLE KA_SkuGroup (ProductCnTop_ID INTEGER PRIMARY KEY, GroupName nvarchar(100), Region_ID int, StartDate date, GroupRowNum float);
INSERT INTO KA_SkuGroup VALUES (1, 'Пиво светлое', 11, '2024-01-01', 1), (2, 'Тёмное и сидр', 11, '2024-01-01', 2), (3, 'Квас', 21, '2024-03-01', 3);
CREATE TABLE KA_SkuGroupItem (ProductCnTop_ID int, ProductCn_ID int);
INSERT INTO KA_SkuGroupItem VALUES (1, 1001), (1, 1002), (2, 1003), (2, 1005), (3, 1004);

-- Month plans (StartDate = first day of the month) per staff level and id.
CREATE TABLE KA_SKUPlan (Staff_Level nvarchar(2), Staff_ID int, ProductCnTop_ID int, StartDate date, TargetSaleMonthly decimal(12,2), TargetNumATT int,
 PRIMARY KEY (Staff_Level, Staff_ID, ProductCnTop_ID, StartDate));
INSERT INTO KA_SKUPlan VALUES ('M3', 301, 1, '2024-03-01', 5000, 40), ('M2', 201, 1, '2024-03-01', 2500, 20), ('M2', 202, 1, '2024-03-01', 2500, 20),
 ('M1', 101, 1, '2024-03-01', 1500, 12), ('M1', 102, 1, '2024-03-01', 1000, 8), ('M1', 103, 2, '2024-03-01', 700, 6);
CREATE TABLE KA_NetworkPlan (Staff_Level nvarchar(2), Staff_ID int, Network_ID int, StartDate date, TargetSaleMonthly decimal(12,2), TargetMixMonthly decimal(6,2),
 TargetAvgSkuMonthly decimal(6,2), TargetEvdatraBCMMonthly decimal(6,2), TargetEvdatraCDMonthly decimal(6,2), PRIMARY KEY (Staff_Level, Staff_ID, Network_ID, StartDate));
INSERT INTO KA_NetworkPlan VALUES ('M3', 301, 1, '2024-03-01', 4000, 60, 5.5, 80, 70), ('M2', 201, 1, '2024-03-01', 2000, 55, 5, 75, 65);
CREATE TABLE KA_KPIPlan (Staff_Level nvarchar(2), Staff_ID int, StartDate date, StrikeRate decimal(6,2), PlanStrikeRate decimal(6,2), MiddleTimeinField decimal(6,2),
 EquipmentEff decimal(6,2), EquipmentOutletEff decimal(6,2), EquipmentOutletNullSales decimal(6,2), MiddleCountAllVisits decimal(6,2), MiddleCountVisitsByRoute decimal(6,2),
 EffVolume decimal(6,2), EffOrder decimal(6,2), MixOnDate decimal(6,2), MiddleSku decimal(6,2), EvdaTraBSM decimal(6,2), EvdaTraSD decimal(6,2),
 PRIMARY KEY (Staff_Level, Staff_ID, StartDate));
INSERT INTO KA_KPIPlan VALUES ('M2', 201, '2024-03-01', 80, 85, 6.5, 70, 75, 5, 12, 10, 60, 65, 50, 8, 90, 85),
 ('M1', 101, '2024-03-01', 78, 80, 6, 68, 70, 6, 11, 9, 55, 60, 45, 7, 88, 80);

-- The month's two KPI SKU groups with their types (1 volume, 2 outlets) and the focus KPI text, per DSM.
CREATE TABLE KA_KpiSettings (DSM_ID int, StartDate date, ProductCnTop_Id1 int, ProductCnTop_Id2 int, Type1 int, Type2 int, PRIMARY KEY (DSM_ID, StartDate));
INSERT INTO KA_KpiSettings VALUES (301, '2024-03-01', 1, 2, 1, 2);
CREATE TABLE KA_FocusKpi (DSM_ID int, StartDate date, Focus_Text nvarchar(1000), PRIMARY KEY (DSM_ID, StartDate));
INSERT INTO KA_FocusKpi VALUES (301, '2024-03-01', 'Выкладка тёмного пива во всех сетях');
