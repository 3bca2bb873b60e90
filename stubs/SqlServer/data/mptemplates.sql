-- Market programme templates (part 025): templates (MPT_Action, one column per template setting), their aims and the
-- items an aim chooses (SKU/KPI trees, equipment class, questionnaire item), presentations, lookups and access per login.
CREATE TABLE MPT_ActionType (ActionType_ID int PRIMARY KEY, ActionType_Name nvarchar(100));
INSERT INTO MPT_ActionType VALUES (1, 'Ценовые активности'), (2, 'ТМ активности'), (3, 'ThR M3 активности'), (4, 'ThR M4 активности');
CREATE TABLE MPT_ActionLevel (Level_ID int PRIMARY KEY, Level_Name nvarchar(50));
INSERT INTO MPT_ActionLevel VALUES (3, 'M3'), (4, 'Регион'), (5, 'Страна');
CREATE TABLE MPT_TargetPeriod (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO MPT_TargetPeriod VALUES (0, 'Помесячно'), (1, 'Понедельно');
CREATE TABLE MPT_TargetRegion (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO MPT_TargetRegion VALUES (0, 'По регионам'), (1, 'По районам'), (2, 'По M3'), (3, 'По M2'), (4, 'По ТТ');
CREATE TABLE MPT_AimType (AimType_ID int PRIMARY KEY, AimType_Name nvarchar(100));
INSERT INTO MPT_AimType VALUES (1, 'Продажи SKU'), (2, 'KPI'), (3, 'Процент'), (4, 'Фактор влияния'), (5, 'Оборудование IPTR'),
 (6, 'Must stock'), (7, 'Анкета');
-- Access per login: 0 read only, 2 read/write, 4 approve.
CREATE TABLE MPT_Access (LOGIN nvarchar(128), ACCESS_LEVEL int);
INSERT INTO MPT_Access VALUES ('tester', 2), ('admin', 4), ('ivanov', 0), ('reports', 2);
CREATE TABLE URM_Position (Position_ID int PRIMARY KEY, PositionName nvarchar(100), isOFF nvarchar(1));
INSERT INTO URM_Position VALUES (1, 'Торговый представитель', 'N'), (2, 'Супервайзер (M2)', 'N'), (3, 'Менеджер территории (M3)', 'N'),
 (4, 'Региональный менеджер (M4)', 'N'), (5, 'Мерчендайзер', 'Y');

CREATE TABLE MPT_Action (Action_ID integer PRIMARY KEY, isApproved bit, Action_Name nvarchar(200), ActionType_ID int, Action_Level int, ChanelType_ID int, Action_Description nvarchar(1000), DisableChangeActivityDescription bit, Initiator int, Planner int, Controller int, Approver int, Executor int, OlChecker int, OL_Edit_Cascade bit, OL_Add_Manually bit, OL_Check_TR bit, Cnt_Edit_Cascade bit, Cnt_Add_Manually bit, Cnt_Check_TR bit, isShowMobile bit, isCheckDateMobile bit, MobileCommentTemplate nvarchar(500), isBaseFromTR bit, Monitoring_After_Action_Month int, Action_Start_Day int, Action_Start_Month int, Action_End_Day int, Action_End_Month int, Base1_Start_Day int, Base1_Start_Month int, Base1_Start_Year_OffSet int, Base1_End_Day int, Base1_End_Month int, Base1_End_Year_OffSet int, Base2_Start_Day int, Base2_Start_Month int, Base2_Start_Year_OffSet int, Base2_End_Day int, Base2_End_Month int, Base2_End_Year_OffSet int, DisableChangeSKU bit, DisableChangeKPI bit, DivTargetByOlType bit, TargetPeriodType int, TargetRegionType int, isEnableMoreOneAim bit);
INSERT INTO MPT_Action VALUES
 (1, 1, 'Скидка на ящик (весна)', 1, 4, 1, 'Ценовая акция в On trade', 0, 3, 2, 3, 4, 1, 2, 0, 1, 0, 0, 0, 0, 1, 0, 'Проверить выкладку', 0, 2, 1, 3, 31, 5, 1, 3, -1, 31, 5, -1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1),
 (2, 0, 'Выкладка ТМ в сетях', 2, 5, 3, 'Дополнительные места выкладки', 0, 3, 2, 3, 4, 1, 2, 0, 1, 0, 0, 0, 0, 1, 0, 'Проверить выкладку', 0, 2, 1, 3, 31, 5, 1, 3, -1, 31, 5, -1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 2, 1),
 (3, 0, 'Холодильники M3', 3, 3, 1, 'Размещение оборудования', 0, 3, 2, 3, 4, 1, 2, 0, 1, 0, 0, 0, 0, 1, 0, 'Проверить выкладку', 0, 2, 1, 3, 31, 5, 1, 3, -1, 31, 5, -1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

-- KPI tree and SKU tree (groups with their items) that aims choose from.
CREATE TABLE MPT_KPI (ID int PRIMARY KEY, PARENT_ID int, NAME nvarchar(100));
INSERT INTO MPT_KPI VALUES (1, NULL, 'Дистрибуция'), (11, 1, 'Наличие SKU'), (12, 1, 'Доля полки'), (2, NULL, 'Активация'),
 (21, 2, 'POSM размещены'), (22, 2, 'Цена на полке');
CREATE TABLE MPT_SKU (ID int PRIMARY KEY, PARENT_ID int, NAME nvarchar(100));
INSERT INTO MPT_SKU VALUES (100, NULL, 'Светлое'), (101, 100, 'Светлое 0,5 ст.'), (102, 100, 'Светлое 1,5 ПЭТ'),
 (200, NULL, 'Темное'), (201, 200, 'Темное 0,5 ст.'), (202, 200, 'Темное 0,45 ж/б');
CREATE TABLE MPT_Question (ID uniqueidentifier PRIMARY KEY, PARENT_ID uniqueidentifier, NAME nvarchar(100));
INSERT INTO MPT_Question VALUES ('6B1F0C1E-0000-4000-8000-000000000001', NULL, 'Анкета выкладки'),
 ('6B1F0C1E-0000-4000-8000-000000000002', '6B1F0C1E-0000-4000-8000-000000000001', 'Есть ли отдельная полка?'),
 ('6B1F0C1E-0000-4000-8000-000000000003', '6B1F0C1E-0000-4000-8000-000000000001', 'Есть ли ценники?');

CREATE TABLE MPT_Aim (Aim_ID integer PRIMARY KEY, Action_ID int, Aim_Name nvarchar(200), AimType_Id int, isUseInCompleted bit, isPeriodCalcAim bit,
 FactCalcPeriod int, FactCalcType int, isUseAimValue bit, IsInReverseExec bit, isAccPerfOfTargetVal bit);
INSERT INTO MPT_Aim VALUES (1, 1, 'Рост продаж светлого', 1, 1, 1, NULL, NULL, NULL, NULL, NULL),
 (2, 1, 'KPI дистрибуции', 2, 1, 1, NULL, NULL, NULL, NULL, NULL),
 (3, 2, 'Темное в сетях', 1, 0, 1, NULL, NULL, NULL, NULL, NULL),
 (4, 3, 'Холодильник в ТТ', 5, 1, 1, NULL, NULL, NULL, NULL, NULL);
-- Items chosen by SKU/KPI/must stock aims (ids of MPT_SKU or MPT_KPI), equipment classes and questionnaire items.
CREATE TABLE MPT_AimItem (Aim_ID int, Item_ID int);
INSERT INTO MPT_AimItem VALUES (1, 101), (1, 102), (2, 11), (2, 12), (3, 201);
CREATE TABLE MPT_AimEquipment (Aim_ID int, EquipmentClass_ID int);
INSERT INTO MPT_AimEquipment VALUES (4, 1);
CREATE TABLE MPT_AimQuestion (Aim_ID int, DocItm uniqueidentifier);

CREATE TABLE MPT_Presentation (Presentation_ID integer PRIMARY KEY, Action_ID int, Presentation_FileName nvarchar(200), Presentation_Data varbinary);
INSERT INTO MPT_Presentation VALUES (1, 1, 'Весна_скидки.pdf', X'255044462D312E340A'), (2, 1, 'Механика.txt', X'D09CD0B5D185D0B0D0BDD0B8D0BAD0B0'),
 (3, 2, 'Выкладка.pptx', X'504B0304');
