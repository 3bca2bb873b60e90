SELECT ObjectType_ID, ObjectTypeName FROM URM_ObjectType ORDER BY ObjectType_ID;
