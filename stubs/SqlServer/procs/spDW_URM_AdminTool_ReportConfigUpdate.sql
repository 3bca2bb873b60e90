UPDATE URM_Object SET ObjectConfig = @ObjectConfig WHERE Object_ID = @Object_ID;
