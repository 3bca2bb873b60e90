-- AGNTProject module (part 007): periods, regions, distributors, employee base, period settings and partner payments in schema AP.
ATTACH DATABASE ':memory:' AS AP;

-- Status: 1 open, 2 closed.
CREATE TABLE AP.Period (Period_id int PRIMARY KEY, Period_name nvarchar(50), DateFrom datetime, DateTo datetime, Status int);
INSERT INTO AP.Period VALUES
 (1, 'Январь 2024', '2024-01-01', '2024-01-31', 2), (2, 'Февраль 2024', '2024-02-01', '2024-02-29', 2),
 (3, 'Март 2024', '2024-03-01', '2024-03-31', 1), (4, 'Апрель 2024', '2024-04-01', '2024-04-30', 1);

CREATE TABLE AP.Country (Country_id int PRIMARY KEY, Country_name nvarchar(50));
INSERT INTO AP.Country VALUES (1, 'Россия'), (2, 'Казахстан'), (3, 'Беларусь');

-- Status: 2 active, 9 inactive (as everywhere in AP).
CREATE TABLE AP.Region (Region_id int PRIMARY KEY, Region_name nvarchar(50), Country_id int, Status int);
INSERT INTO AP.Region VALUES
 (11, 'Москва', 1, 2), (12, 'Санкт-Петербург', 1, 2), (13, 'Урал', 1, 2), (14, 'Сибирь', 1, 9),
 (21, 'Алматы', 2, 2), (22, 'Астана', 2, 2), (31, 'Минск', 3, 2);

-- Access level per SQL login: 0 none, 1 view, 2 view and edit.
CREATE TABLE AP.UserAccess (login nvarchar(128) PRIMARY KEY, AccessLevel int);
INSERT INTO AP.UserAccess VALUES ('sa', 2), ('tester', 2), ('reports', 2), ('app_user', 2), ('agnt_viewer', 1), ('guest_user', 0);

CREATE TABLE AP.UserType (userType_id int PRIMARY KEY, userType_name nvarchar(50));
INSERT INTO AP.UserType VALUES (1, 'Торговый агент'), (2, 'Мерчендайзер');

CREATE TABLE AP.WorkSchema (WorkSchema_id int PRIMARY KEY, WorkSchema_name nvarchar(50));
INSERT INTO AP.WorkSchema VALUES (1, '5/2'), (2, '2/2'), (3, '6/1');

CREATE TABLE AP.StatusSector (Status_id int PRIMARY KEY, Status_name nvarchar(50));
INSERT INTO AP.StatusSector VALUES (2, 'Активный'), (9, 'Неактивный');

-- Spending limits (compensations) per period; value_code names the compensation.
CREATE TABLE AP.CS_LimitsOfSpends (limits_id bigint PRIMARY KEY, period_id int, value_code nvarchar(50), value bigint, Status int);
INSERT INTO AP.CS_LimitsOfSpends VALUES
 (1, 3, 'PublicTr', 500, 2), (2, 3, 'PublicTr', 1000, 2), (3, 3, 'Connection', 300, 2), (4, 3, 'ConnectionTablet', 200, 2),
 (5, 3, 'Food', 1500, 2), (6, 3, 'Food', 2000, 2), (7, 3, 'Food', 1200, 9), (8, 3, 'Stationery', 100, 2),
 (9, 4, 'PublicTr', 500, 2), (10, 4, 'Connection', 300, 2), (11, 4, 'Food', 1500, 2), (12, 4, 'Stationery', 100, 2);

-- Bonus and amortization per user type and level; a NULL value is switched off.
CREATE TABLE AP.CS_BonusAmount (Bonus_id bigint PRIMARY KEY, period_id int, userType_id int, userLevel int, value decimal(9,2));
INSERT INTO AP.CS_BonusAmount VALUES (1, 3, 1, 1, 5000), (2, 3, 1, 2, 7000), (3, 3, 2, 1, 3000), (4, 3, 2, 2, NULL), (5, 4, 1, 1, 5000);

CREATE TABLE AP.CS_Amortization (amortization_id bigint PRIMARY KEY, period_id int, userType_id int, userLevel int, value decimal(9,2));
INSERT INTO AP.CS_Amortization VALUES (1, 3, 1, 1, 2.5), (2, 3, 1, 2, 3.0), (3, 3, 2, 1, 1.5), (4, 4, 1, 1, 2.5);

-- A country takes part in a period when it has settings for it.
CREATE TABLE AP.CS_CountrySettings (countrySettings_id bigint PRIMARY KEY, period_id int, Country_id int, setting_code nvarchar(50), setting_name nvarchar(100), value decimal(12,2));
INSERT INTO AP.CS_CountrySettings VALUES
 (1, 3, 1, 'FuelPrice', 'Цена топлива, руб/л', 55.5), (2, 3, 1, 'VarPartPerc', 'Переменная часть, %', 30),
 (3, 3, 2, 'FuelPrice', 'Цена топлива, тг/л', 250), (4, 3, 2, 'VarPartPerc', 'Переменная часть, %', NULL),
 (5, 4, 1, 'FuelPrice', 'Цена топлива, руб/л', 56), (6, 1, 1, 'FuelPrice', 'Цена топлива, руб/л', 54), (7, 2, 1, 'FuelPrice', 'Цена топлива, руб/л', 54.5);

