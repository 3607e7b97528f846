-- Compass.modify_db_tveverywhere_akamai_callback: @t0 id (0 = new row), @t1..@t20 the callback's fields;
-- the output parameter @newId gets the row's id (the stand-in takes it from the last result's "@newId" column).
INSERT INTO akamai_callback (date_created, data_dump, action, collectionName, deliveryBaseURL, derivatives, errorCode, foreignID,
  libraryID, libraryName, mediaId, objectId, resultCode, resultDescription, sourceFileName, sourceLengthSeconds, status,
  transcodingJobId, watchFolderId, workspaceId)
SELECT @t1, @t2, @t3, @t4, @t5, @t6, @t7, @t8, @t9, @t10, @t11, @t12, @t13, @t14, @t15, @t16, @t17, @t18, @t19, @t20
WHERE IFNULL(@t0, 0) = 0;
UPDATE akamai_callback SET date_created = @t1, data_dump = @t2, action = @t3, collectionName = @t4, deliveryBaseURL = @t5,
  derivatives = @t6, errorCode = @t7, foreignID = @t8, libraryID = @t9, libraryName = @t10, mediaId = @t11, objectId = @t12,
  resultCode = @t13, resultDescription = @t14, sourceFileName = @t15, sourceLengthSeconds = @t16, status = @t17,
  transcodingJobId = @t18, watchFolderId = @t19, workspaceId = @t20
WHERE id = @t0 AND @t0 > 0;
SELECT CASE WHEN IFNULL(@t0, 0) > 0 THEN @t0 ELSE last_insert_rowid() END AS "@newId";
