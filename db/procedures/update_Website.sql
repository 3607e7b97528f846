-- update_Website (Database.Update(Website)): writes the fields into the stories row @id.
UPDATE stories SET linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline = @display_name_headline,
  title = @page_title, subtitle = @website_type, stringdata10 = @google_ua, smallsubhead = @google_tag_manager_, city =
  @google_ga4_account, state = @google_optimize, byline = @google_stream, smallsubhead1 = @akamai_media_anlaytics_beacon,
  stringdata2 = @meta_description, stringdata3 = @meta_copyright, stringdata4 = @meta_keywords, stringdata5 = @meta_author,
  stringdata6 = @meta_charset, stringdata7 = @k2_key, association = @settings_key, stringdata8 = @api_token, url = @url,
  stringdata9 = @FacebookAppID, stringdata11 = @FacebookJavascript, photocaption3 = @FooterJavascript, stringdata12 =
  @css_filepath, stringdata13 = @js_filepath, stringdata16 = @img_filepath, stringdata18 = @photo_base_url, address1 =
  @photopack_cdn_base_url, address2 = @photopack_fully_qualified_base_url, stringdata17 = @wordpress_reference, stringdata14 =
  @master_file, stringdata15 = @schedule_rssfeed_url, phone = @yearly_subscription_amount, archived = @is_active, startpublishdate
  = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
