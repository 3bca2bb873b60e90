-- AU pivot report (part 008): trade campaigns (actions) and, per campaign, the outlets taking part with the planned
-- and sold quantity of each campaign SKU; Staff_id is the outlet's M2 (DW_Staff in common.sql).
CREATE TABLE AU_Action (Action_ID int PRIMARY KEY, ActionName nvarchar(100), DateFrom date, DateTo date);
INSERT INTO AU_Action VALUES (1, 'Летний бар 2019', '2019-06-01', '2019-08-31'), (2, 'Новогодняя акция 2019', '2019-12-01', '2019-12-31'),
 (3, 'Весенний старт 2020', '2020-03-01', '2020-04-30');

CREATE TABLE AU_ActionOutlet (Action_ID int, OutletName nvarchar(100), Staff_id int, Channel_id int, SKU nvarchar(50), PlanQty int, FactQty int);
INSERT INTO AU_ActionOutlet VALUES
 (1, 'Бар "Якорь"', 1011, 1, 'Пиво светлое 0,5', 120, 134), (1, 'Бар "Якорь"', 1011, 1, 'Пиво темное 0,5', 60, 41),
 (1, 'Кафе "Уют"', 1011, 1, 'Пиво светлое 0,5', 80, 80), (1, 'Паб "Дублин"', 1012, 1, 'Пиво темное 0,5', 90, 102),
 (1, 'Магазин "Продукты"', 1021, 2, 'Пиво светлое 0,5', 200, 175),
 (2, 'Магазин "Продукты"', 1021, 2, 'Подарочный набор', 30, 33), (2, 'Минимаркет "24"', 1021, 2, 'Подарочный набор', 20, 12),
 (2, 'Бар "Якорь"', 1011, 1, 'Пиво светлое 0,5', 150, 160);
