-- search_for_redirect (Compass's redirects page): the redirects whose old or new URL contains @redirect, newest first, with the
-- website's headline and the Compass type's name.
SELECT r.rowid AS id, r.oldurl, r.newcompassid, IFNULL(i.Type, r.newcompasscategory) AS newcompasscategory, r.orig_id AS oldcompassid,
  r.friendlyurl, r.newurl, w.Headline AS websitename, r.redirect_type AS redirecttype, r.redirect_source AS redirectsource,
  r.date_created AS createdate
FROM redirects_new r
LEFT JOIN stories w ON w.ID = r.websiteid
LEFT JOIN infotypes i ON i.pageData = r.newcompasscategory
WHERE r.oldurl LIKE '%' || @redirect || '%' OR r.newurl LIKE '%' || @redirect || '%'
ORDER BY r.date_created DESC;
