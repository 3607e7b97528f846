-- insert_Website (Database.Insert(Website)): a new stories row of category 100, its fields in the columns that the Website mapper reads;
-- returns the new id.
INSERT INTO stories (category, linkline, stringdata1, keywords, headline, title, subtitle, stringdata10, smallsubhead, city,
  state, byline, smallsubhead1, stringdata2, stringdata3, stringdata4, stringdata5, stringdata6, stringdata7, association,
  stringdata8, url, stringdata9, stringdata11, photocaption3, stringdata12, stringdata13, stringdata16, stringdata18, address1,
  address2, stringdata17, stringdata14, stringdata15, phone, archived, startpublishdate, endpublishdate, createdate, modifydate)
VALUES (100, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @website_type, @google_ua,
  @google_tag_manager_, @google_ga4_account, @google_optimize, @google_stream, @akamai_media_anlaytics_beacon, @meta_description,
  @meta_copyright, @meta_keywords, @meta_author, @meta_charset, @k2_key, @settings_key, @api_token, @url, @FacebookAppID,
  @FacebookJavascript, @FooterJavascript, @css_filepath, @js_filepath, @img_filepath, @photo_base_url, @photopack_cdn_base_url,
  @photopack_fully_qualified_base_url, @wordpress_reference, @master_file, @schedule_rssfeed_url, @yearly_subscription_amount,
  @is_active, @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
