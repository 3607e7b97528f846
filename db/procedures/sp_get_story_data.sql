-- sp_get_story_data (Compass: the story editor's data, the video thumbnail page's lock check): the stories row @t0, all its columns
-- in the table's order.
SELECT * FROM stories WHERE ID = @t0;
