-- KA trade M1/M2 daily (part 027): the report in the report list with its configuration (the M1 daily tab, one table per
-- chosen merchandiser, and the M2 tab). Reads the staff, routes and visits of svreports.sql and the holidays of
-- urm_allerelm1m2ontrade.sql. Named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (2701, 'KA trade M1/M2 daily', 'KA M1/M2', 'KaTradeM1M2Daily.dll', NULL, '<report><tabs>
<tab order="1"><id>96B6E8B3-5E10-496D-BAB6-CCEE876D64D7</id><header>M1 по дням</header><tables>
<table type="Fact" mode="grd"><id>96B6E8B3-0001-4000-8000-000000000001</id><header>M1</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M_KaTrade_M1Daily</name><params>
<param><name>@DateFrom</name><datatype>DateTime</datatype></param><param><name>@DateTo</name><datatype>DateTime</datatype></param>
<param><name>@SPV_ID</name><datatype>Int</datatype></param><param><name>@M1_ID</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab>
<tab order="2"><id>96B6E8B3-0002-4000-8000-000000000002</id><header>M2 итоги</header><tables>
<table type="Fact" mode="grd"><id>96B6E8B3-0003-4000-8000-000000000003</id><header>Визиты M1 супервайзера</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_M_KaTrade_M2Daily</name><params>
<param><name>@DateFrom</name><datatype>DateTime</datatype></param><param><name>@DateTo</name><datatype>DateTime</datatype></param>
<param><name>@SPV_ID</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab></tabs></report>', 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
