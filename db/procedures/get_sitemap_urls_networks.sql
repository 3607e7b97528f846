-- sitemap.aspx (network sites): as get_sitemap_urls, the URLs of the published menu items (category 104) of website @websiteID.
SELECT MIN(ID) AS id, MIN(Headline) AS headline, MAX(ModifyDate) AS modifydate, URL AS url FROM stories
WHERE Category = 104 AND intData2 = @websiteID AND IFNULL(URL, '') <> '' AND Archived = 1
  AND IFNULL(StartPublishDate, '') <= GETDATE() AND IFNULL(EndPublishDate, '9999') >= GETDATE()
GROUP BY URL ORDER BY MIN(ID);
