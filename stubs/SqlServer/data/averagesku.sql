-- Average SKU report (part 009): products by package, the staff's visits (DW_Staff in common.sql) with their invoice lines,
-- and the visits with invoices that the report reads, rebuilt by sp_DW_Visits_With_Invoices_Update.
CREATE TABLE AS_Package (PackageID INT PRIMARY KEY, PackageName NVARCHAR(50));
INSERT INTO AS_Package VALUES (1, 'Бутылка 0,5'), (2, 'Банка 0,45'), (3, 'ПЭТ 1,5');

CREATE TABLE AS_Product (ProductID INT PRIMARY KEY, ProductName NVARCHAR(100), PackageID INT, MinShipment DECIMAL(18,2));
INSERT INTO AS_Product VALUES (11, 'Жигулевское 0,5', 1, 2), (12, 'Балтика 3 0,5', 1, 2), (13, 'Балтика 7 0,5', 1, 1),
 (21, 'Балтика 9 банка', 2, 6), (22, 'Туборг банка', 2, 6), (31, 'Охота ПЭТ 1,5', 3, 1);

CREATE TABLE AS_Visit (VisitID INT PRIMARY KEY, Staff_id INT, VisitDate DATE);
INSERT INTO AS_Visit VALUES (1, 10111, '2024-03-04'), (2, 10111, '2024-03-11'), (3, 10112, '2024-03-05'), (4, 10112, '2024-03-12'),
 (5, 10211, '2024-03-06'), (6, 1012, '2024-03-07'), (7, 10111, '2024-04-02');

CREATE TABLE AS_InvoiceLine (VisitID INT, ProductID INT, Qty DECIMAL(18,2));
INSERT INTO AS_InvoiceLine VALUES (1, 11, 4), (1, 12, 1), (1, 21, 12), (2, 11, 2), (2, 13, 3),
 (3, 11, 5), (3, 12, 3), (3, 13, 2), (3, 22, 6), (4, 31, 2), (5, 11, 10), (5, 21, 24), (6, 12, 2), (7, 11, 3);

CREATE TABLE AS_VisitsWithInvoices (VisitID INT, Staff_id INT, VisitDate DATE, ProductID INT, Qty DECIMAL(18,2));
INSERT INTO AS_VisitsWithInvoices SELECT v.VisitID, v.Staff_id, v.VisitDate, l.ProductID, l.Qty FROM AS_Visit v JOIN AS_InvoiceLine l ON l.VisitID = v.VisitID;
