-- IPTRA (part 019): its row in the report list with its configuration (tab "Анализ": equipment per staff member and class)
-- and the activity type whose supervisors it lists as responsible. Named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (1191, 'IPTRA: план действий по оборудованию', 'IPTRA', 'IPTRA.dll', NULL, '<report><tabs>
<tab order="1"><id>1F0A9C40-0191-4000-8000-000000000001</id><header>Анализ</header><tables>
<table type="Fact" mode="grd"><id>1F0A9C40-0191-4000-8000-000000000002</id><header>Оборудование и действия по сотрудникам</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_IPTRA_GetAnalysis</name><params>
<param><name>@Date</name><datatype>DateTime</datatype></param><param><name>@ChanelType_ID</name><datatype>Int</datatype></param>
<param><name>@EquipmentClass_ID</name><datatype>Int</datatype></param><param><name>@Staff_ID</name><datatype>Int</datatype></param></params></query></queries></table>
</tables></tab></tabs></report>', 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
INSERT INTO SV_ReportActivityTypes VALUES (1191, 1);
