-- ArticleListingService.GetAudioArticlesByListingPageID / GetAudioArticlesByGenre: the published articles that have a
-- published podcast in their slot 20, with its id, URL, headline and teaser; those related to the listing page
-- @listing_page_id, or with @genre_id those of the genre (as in get_articlelisting_filtered). Newest first, @take rows (0:
-- all) of page @page.
SELECT a.*, pc.ID AS podcastid, pc.URL AS podcast_url, pc.Headline AS podcast_title, pc.Largesubhead1 AS podcast_teaser,
  COUNT(*) OVER () AS TotalRowCount
FROM vw_ArticleListing a JOIN stories pc ON pc.ID = (SELECT RelatedID FROM RelatedContent WHERE ContentID = a.id AND ContentType = 204
  AND SubContentType = 20 ORDER BY Sequence, ID LIMIT 1)
WHERE pc.Archived = 1 AND IFNULL(pc.StartPublishDate, '') <= GETDATE() AND IFNULL(pc.EndPublishDate, '9999') >= GETDATE()
  AND (IFNULL(@genre_id, 0) = 0 AND EXISTS (SELECT 1 FROM RelatedContent r WHERE r.ContentID = @listing_page_id AND r.ContentType = 302
      AND r.RelatedID = a.id)
    OR IFNULL(@genre_id, 0) <> 0 AND EXISTS (SELECT 1 FROM RelatedContent g WHERE g.ContentID = @genre_id AND g.ContentType = 138
      AND g.SubContentType = 3 AND g.RelatedID = a.intData8))
ORDER BY a.StartPublishDate DESC, a.id DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END
OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
