-- BaseController.GetByRelatedToItemRelatedToListing / GetRelatedWithHero: the published items of type @category_id_needed,
-- in mode RelatedToItemRelatedToListing those related to an item of type @category_id_item that is related to the listing
-- page @listing_page_id, in mode RelatedItem those related to the listing page itself; newest first, page @page of @take
-- (0: all). TotalRowCount is the count over all pages.
-- With the hero: articles carry the columns of vw_ArticleListing (the hero photo, sponsor, video ...).
SELECT s.ID, s.Category, CASE WHEN v.id IS NULL THEN s.Filename ELSE v.Filename END AS Filename, s.LinkLine,
  s.Headline, s.Byline, s.ColumnistPhoto, CASE WHEN v.id IS NULL THEN s.PhotoUrl ELSE v.PhotoUrl END AS PhotoUrl,
  CASE WHEN v.id IS NULL THEN s.PhotoCaption ELSE v.PhotoCaption END AS PhotoCaption, s.PhotoHeight, s.PhotoWidth,
  s.Largesubhead1, s.LargeSubhead, CASE WHEN v.id IS NULL THEN s.PhotoUrl1 ELSE v.PhotoUrl1 END AS PhotoUrl1,
  s.SmallSubhead1, s.SmallSubhead,
  CASE WHEN v.id IS NULL THEN s.PhotoCaption1 ELSE v.PhotoCaption1 END AS PhotoCaption1, s.PhotoHeight1, s.PhotoWidth1,
  CASE WHEN v.id IS NULL THEN s.PhotoUrl2 ELSE v.PhotoUrl2 END AS PhotoUrl2, s.PhotoCaption2, s.PhotoHeight2,
  s.PhotoWidth2, CASE WHEN v.id IS NULL THEN s.PhotoUrl3 ELSE v.PhotoUrl3 END AS PhotoUrl3, s.PhotoCaption3,
  s.PhotoHeight3, s.PhotoWidth3, s.Title, s.SubTitle, s.Keywords, s.StringData1, s.Date1, s.Date2, s.Date3, s.Date4,
  s.Date5, s.Date6, s.Date7, s.Date8, s.StringData2, s.StringData3, s.StringData4, s.StringData5, s.StringData6,
  s.StringData7, s.Author, s.Owner, s.Address1, s.Address2, s.City, s.State, s.Zipcode, s.Country, s.Phone, s.URL,
  s.intData1, s.StringData8, s.StringData9, s.RealData1, s.StringData10, s.StringData11, s.StringData12,
  s.StringData13, s.StringData14, s.StringData15, s.StringData16, s.StringData17, s.intData2, s.intData3, s.intData4,
  s.intData5, s.intData6, s.intData7, s.intData8, s.RealData2, s.intData9, s.StringData18, s.intData10, s.Story,
  s.Sequence, s.Association, s.CreateDate, s.ModifyDate, s.ExpireDate, s.Active, s.Archived, s.Locked, s.LockedBy,
  s.LastLockDate, s.StartPublishDate, s.EndPublishDate, s.RealData3, s.reaDaat4, s.RealData5, s.RealData6, s.RealData7,
  s.orig_id, v.parentwebsite, v.parentwebsiteurl, v.qr_code, v.is_premium_article, v.exclude_from_rss_feed, v.photo_id,
  v.fullWidth_promo_url, v.person_id, v.region_id, v.sponsor_title, v.sponsor_id, v.video_id, v.genre_id,
  0 AS add_image_overlay, COUNT(*) OVER () AS TotalRowCount
FROM stories s LEFT JOIN vw_ArticleListing v ON v.id = s.ID
WHERE s.Category = @category_id_needed AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE()
  AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
  AND CASE WHEN @mode = 'RelatedItem' THEN s.ID IN (SELECT RelatedID FROM RelatedContent WHERE ContentID = @listing_page_id
      AND ContentType = @category_id_needed)
    ELSE s.ID IN (SELECT r2.RelatedID FROM RelatedContent r1 JOIN RelatedContent r2 ON r2.ContentID = r1.RelatedID
      AND r2.ContentType = @category_id_needed WHERE r1.ContentID = @listing_page_id AND r1.ContentType = @category_id_item) END
ORDER BY s.StartPublishDate DESC, s.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
