-- Contract clients (ContractMgmtClients): the clients' requisites, settlements, outlet details and sales, contract payments and
-- status history; the clients, outlets and contracts themselves are the CM_* tables of contracts.sql.
CREATE TABLE CCM_FiscalType (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CCM_FiscalType VALUES (1, 'Плательщик НДС'), (2, 'Единый налог'), (3, 'Общая система без НДС');

CREATE TABLE CCM_SettlementType (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CCM_SettlementType VALUES (1, 'Город'), (2, 'Поселок городского типа'), (3, 'Село');

-- Settlements of the sales districts (DW_District, whose Region_id is a DW_Territory region).
CREATE TABLE CCM_Settlement (ID int PRIMARY KEY, DISTRICT_ID int, SETTLEMENT_TYPE int, NAME nvarchar(100));
INSERT INTO CCM_Settlement VALUES (111, 71, 1, 'Подольск'), (113, 71, 2, 'Климовск'), (112, 72, 1, 'Химки'), (114, 72, 2, 'Сходня'),
 (121, 73, 1, 'Тула'), (122, 73, 3, 'Ясная Поляна'), (211, 74, 1, 'Сочи'), (212, 74, 1, 'Адлер');

CREATE TABLE CCM_ClientDetails (CLIENT_ID int PRIMARY KEY, LEGAL_ADDRESS nvarchar(200), EDRPOU nvarchar(10), IIN nvarchar(12),
 FISCALTYPE_ID int, CITY_ID int, ACCOUNTANT nvarchar(100), ACCOUNTANT_PHONE nvarchar(30), NOTES nvarchar(500), ASSIGNEE nvarchar(100),
 ASSIGNEE_APPOINTMENT nvarchar(100), ASSIGNEE_PHONE nvarchar(30), ASSIGNEE_MOBILE nvarchar(30), ASSIGNEE_EMAIL nvarchar(100), CREATED datetime);
INSERT INTO CCM_ClientDetails VALUES
 (1, 'Подольск, ул. Ленина, 5', '12345678', '123456789012', 1, 111, 'Белова Б.Б.', '+7 4967 11-22-33', NULL, 'Пинтов П.П.', 'Директор', '+7 4967 11-22-30', '+7 900 111-22-33', 'pinta@example.ru', '2023-05-10 09:00:00'),
 (2, 'Тула, пр. Ленина, 40', '23456789', '234567890123', 2, 121, 'Глебова Г.Г.', '+7 4872 22-33-44', 'Сеть круглосуточных магазинов', 'Продуктов А.А.', 'Коммерческий директор', NULL, '+7 900 222-33-44', NULL, '2023-08-01 11:30:00'),
 (3, 'Химки, наб. Волги, 2', '34567890', NULL, 3, 112, NULL, NULL, NULL, 'Волгин В.В.', 'Владелец', NULL, '+7 900 333-44-55', NULL, '2024-01-20 15:00:00'),
 (4, 'Сочи, Курортный пр., 100', '45678901', '456789012345', 1, 211, 'Южина Ю.Ю.', '+7 862 44-55-66', NULL, 'Сидоренко С.С.', 'Категорийный менеджер', '+7 862 44-55-60', NULL, 'south@example.ru', '2022-11-15 10:00:00');

-- Outlets that belong to no client yet, to be added to one.
INSERT INTO CM_Outlet VALUES (5010, NULL, 'Кафе "Уют"', 'Климовск, ул. Кирова, 3', 1, 40, 40),
 (5011, NULL, 'Магазин "Ромашка"', 'Ясная Поляна, ул. Мира, 8', 2, 75, 24), (5012, NULL, 'Бар "Якорь"', 'Адлер, ул. Морская, 1', 1, 55, 42);

-- What the outlets' own records say: settlement, type, distributor, and the legal name and code of their owner.
CREATE TABLE CCM_OutletInfo (OL_ID bigint PRIMARY KEY, CITY_ID int, OUTLET_TYPE nvarchar(50), DISTR_ID int, OL_LEGAL_NAME nvarchar(100), OL_EDRPOU nvarchar(10));
INSERT INTO CCM_OutletInfo VALUES
 (5001, 111, 'Бар', 601, 'ООО Пинта', '12345678'), (5002, 111, 'Бар', 601, 'ООО Пинта', '12345678'), (5003, 112, 'Паб', 601, 'ООО Пинта', '12345678'),
 (5004, 121, 'Магазин у дома', 602, 'ООО Продукты-24', '23456789'), (5005, 121, 'Магазин у дома', 602, 'ООО Продукты-24', '23456789'),
 (5006, 112, 'Ресторан', 601, 'ИП Волгин В.В.', '34567890'), (5007, 112, 'Летнее кафе', 601, 'ИП Волгин В.В.', '34567890'),
 (5008, 211, 'Гипермаркет', 603, 'АО Южный', '45678901'), (5009, 111, 'Магазин у дома', 601, 'ООО Пинта', '12345678'),
 (5010, 113, 'Кафе', 601, 'ООО Уют', '56789012'), (5011, 122, 'Магазин у дома', 602, 'ИП Ромашкина Р.Р.', '67890123'),
 (5012, 212, 'Бар', 603, 'ООО Якорь', '78901234');

-- Beer sales of the outlets by month and brand, dal.
CREATE TABLE CCM_OutletSales (OL_ID bigint, MONTH date, BRAND nvarchar(50), DAL decimal(10,2));
INSERT INTO CCM_OutletSales VALUES
 (5001, '2024-02-01', 'Светлое', 90), (5001, '2024-02-01', 'Темное', 25), (5001, '2024-03-01', 'Светлое', 100), (5001, '2024-03-01', 'Темное', 30),
 (5002, '2024-02-01', 'Светлое', 60), (5002, '2024-03-01', 'Светлое', 70), (5002, '2024-03-01', 'Нефильтрованное', 12),
 (5003, '2024-02-01', 'Светлое', 80), (5003, '2024-03-01', 'Светлое', 85), (5009, '2024-03-01', 'Светлое', 40),
 (5004, '2024-03-01', 'Светлое', 250), (5004, '2024-04-01', 'Светлое', 280), (5005, '2024-03-01', 'Светлое', 240), (5005, '2024-04-01', 'Темное', 30),
 (5006, '2024-04-01', 'Светлое', 50), (5007, '2024-05-01', 'Светлое', 30), (5008, '2023-01-01', 'Светлое', 850), (5008, '2023-02-01', 'Светлое', 920),
 (5010, '2024-03-01', 'Светлое', 38), (5011, '2024-03-01', 'Светлое', 70), (5012, '2024-03-01', 'Светлое', 52);

-- Payments made under the contracts by month of their term (MONTH_NUM 1 = month of the planned sign date).
CREATE TABLE CCM_ContractPayment (CONTRACT_ID int, MONTH_NUM int, PAID_SUM decimal(12,2));
INSERT INTO CCM_ContractPayment VALUES (1, 1, 20000), (1, 2, 18000), (2, 1, 15000), (4, 1, 40000), (4, 2, 40000);

-- Status changes of the contracts.
CREATE TABLE CCM_ContractHistory (CONTRACT_ID int, CHANGE_DATE datetime, STATUS_ID int, CHANGED_BY nvarchar(100));
INSERT INTO CCM_ContractHistory VALUES
 (1, '2024-01-15 10:00:00', 1, 'Орлова О.О. (M2)'), (1, '2024-01-18 12:00:00', 2, 'Орлова О.О. (M2)'), (1, '2024-01-25 16:40:00', 3, 'Иванов И.И. (M4 Центр)'),
 (1, '2024-02-01 09:00:00', 5, 'Орлова О.О. (M2)'), (2, '2024-02-20 12:30:00', 1, 'Зайцева З.З. (M2)'), (2, '2024-02-22 10:00:00', 2, 'Зайцева З.З. (M2)'),
 (3, '2024-03-05 09:15:00', 1, 'Орлова О.О. (M2)'), (4, '2022-12-01 16:00:00', 1, 'Директор по продажам'), (4, '2023-01-01 09:00:00', 5, 'Директор по продажам'),
 (4, '2024-01-01 09:00:00', 6, 'Директор по продажам');
