SELECT ObjectGroup_ID, ObjectType_ID FROM URM_Object WHERE Object_ID = @Object_ID;
