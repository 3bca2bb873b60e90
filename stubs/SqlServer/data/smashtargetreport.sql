-- SMASH target report (part 036): monthly target periods, the regions (DW_Territory) over their M3s (DW_Staff) of which
-- a login may change the choice, and the targets and facts of the staff under each M3 per period.
CREATE TABLE CAPS_SMASH_Period (Target_ID int PRIMARY KEY, Target_start datetime, DateName nvarchar(50));
INSERT INTO CAPS_SMASH_Period VALUES
 (1, '2024-01-01', 'Январь 2024'), (2, '2024-02-01', 'Февраль 2024'), (3, '2024-03-01', 'Март 2024'),
 (4, '2024-04-01', 'Апрель 2024'), (5, '2024-05-01', 'Май 2024'), (6, '2024-06-01', 'Июнь 2024');

-- M3s whose tick is locked (CAN_MODIFY 0).
CREATE TABLE CAPS_SMASH_LockedM3 (Staff_id int PRIMARY KEY);
INSERT INTO CAPS_SMASH_LockedM3 VALUES (201);

-- Target and fact of each M2 and M1 per period.
CREATE TABLE CAPS_SMASH_Result (Target_ID int, Staff_id int, TargetValue decimal(12,2), FactValue decimal(12,2));
INSERT INTO CAPS_SMASH_Result
SELECT p.Target_ID, s.Staff_id, 100 + s.StaffLevel_ID * 50, 60 + (s.Staff_id * 7 + p.Target_ID * 13) % 90
FROM CAPS_SMASH_Period AS p, DW_Staff AS s WHERE s.StaffLevel_ID IN (1, 2);
