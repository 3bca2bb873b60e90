-- CAPEX in field summary (part 011): the report in the report list with its configuration, the regions each login
-- reaches, POS groups, outlets of customers (TS) and the equipment placed there. Named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (1101, 'CAPEX in field summary', 'CAPEX', 'CAPEXInFieldSummary.dll', NULL,
'<report><tabs><tab order="1"><id>3c2b1a00-0011-4000-8000-000000000001</id><header>CAPEX в полях</header><tables>
<table type="Fact" mode="grd"><id>3c2b1a00-0011-4000-8000-000000000002</id><header>Оборудование в полях</header><tabindex>0</tabindex>
<queries><query><sqlquerytype>Select</sqlquerytype><name>spDW_CAPEX_InFieldSummary</name><params>
<param><name>@Region_ID</name><datatype>Int</datatype><defaultvalue></defaultvalue></param>
<param><name>@POSGroups</name><datatype>NVarChar</datatype><defaultvalue></defaultvalue></param>
<param><name>@ShowTS</name><datatype>Bit</datatype><defaultvalue>0</defaultvalue></param></params></query></queries>
<body><grid><layout><band Caption="Оборудование в полях">
<column FieldName="CUST_NAME" Caption="ТС" Visible="true" Width="180" />
<column FieldName="POSGroup_Name" Caption="Группа оборудования" Visible="true" Width="180" />
<column FieldName="QTY" Caption="Кол-во, шт." Visible="true" Width="90"><SummaryItem SummaryType="Sum" FieldName="QTY" DisplayFormat="{0:n0}" /></column>
<column FieldName="OUTLETS" Caption="ТТ" Visible="true" Width="70"><SummaryItem SummaryType="Sum" FieldName="OUTLETS" DisplayFormat="{0:n0}" /></column>
<column FieldName="CAPEX" Caption="CAPEX, руб." Visible="true" Width="120"><SummaryItem SummaryType="Sum" FieldName="CAPEX" DisplayFormat="{0:n2}" /></column>
</band></layout></grid></body></table></tables></tab></tabs></report>', 2, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);

-- Regions (DW_Territory, level 3) that a login may see.
CREATE TABLE DW_UserRegionAccess (Login nvarchar(128), Region_id int);
INSERT INTO DW_UserRegionAccess VALUES ('reports', 11), ('reports', 12), ('reports', 21), ('tester', 11), ('tester', 12), ('sa', 21);

CREATE TABLE IPTR_POSGroup (POSGroup_ID int PRIMARY KEY, POSGroup_Name nvarchar(50), SortOrder int);
INSERT INTO IPTR_POSGroup VALUES (1, 'Холодильники', 1), (2, 'Разливное оборудование', 2), (3, 'Стеллажи', 3), (4, 'Зонты', 4);

CREATE TABLE CAPEX_Outlet (OL_id int PRIMARY KEY, OL_name nvarchar(100), Region_id int, Cust_name nvarchar(100));
INSERT INTO CAPEX_Outlet VALUES
 (7001, 'Магазин "Колос"', 11, 'ООО Альфа Ритейл'), (7002, 'Супермаркет "Радуга"', 11, 'ООО Альфа Ритейл'),
 (7003, 'Бар "Пинта"', 11, 'ООО Бета Маркет'), (7004, 'Киоск "Тула-Пресс"', 12, 'ООО Бета Маркет'),
 (7005, 'Ресторан "Самовар"', 12, 'ООО Тула-Сеть'), (7006, 'Бар "Прибой"', 21, 'ООО Кубань-Трейд');

-- Equipment at an outlet from DateSetup until DateReturn (NULL while it stands there).
CREATE TABLE CAPEX_Equipment (POS_ID int PRIMARY KEY, POSGroup_ID int, OL_id int, Cost decimal(18,2), DateSetup date, DateReturn date);
INSERT INTO CAPEX_Equipment VALUES
 (1, 1, 7001, 35000, '2022-03-01', NULL), (2, 1, 7001, 52000, '2022-05-15', NULL), (3, 1, 7002, 36000, '2023-02-10', NULL),
 (4, 2, 7003, 78000, '2021-06-01', NULL), (5, 3, 7002, 12000, '2023-04-01', NULL), (6, 1, 7003, 51000, '2020-09-01', '2023-03-01'),
 (7, 1, 7004, 34000, '2022-07-01', NULL), (8, 2, 7005, 80000, '2021-07-01', NULL), (9, 3, 7005, 11500, '2023-01-20', NULL),
 (10, 1, 7006, 37000, '2022-08-01', NULL), (11, 4, 7006, 6000, '2023-05-01', NULL);
