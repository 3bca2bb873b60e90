-- The report list (the host's menu): id, names, library, version, group, type, active flag.
SELECT o.Object_ID, o.ObjectName, o.ObjectShortName, o.ObjectLibrary, o.ObjectVersion,
       o.ObjectGroup_ID, g.ObjectGroupName, o.ObjectType_ID, t.ObjectTypeName, o.IsActive, o.IsAdminToolReport
FROM URM_Object o
LEFT JOIN URM_ObjectGroup g ON g.ObjectGroup_ID = o.ObjectGroup_ID
LEFT JOIN URM_ObjectType t ON t.ObjectType_ID = o.ObjectType_ID
WHERE o.ObjectType_ID = 1
ORDER BY o.ObjectName;
