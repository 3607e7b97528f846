-- update_MagazineHomePage (Database.Update(MagazineHomePage)): writes the fields into the stories row @id.
UPDATE stories SET intdata2 = @website, linkline = @cms_name, stringdata1 = @cms_description, keywords = @keywords, headline =
  @display_name_headline, stringdata9 = @template_filename, subtitle = @sub_title, title = @meta_title, stringdata2 =
  @meta_description, filename = @friendly_url, largesubhead = @link_headline, largesubhead1 = @teaser, photocaption =
  @listing_type, stringdata10 = @listing_order, city = @listing_layout, stringdata3 = @feed_url, story = @story, author =
  @genre_magazine_label, owner = @specalized_magazine_label, url = @newsstand_url, address1 = @video_listing_url, stringdata11 =
  @javascript, archived = @is_active, startpublishdate = @startpublishdate, endpublishdate = @endpublishdate, modifydate =
  GETDATE()
WHERE id = @id;
