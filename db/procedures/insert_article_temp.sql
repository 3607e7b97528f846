-- insert_article_temp (_Generator/ImportWordpressXML_TORRIRIA): a staged post that repeats the WordPress id of the post before it is
-- kept aside in import_article_temp instead of becoming a second article; returns its id there.
INSERT INTO import_article_temp (cms_name, display_name_headline, friendly_url, website, story, orig_id, website_content_source)
VALUES (@cms_name, @display_name_headline, @friendly_url, @website, @story, @orig_id, @website_content_source);
SELECT last_insert_rowid() AS id;
