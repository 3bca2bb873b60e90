SELECT ObjectConfig FROM URM_Object WHERE Object_ID = @Object_ID;
