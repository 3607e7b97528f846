-- update_Articles (Database.Update(Articles)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata4 = @parent_website, stringdata5 = @parent_website_url, stringdata9 = @template_filename,
  subtitle = @sub_title, title = @meta_title, stringdata2 = @meta_description, filename = @friendly_url, largesubhead =
  @link_headline, largesubhead1 = @teaser, date1 = @posted_date_, intdata3 = @display_posted_date, byline = @byline, owner =
  @website_content_source, intdata7 = @article_media_type, intdata8 = @article_content_type, intdata9 = @article_sub_content_type,
  intdata10 = @article_sub_content_type_topic, story = @story, stringdata6 = @qr_code_image_url, stringdata3 = @camp_value,
  intdata5 = @hide_sponsor_text, intdata6 = @no_popup_player, intdata4 = @is_hero, photoheight1 = @is_premium, photoheight2 =
  @exclude_from_rss_feed, archived = @is_active, orig_id = @orig_id, startpublishdate = @startpublishdate, endpublishdate =
  @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
