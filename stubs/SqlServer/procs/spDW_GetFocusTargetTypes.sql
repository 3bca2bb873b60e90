SELECT Type_ID AS Id, TypeName AS Name FROM MM_FocusTargetType ORDER BY Type_ID;
