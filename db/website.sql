-- The first rows of a new database (the SQL stand-in runs this file after db/schema.sql when it lays out a new database:
-- `--data db/website.sql`): website 1, the website that web.config names (WebsiteId 1), and the Compass item types.

-- Website 1 (Category 100): a network site (SubTitle) on SiteMaster_Network (StringData14). Association is the group of its
-- settings, StringData3 its copyright line, StringData16 its image folder (the AMP master reads it), StringData7 its K2 key
-- (the channel finder sends it to the K2 stand-in), URL its address.
INSERT INTO stories (ID, Category, LinkLine, Headline, Title, SubTitle, StringData14, Association, URL, StringData3, StringData16, StringData7)
  VALUES (1, 100, 'syrovia', 'SyroVia', 'SyroVia', 'Network', '/SiteMaster_Network.Master', 'syrovia', '127.0.0.1:8080', '{{copyright}} SyroVia', '/img', 'belvitro');

-- Its menus (102) and their items (104): the main menu (slot 0) with a Shows item, the footer menu (slot 1) with a Schedule item.
INSERT INTO stories (ID, Category, LinkLine, Headline, URL) VALUES (2, 102, 'main-menu', 'Main', NULL), (3, 104, 'shows-item', 'Shows', '/shows'),
  (4, 102, 'footer-menu', 'Watch', NULL), (5, 104, 'schedule-item', 'Schedule', '/schedule');
-- Its network home page (328; the pages' titles come from it) and the content page (304) of its channel finder.
INSERT INTO stories (ID, Category, LinkLine, Headline, Title) VALUES (6, 328, 'network-home', 'SyroVia Home', 'SyroVia Outdoor Television'),
  (7, 304, 'channel-finder', 'Find Our Channel', 'Channel Finder');
INSERT INTO RelatedContent (ContentID, RelatedID, ContentType, SubContentType, Sequence) VALUES (1, 2, 102, 0, 0), (2, 3, 104, 0, 0),
  (1, 4, 102, 1, 0), (4, 5, 104, 0, 0), (1, 6, 328, 0, 0);

-- A magazine website (not a network site) whose photo packs Compass's photo pack pages make: Address1 is the folder that a
-- pack's folder is made in, Address2 the address of its pictures. The photo pack pages offer only such a website.
INSERT INTO stories (ID, Category, LinkLine, Headline, Title, SubTitle, Address1, Address2)
  VALUES (8, 100, 'syrovia-photopacks', 'SyroVia Magazine', 'SyroVia Magazine', 'Magazine', '/tmp/syrovia/photopacks/', 'http://localhost:8080/photopacks/');

-- Its settings group (the website's Association): the keys that BasePage and the master read (each page fails without them),
-- its caches' lifetimes in seconds (the pages' output, the longer-kept feeds, the queried data) and its channel finder's page.
INSERT INTO GroupSettings ([Group], [Key], [Value]) VALUES ('syrovia', 'searchurl', '/Search-Results.aspx'), ('syrovia', 'cookieID', '0'),
  ('syrovia', 'termsID', '0'), ('syrovia', 'privacyID', '0'), ('syrovia', 'http_status', 'http'), ('syrovia', 'schedule_feed_baseURL', ''),
  ('syrovia', 'Page_Output_Cache_In_Seconds', '300'), ('syrovia', 'Long_Page_Output_Cache_In_Seconds', '300'),
  ('syrovia', 'Query_Data_Cache_In_Seconds', '300'), ('syrovia', 'Channel_Finder_Content_ID', '7');

-- The Compass item types: one a content type of src/Elsavel/Data, pageData its Category, Type its class's name (ZALTEREX_Event
-- shares 400 with Event). HistoryReport and RedirectsReport join them on the item's category; redirectEdit and
-- compass_user_manager list them.
INSERT INTO infotypes (pageData, Type) VALUES (100, 'Website'), (102, 'Menu'), (104, 'MenuItems'), (106, 'AdTagsDisplay'),
  (108, 'AdTagsVideo'), (110, 'Promo'), (112, 'Genre'), (114, 'SubGenre'), (116, 'SubGenreTopic'), (118, 'Email'), (120, 'Wiki'),
  (122, 'Country'), (124, 'StateProvince'), (128, 'VideoCategory'), (130, 'VideoPlayer'), (134, 'Gallery'), (136, 'ArticleMediaType'),
  (138, 'ArticleContentType'), (140, 'ArticleSubContentType'), (142, 'ProgrammingInfo'), (144, 'AutoTextLink'),
  (146, 'ArticleSubContentTypeTopic'), (200, 'Photo'), (202, 'Video'), (204, 'PodCast'), (208, 'LiveStream'), (210, 'Parent_Region'),
  (212, 'Region'), (300, 'ListingPage'), (302, 'Articles'), (304, 'ContentPage'), (306, 'Show'), (308, 'Episode'), (310, 'Sponsor'),
  (312, 'Personality_Host'), (316, 'ProgramBlock'), (318, 'PressRelease'), (322, 'Newsletter'), (324, 'NewsletterItems'),
  (326, 'MagazineHomePage'), (328, 'NetworkHomePage'), (330, 'PortalHomePage'), (400, 'Event'), (401, 'ZALTEREX_Angler_Statistics'),
  (410, 'ZALTEREX_Lake'), (412, 'MagazineIssue'), (414, 'Vendor'), (416, 'Product');
