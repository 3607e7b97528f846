-- sitemap_video_page.aspx: the published videos (category 202) of website @websiteID, by column position: id, title, teaser,
-- thumbnail, address (/videodetail/<Filename>/0/<id>), website, modified date, content URL (HLS, else source file),
-- description, Filename.
SELECT v.ID AS id, v.Headline AS title, v.Largesubhead1 AS teaser, IFNULL(v.PhotoUrl1, '') AS thumbnail,
  '/videodetail/' || IFNULL(v.Filename, '') || '/0/' || v.ID AS url, v.intData2 AS website, IFNULL(v.ModifyDate, v.StartPublishDate) AS modifydate,
  COALESCE(NULLIF(v.StringData3, ''), IFNULL(v.URL, '')) AS content_loc, v.StringData2 AS description, v.Filename AS filename
FROM stories v
WHERE v.Category = 202 AND v.intData2 = @websiteID AND v.Archived = 1 AND IFNULL(v.StartPublishDate, '') <= GETDATE()
  AND IFNULL(v.EndPublishDate, '9999') >= GETDATE()
ORDER BY v.StartPublishDate DESC, v.ID DESC;
