-- Assemblies of the common type (shared libraries, not reports).
SELECT o.Object_ID, o.ObjectName, o.ObjectLibrary, o.ObjectVersion, o.IsActive
FROM URM_Object o
WHERE o.ObjectType_ID = 2
ORDER BY o.ObjectLibrary;
