-- The websites (category 100) an article can name as its parent website: domain (the site's URL, which an article's
-- parentwebsite holds) and display name, by name (HostTop10Control, the editorial pages).
SELECT ID AS id, URL AS domain, Headline AS name FROM stories WHERE Category = 100 AND Archived = 1 ORDER BY Headline;
