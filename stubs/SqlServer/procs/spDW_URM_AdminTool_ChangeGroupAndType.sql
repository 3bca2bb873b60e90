UPDATE URM_Object SET ObjectGroup_ID = @ObjectGroup_ID, ObjectType_ID = @ObjectType_ID WHERE Object_ID = @Object_ID;
