-- insert_VideoPlayer (Database.Insert(VideoPlayer)): a new stories row of category 130, its fields in the columns that the VideoPlayer mapper reads;
-- returns the new id.
INSERT INTO stories (category, intdata2, linkline, stringdata1, keywords, headline, title, stringdata2, photowidth, photoheight,
  intdata3, intdata4, stringdata3, intdata5, intdata7, stringdata9, intdata8, stringdata10, intdata9, stringdata4, intdata10,
  stringdata5, intdata1, intdata6, photoheight1, photowidth1, photoheight2, photowidth2, photoheight3, zipcode, archived,
  startpublishdate, endpublishdate, createdate, modifydate)
VALUES (130, @website, @cms_name, @cms_description, @keywords, @display_name_headline, @page_title, @player_directory_url, @width,
  @height, @enable_autoplay, @enable_closed_captioning, @closed_captioning_directory_url, @enable_token_auth,
  @enable_google_analytics, @google_account, @enable_akamai_analytics, @akamai_analytics_beacon_url, @enable_nielsen,
  @nielsen_config, @enable_comscore, @comscore_config, @enable_replay_button, @enable_playlist_button, @enable_share_button,
  @enable_stats_button, @enable_go_live_button, @enable_fullscreen_button, @enable_chromecast_button, @player_type, @is_active,
  @startpublishdate, @endpublishdate, GETDATE(), GETDATE());
SELECT last_insert_rowid() AS id;
