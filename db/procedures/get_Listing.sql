-- BaseController.GetByRelatedToItemRelatedToListing / GetRelatedWithHero: the published items of type @category_id_needed,
-- in mode RelatedToItemRelatedToListing those related to an item of type @category_id_item that is related to the listing
-- page @listing_page_id, in mode RelatedItem those related to the listing page itself; newest first, page @page of @take
-- (0: all). TotalRowCount is the count over all pages.
SELECT s.*, COUNT(*) OVER () AS TotalRowCount
FROM stories s
WHERE s.Category = @category_id_needed AND s.Archived = 1 AND IFNULL(s.StartPublishDate, '') <= GETDATE()
  AND IFNULL(s.EndPublishDate, '9999') >= GETDATE()
  AND CASE WHEN @mode = 'RelatedItem' THEN s.ID IN (SELECT RelatedID FROM RelatedContent WHERE ContentID = @listing_page_id
      AND ContentType = @category_id_needed)
    ELSE s.ID IN (SELECT r2.RelatedID FROM RelatedContent r1 JOIN RelatedContent r2 ON r2.ContentID = r1.RelatedID
      AND r2.ContentType = @category_id_needed WHERE r1.ContentID = @listing_page_id AND r1.ContentType = @category_id_item) END
ORDER BY s.StartPublishDate DESC, s.ID DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0);
