-- import_wordpress_photos_to_compass_torriria (_Generator/ImportWordpressXMLPhoto): the staged WordPress photos of website @WEBSITE_ID
-- (of batch @batchguid, all when NULL) become photos (stories category 200) as the generator's insertphoto builds them: link line
-- 'TORRIRIA - ' + the photo name, the list thumbnail and the full picture, orig_id = the WordPress post the photo belongs to.
-- A photo already imported (same link line and website) is left as it is.
INSERT INTO stories (Category, Filename, LinkLine, Headline, Byline, ColumnistPhoto, PhotoUrl, PhotoCaption, PhotoUrl1, PhotoCaption1,
  PhotoUrl2, PhotoCaption2, Title, SubTitle, Keywords, StringData1, StringData2, intData2, intData8, StringData18, Story, CreateDate,
  ModifyDate, Active, Archived, Locked, LockedBy, StartPublishDate, EndPublishDate, orig_id)
SELECT 200, '', 'TORRIRIA - ' || p.photoname, '', '', p.importBatch, p.listthumb, p.caption, p.fullpath, p.caption, p.fullpath, p.caption,
  p.photoname, '', p.keywords, p.photoname, '', p.websiteID, 0, 'imported - ' || IFNULL(@website_name, '') || ' photo on article', '',
  GETDATE(), GETDATE(), 1, 1, 0, '', GETDATE(), '2055-01-01', p.WordpressParent
FROM import_wordpress_photo_oc p
WHERE p.websiteID = @WEBSITE_ID AND (@batchguid IS NULL OR p.importBatch = @batchguid)
  AND NOT EXISTS (SELECT 1 FROM stories s WHERE s.Category = 200 AND s.intData2 = p.websiteID AND s.LinkLine = 'TORRIRIA - ' || p.photoname);
