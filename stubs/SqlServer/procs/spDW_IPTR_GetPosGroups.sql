-- POS (equipment) groups in their display order.
SELECT POSGroup_ID, POSGroup_Name FROM IPTR_POSGroup ORDER BY SortOrder;
