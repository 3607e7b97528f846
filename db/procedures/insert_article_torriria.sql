-- insert_article_torriria (_Generator/ImportWordpressXML_TORRIRIA): a staged WordPress post as a new article (stories category 302),
-- in the columns of insert_Articles; returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata4, stringdata5, stringdata9, subtitle, title,
  stringdata2, filename, largesubhead, largesubhead1, date1, intdata3, byline, owner, intdata7, intdata8, intdata9, story, archived, orig_id,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (302, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @parent_website, @parent_website_url,
  @template_filename, @sub_title, @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @posted_date_,
  @display_posted_date, @byline, @website_content_source, @article_media_type, @article_content_type, @article_sub_content_type, @story,
  @is_active, @orig_id, @startpublishdate, @endpublishdate, IFNULL(@create_date, GETDATE()), GETDATE());
SELECT last_insert_rowid() AS id;
