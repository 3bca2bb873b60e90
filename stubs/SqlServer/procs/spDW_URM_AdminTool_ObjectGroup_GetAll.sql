SELECT ObjectGroup_ID, ObjectGroupName FROM URM_ObjectGroup ORDER BY ObjectGroupName;
