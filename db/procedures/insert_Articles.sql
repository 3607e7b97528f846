-- insert_Articles (Database.Insert(Articles)): a new stories row of category 302, its fields in the columns that the Articles mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, stringdata4, stringdata5, stringdata9,
  subtitle, title, stringdata2, filename, largesubhead, largesubhead1, date1, intdata3, byline, owner, intdata7, intdata8,
  intdata9, intdata10, story, stringdata6, stringdata3, intdata5, intdata6, intdata4, photoheight1, photoheight2, archived,
  orig_id, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (302, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @parent_website, @parent_website_url,
  @template_filename, @sub_title, @meta_title, @meta_description, @friendly_url, @link_headline, @teaser, @posted_date_,
  @display_posted_date, @byline, @website_content_source, @article_media_type, @article_content_type, @article_sub_content_type,
  @article_sub_content_type_topic, @story, @qr_code_image_url, @camp_value, @hide_sponsor_text, @no_popup_player, @is_hero,
  @is_premium, @exclude_from_rss_feed, @is_active, @orig_id, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
