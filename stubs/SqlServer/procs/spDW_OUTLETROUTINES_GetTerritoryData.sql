-- Regions and their cities as a tree (ParentID NULL for a region).
SELECT Territory_id AS ID, Parent_id AS ParentID, Name, Level FROM OR_Territory ORDER BY Level, Name;
