-- get_sitemap_urls_networks (sitemap pages of a network site): the site's page URLs, the published menu items of the menus related to the website
-- @websiteID and of the menus under those items; columns id, title, alt text, url (the callers read the url, column 3).
WITH menus(id) AS (SELECT RelatedID FROM RelatedContent WHERE ContentID = @websiteID AND ContentType = 102),
items(id) AS (SELECT rc.RelatedID FROM RelatedContent rc JOIN menus m ON rc.ContentID = m.id WHERE rc.ContentType = 104),
submenus(id) AS (SELECT rc.RelatedID FROM RelatedContent rc JOIN items i ON rc.ContentID = i.id WHERE rc.ContentType = 102)
SELECT DISTINCT s.ID AS id, s.Headline AS title, s.Title AS alt_text, s.URL AS url FROM stories s
WHERE s.Category = 104 AND s.Archived = 1 AND IFNULL(s.URL, '') <> ''
  AND (s.ID IN (SELECT id FROM items) OR s.ID IN (SELECT rc.RelatedID FROM RelatedContent rc JOIN submenus m ON rc.ContentID = m.id WHERE rc.ContentType = 104))
ORDER BY s.ID;
