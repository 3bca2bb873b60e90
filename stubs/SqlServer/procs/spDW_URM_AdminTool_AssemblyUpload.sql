-- Stores a new assembly and answers with its new id. A library that is already stored fails.
SELECT raiserror('Assembly ' || @ObjectLibrary || ' is already uploaded.') AS "@check"
WHERE EXISTS (SELECT 1 FROM URM_Object WHERE ObjectLibrary = @ObjectLibrary);
INSERT INTO URM_Object (Object_ID, ObjectName, ObjectShortName, ObjectLibrary, ObjectData, ObjectConfig,
                        ObjectGroup_ID, ObjectType_ID, IsActive, ObjectVersion, ObjectTypeLibrary, IsAdminToolReport)
VALUES ((SELECT MAX(Object_ID) + 1 FROM URM_Object), @ObjectName, @ObjectShortName, @ObjectLibrary, @ObjectData, @ObjectConfig,
        @ObjectGroup_ID, @ObjectType_ID, @IsActive, @ObjectVersion, @ObjectTypeLibrary, @IsAdminToolReport);
SELECT MAX(Object_ID) AS Object_ID FROM URM_Object;