CREATE TABLE AP.AgentPaymentType (agentPayment_id INTEGER PRIMARY KEY, typeAgentPayment nvarchar(100), Status int);
INSERT INTO AP.AgentPaymentType VALUES (1, 'Аренда транспорта', 2), (2, 'Маркетинговые услуги', 2), (3, 'Связь', 9);

CREATE TABLE AP.Distributor (distr_id int PRIMARY KEY, distr_name nvarchar(100), Status int);
INSERT INTO AP.Distributor VALUES (101, 'Дистрибьютор Центр', 2), (102, 'Дистрибьютор Нева', 2), (103, 'Дистрибьютор Урал', 2), (104, 'Дистрибьютор Старый', 9), (201, 'Дистрибьютор Алматы', 2);

CREATE TABLE AP.DistribRegion (distr_id int, Region_id int, Status int);
INSERT INTO AP.DistribRegion VALUES (101, 11, 2), (101, 12, 2), (102, 12, 2), (103, 13, 2), (103, 11, 9), (104, 11, 2), (201, 21, 2), (201, 22, 2);

CREATE TABLE AP.PaymentWithPartner (paymentPartner_id bigint PRIMARY KEY, distr_id int, Region_id int, agentPayment_id int, Comment nvarchar(500),
 date_from datetime, date_to datetime, amount decimal(12,2), Status int);
INSERT INTO AP.PaymentWithPartner VALUES
 (1, 101, 11, 1, 'Аренда авто', '2024-01-01', NULL, 20000, 2),
 (2, 101, 12, 2, 'Промо-акция', '2024-03-01', '2024-03-31', 15000, 2),
 (3, 103, 13, 1, 'Аренда авто', '2024-02-01', '2024-02-29', 12000, 2),
 (4, 102, 12, 2, 'Выкладка', '2024-04-01', NULL, 8000, 2),
 (5, 201, 21, 1, 'Аренда авто', '2024-03-01', '2024-04-30', 90000, 2);

-- Employee base: one row per sector (employee position) and period. The compensation columns hold limit ids.
CREATE TABLE AP.EmployeesBase (Sector_id int, Period_id int, Region_id int, Employee_name nvarchar(100), userType_id int, ActiveFrom datetime,
 WorkSchema_id int, Salary1 decimal(12,2), ConstPart_sum decimal(12,2), Amortization_norm decimal(9,2), MileagePerMonth_fact int,
 FuelConsumption_norm decimal(9,2), Fuel_price decimal(9,2), PublicTrCompensation_LimitID bigint, ConnectionCompensation_LimitID bigint,
 ConnectionTabletCompensation_LimitID bigint, FoodCompensation_LimitID bigint, StationeryCompensation_LimitID bigint, WorkDays_total int,
 WorkedDays_num int, AddCompensation decimal(12,2), VariablePartClosingPerc_fact decimal(9,2), CorrectVarPartPrevP_sum decimal(12,2),
 Comment nvarchar(500), Status_id int, PRIMARY KEY (Sector_id, Period_id));
INSERT INTO AP.EmployeesBase VALUES
 (1001, 3, 11, 'Иванов И.И.', 1, '2023-05-01', 1, 60000, 60000, 2.5, 2000, 9.5, 55.5, 2, 3, NULL, 5, 8, 21, 21, 0, 95, 0, '', 2),
 (1002, 3, 11, 'Петров П.П.', 1, '2024-03-11', 1, 50000, 35714.29, 2.5, 1500, 8.0, 55.5, 1, 3, 4, 6, NULL, 21, 15, 1000, 80, -500, 'Новый', 2),
 (1003, 3, 12, 'Сидорова А.А.', 2, '2022-09-01', 2, 45000, 45000, 1.5, NULL, NULL, NULL, 1, NULL, NULL, 5, 8, 21, 21, 0, 100, 0, '', 2),
 (1004, 3, 13, 'Кузнецов С.С.', 1, '2021-02-01', 3, 55000, 0, 3.0, 2500, 10.0, 55.5, NULL, 3, NULL, NULL, NULL, 21, 0, 0, 0, 0, 'Уволен', 9),
 (2001, 3, 21, 'Ахметов Б.Б.', 1, '2023-01-10', 1, 300000, 300000, 2.5, 1800, 9.0, 250, NULL, NULL, NULL, NULL, NULL, 21, 21, 0, 90, 0, '', 2),
 (1001, 2, 11, 'Иванов И.И.', 1, '2023-05-01', 1, 60000, 60000, 2.5, 2100, 9.5, 54.5, 2, 3, NULL, 5, 8, 20, 20, 0, 92, 0, '', 2);
