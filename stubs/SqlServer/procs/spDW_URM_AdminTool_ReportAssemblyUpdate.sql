UPDATE URM_Object SET ObjectData = @ObjectData, ObjectLibrary = @ObjectLibrary, ObjectVersion = @ObjectVersion
WHERE Object_ID = @Object_ID;
