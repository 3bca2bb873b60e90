-- POC mapping progress (part 031): the questionnaire filled for each mapped outlet (POC_Outlet, in wccppocmappingdata.sql)
-- and the fields of its client card with their values (NULL or '' while not filled).
CREATE TABLE POC_Questionnaire (POC_ID int PRIMARY KEY, Filled bit, FillDate date);
INSERT INTO POC_Questionnaire VALUES (1001, 1, '2019-03-12'), (1002, 1, '2019-03-15'), (1003, 0, NULL), (1004, 1, '2019-04-02'),
 (1005, 0, NULL), (1006, 1, '2019-03-20'), (1007, 0, NULL), (1008, 1, '2019-05-10'), (2001, 1, '2019-09-15'), (2003, 0, NULL);

CREATE TABLE POC_CardField (POC_ID int, FieldName nvarchar(50), Value nvarchar(200));
INSERT INTO POC_CardField VALUES
 (1001, 'Телефон', '+7 495 100-00-01'), (1001, 'Контактное лицо', 'Сергей'), (1001, 'Часы работы', '12-02'),
 (1002, 'Телефон', NULL), (1002, 'Контактное лицо', 'Анна'), (1002, 'Часы работы', ''),
 (1003, 'Телефон', '+7 495 100-00-03'), (1003, 'Контактное лицо', NULL), (1003, 'Часы работы', NULL),
 (1004, 'Телефон', '+7 487 200-00-04'), (1004, 'Контактное лицо', 'Олег'), (1004, 'Часы работы', '08-22'),
 (1006, 'Телефон', '+7 862 300-00-06'), (1006, 'Контактное лицо', NULL), (1006, 'Часы работы', '10-24'),
 (1007, 'Телефон', NULL), (1007, 'Контактное лицо', NULL), (1007, 'Часы работы', NULL);
