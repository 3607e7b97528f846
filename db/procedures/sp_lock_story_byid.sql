-- sp_lock_story_byid (Compass): locks the stories row @t0 for the editor @t1 while it is being edited.
UPDATE stories SET Locked = 1, LockedBy = @t1, LastLockDate = GETDATE() WHERE ID = @t0;
