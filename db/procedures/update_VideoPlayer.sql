-- update_VideoPlayer (Database.Update(VideoPlayer)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, title = @page_title, stringdata2 = @player_directory_url, photowidth = @width, photoheight = @height,
  intdata3 = @enable_autoplay, intdata4 = @enable_closed_captioning, stringdata3 = @closed_captioning_directory_url, intdata5 =
  @enable_token_auth, intdata7 = @enable_google_analytics, stringdata9 = @google_account, intdata8 = @enable_akamai_analytics,
  stringdata10 = @akamai_analytics_beacon_url, intdata9 = @enable_nielsen, stringdata4 = @nielsen_config, intdata10 =
  @enable_comscore, stringdata5 = @comscore_config, intdata1 = @enable_replay_button, intdata6 = @enable_playlist_button,
  photoheight1 = @enable_share_button, photowidth1 = @enable_stats_button, photoheight2 = @enable_go_live_button, photowidth2 =
  @enable_fullscreen_button, photoheight3 = @enable_chromecast_button, zipcode = @player_type, archived = @is_active,
  startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate = GETDATE()
WHERE id = @id;
