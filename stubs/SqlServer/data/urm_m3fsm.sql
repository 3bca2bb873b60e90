-- M3 off-trade report (part 022): its row in the report list with its configuration (tab 6.1, daily sales of the M3's
-- reps); the ratings 6.3 and 6.4 are the module's own page. Named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (1221, 'M3 off trade', 'M3 FSM', 'M3FSMReport.dll', NULL, '<report><tabs>
<tab order="1"><id>6A1E3F20-0221-4000-8000-000000000001</id><header>6.1 Продажи по дням</header><tables>
<table type="Fact" mode="grd"><id>6A1E3F20-0221-4000-8000-000000000002</id><header>Продажи команды M3 по дням</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M3_OffTrade_Page6_1</name><params>
<param><name>@DSM_ID</name><datatype>Int</datatype></param><param><name>@ReportDate</name><datatype>DateTime</datatype></param></params></query></queries></table>
</tables></tab></tabs></report>', 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
