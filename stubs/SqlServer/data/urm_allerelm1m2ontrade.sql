-- M1/M2 on trade (part 021): the report's configuration (three M1 tabs: A and B with morning (Regular) and evening (Pivot) tables, C evening only), the supervisors it lists (on-trade staff), the
-- local distributor, holidays for working days, and the M1/M2 marks per outlet and day. Named urm_* to load after urm.sql.
UPDATE URM_Object SET ObjectConfig = '<report><tabs>
<tab order="1"><id>0FB4E4F6-D55E-4352-AA5C-5FDD54150488</id><header>M1_A Итоги</header><tables>
<table type="Regular" mode="grd"><id>0FB4E4F6-0001-4000-8000-000000000001</id><header>Отметки M1/M2 по мерчендайзерам</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M1M2_OnTrade_Summary</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@EndDate</name><datatype>DateTime</datatype></param>
<param><name>@Supervisor_id</name><datatype>Int</datatype></param><param><name>@Merch_id</name><datatype>Int</datatype></param></params></query></queries></table>
<table type="Pivot" mode="grd"><id>0FB4E4F6-0002-4000-8000-000000000002</id><header>Визиты и отметки</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M1M2_OnTrade_Visits</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@EndDate</name><datatype>DateTime</datatype></param>
<param><name>@Supervisor_id</name><datatype>Int</datatype></param><param><name>@Merch_id</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab>
<tab order="2"><id>CE6CDCA1-4C3F-4D9D-8D8D-6DA71D7E9642</id><header>M1_B Отметки</header><tables>
<table type="Regular" mode="grd"><id>CE6CDCA1-0001-4000-8000-000000000001</id><header>План на день</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M1M2_OnTrade_Summary</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@EndDate</name><datatype>DateTime</datatype></param>
<param><name>@Supervisor_id</name><datatype>Int</datatype></param><param><name>@Merch_id</name><datatype>Int</datatype></param></params></query></queries></table>
<table type="Regular" mode="grd"><id>CE6CDCA1-0002-4000-8000-000000000002</id><header>Отметки по ТТ</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M1M2_OnTrade_Marks</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param>
<param><name>@Supervisor_id</name><datatype>Int</datatype></param><param><name>@Merch_id</name><datatype>Int</datatype></param></params></query>
<query><sqlquerytype>NonQuery</sqlquerytype><name>spDW_M1M2_OnTrade_MarkPut</name><params>
<param><name>@Merch_id</name><datatype>Int</datatype></param><param><name>@OL_id</name><datatype>BigInt</datatype></param>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@EvdaTraBSM</name><datatype>Bit</datatype></param>
<param><name>@EvdaTraSD</name><datatype>Bit</datatype></param></params></query></queries>
<body><grid><layout><band Caption="Отметки по ТТ"><column FieldName="MerchName" Caption="M1" Visible="true" Width="150" />
<column FieldName="OLName" Caption="ТТ" Visible="true" Width="180" /><column FieldName="EvdaTraBSM" Caption="M1 отметка" Visible="true" Width="90" />
<column FieldName="EvdaTraSD" Caption="M2 отметка" Visible="true" Width="90" /></band></layout></grid></body></table>
<table type="Pivot" mode="grd"><id>CE6CDCA1-0003-4000-8000-000000000003</id><header>Отметки по ТТ за период</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M1M2_OnTrade_OutletMarks</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@EndDate</name><datatype>DateTime</datatype></param>
<param><name>@Supervisor_id</name><datatype>Int</datatype></param><param><name>@Merch_id</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab>
<tab order="3"><id>92D9E060-6B7D-40D5-97EB-FFE9B7D95871</id><header>M1_C По дням</header><tables>
<table type="Pivot" mode="grd"><id>92D9E060-0001-4000-8000-000000000001</id><header>Отметки M1 и M2 по дням</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M1M2_OnTrade_ByDay</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@EndDate</name><datatype>DateTime</datatype></param>
<param><name>@Supervisor_id</name><datatype>Int</datatype></param><param><name>@Merch_id</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab></tabs></report>' WHERE Object_ID = 103;

-- spDW_SupervisorsGetList lists for report 100 the supervisors of on-trade merchandisers.
INSERT INTO SV_ReportActivityTypes VALUES (100, 2);

-- The distributor whose local database this is.
CREATE TABLE LDB_Distributor (Distr_id int);
INSERT INTO LDB_Distributor VALUES (602);

-- Public holidays (not working days besides Saturdays and Sundays).
CREATE TABLE DW_Holidays (Date date PRIMARY KEY, Name nvarchar(100));
INSERT INTO DW_Holidays VALUES ('2024-03-08', 'Международный женский день'), ('2024-05-01', 'Праздник весны и труда'), ('2024-05-09', 'День Победы');

-- M1 (EvdaTraBSM) and M2 (EvdaTraSD) marks per merchandiser, outlet and day.
CREATE TABLE M1M2_Mark (Merch_id int, OL_id bigint, Date date, EvdaTraBSM bit, EvdaTraSD bit, PRIMARY KEY (Merch_id, OL_id, Date));
INSERT INTO M1M2_Mark VALUES (101, 5001, '2024-03-04', 1, 0), (101, 5002, '2024-03-05', 1, 1), (101, 5001, '2024-03-07', 0, 0),
 (102, 5003, '2024-03-06', 1, 0), (103, 5005, '2024-03-04', 1, 1), (103, 5006, '2024-03-06', 0, 0), (104, 5004, '2024-03-01', 1, 0),
 (104, 5004, '2024-03-15', 1, 1), (105, 5007, '2024-03-05', 1, 0), (106, 5008, '2024-03-07', 1, 1);

-- Daily plan for the merchandisers' PDAs: the outlets marked M1 on a day (spDW_M1_DailyPlanRecalc).
CREATE TABLE M1M2_DailyPlan (Report_id int, Supervisor_id int, Merch_id int, OL_id bigint, Date date);

-- Visits per merchandiser, outlet and day as the report reads them: built from SV_Visits here, and again for a
-- span of months by spSW_ReCalculateData ("Пересчитать").
CREATE TABLE M1M2_Visit (Merch_id int, OL_id bigint, VisitDate date, IsVisited int);
INSERT INTO M1M2_Visit SELECT Merch_id, OL_id, date(VisitDate), IsVisited FROM SV_Visits;
