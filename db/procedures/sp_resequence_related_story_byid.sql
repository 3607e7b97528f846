-- Database.UpdateRelatedSequence: sets the order of the RelatedContent row @t0 to @t1.
UPDATE RelatedContent SET Sequence = @t1 WHERE ID = @t0;
