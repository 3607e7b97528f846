-- ArticleListingService's content type, region, state, person, event and genre listings: the published articles
-- whose content type is in the comma list @content_types, sub content type in @sub_content_types and topic in @topics (NULL:
-- any); with @with_related 1 a type related to the article (slots of types 138, 140, 146) counts as well as its own. With
-- @related_category the article must have the item @related_id of that type related to it; @website_id (0: any) is its
-- website; @genre_id (0: any) a genre whose slot 3 holds its content type. Ordered by the listing page @listing_page_id's
-- listing order (Alpha, Publish_Date_Asc, else newest first); paged as get_articlelisting_latest.
SELECT a.*, COUNT(*) OVER () AS TotalRowCount FROM vw_ArticleListing a
WHERE (@content_types IS NULL OR ',' || @content_types || ',' LIKE '%,' || a.intData8 || ',%'
    OR @with_related = 1 AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = a.id AND r.ContentType = 138
      AND ',' || @content_types || ',' LIKE '%,' || r.RelatedID || ',%'))
  AND (@sub_content_types IS NULL OR ',' || @sub_content_types || ',' LIKE '%,' || a.intData9 || ',%'
    OR @with_related = 1 AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = a.id AND r.ContentType = 140
      AND ',' || @sub_content_types || ',' LIKE '%,' || r.RelatedID || ',%'))
  AND (@topics IS NULL OR ',' || @topics || ',' LIKE '%,' || a.intData10 || ',%'
    OR @with_related = 1 AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = a.id AND r.ContentType = 146
      AND ',' || @topics || ',' LIKE '%,' || r.RelatedID || ',%'))
  AND (@related_category IS NULL OR EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = a.id
    AND r.ContentType = @related_category AND r.RelatedID = @related_id))
  AND (IFNULL(@website_id, 0) = 0 OR a.intData2 = @website_id)
  AND (IFNULL(@genre_id, 0) = 0 OR EXISTS (SELECT 1 FROM RelatedContent g WHERE g.ContentID = @genre_id AND g.ContentType = 138
    AND g.SubContentType = 3 AND g.RelatedID = a.intData8))
ORDER BY
  CASE WHEN (SELECT lower(StringData10) FROM stories WHERE ID = @listing_page_id) = 'alpha' THEN a.LargeSubhead END,
  CASE WHEN (SELECT lower(StringData10) FROM stories WHERE ID = @listing_page_id) = 'publish_date_asc' THEN a.StartPublishDate END,
  a.StartPublishDate DESC, a.id DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END
OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0) + IFNULL(@start, 0);
