-- ArticleListingService.GetByListingPageRelated / GetByPageRelatedByRelatedSubContent / GetArticlesRelatedTo: the published
-- articles related to the item @id as type @category in the slot @subcontentType (-1: any), in the order @listing_order:
-- Related_Sequence (or RelatedOrderBySeq) the related order, Alpha the headline, Publish_Date_Asc oldest first, else newest
-- first. Paged as get_articlelisting_latest.
SELECT a.*, COUNT(*) OVER () AS TotalRowCount FROM RelatedContent rc JOIN vw_ArticleListing a ON a.id = rc.RelatedID
WHERE rc.ContentID = @id AND rc.ContentType = @category AND (IFNULL(@subcontentType, -1) = -1 OR rc.SubContentType = @subcontentType)
ORDER BY
  CASE WHEN lower(IFNULL(@listing_order, '')) IN ('related_sequence', 'relatedorderbyseq') THEN rc.Sequence END,
  CASE WHEN lower(IFNULL(@listing_order, '')) = 'alpha' THEN a.LargeSubhead END,
  CASE WHEN lower(IFNULL(@listing_order, '')) = 'publish_date_asc' THEN a.StartPublishDate END,
  a.StartPublishDate DESC, a.id DESC
LIMIT CASE WHEN IFNULL(@take, 0) > 0 THEN @take ELSE -1 END
OFFSET (max(IFNULL(@page, 1), 1) - 1) * max(IFNULL(@take, 0), 0) + IFNULL(@start, 0);
