-- insert_redirect (createRedirects): a redirect of an old TORRIRIA URL to the new page; returns the new id.
INSERT INTO redirects_for_torriria (active, oldurl, newtemplate, newcompassid, newcompasscategory, orig_id, newurl, websiteid, friendlyurl)
VALUES (@active, @oldurl, @newtemplate, @newcompassid, @newcompasscategory, @orig_id, @newurl, @websiteid, @friendlyurl);
SELECT last_insert_rowid() AS id;
