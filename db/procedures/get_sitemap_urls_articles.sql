-- get_sitemap_urls_articles (sitemap pages): the website's published articles: id, title, teaser, editorial url, photo id,
-- hero photo url, photo caption, photo credit caption, publish date (the columns the callers read by position).
SELECT v.id, v.LargeSubhead AS title, v.Largesubhead1 AS caption, '/editorial/' || IFNULL(v.Filename, '') || '/' || v.id AS url,
  v.photo_id, IFNULL(v.PhotoUrl, '') AS image_url, v.PhotoCaption AS image_title, v.PhotoCaption1 AS image_caption, v.StartPublishDate
FROM vw_ArticleListing v WHERE v.intData2 = @websiteID ORDER BY v.StartPublishDate DESC;
