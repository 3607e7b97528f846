/*
 * Serves a group's settings from an in-process cache. GroupSettingRepository is read only on a
 * cache miss, and the loaded list is then cached for a lifetime that the group itself can set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsavel
{
    public class GroupSettings
    {
        #region Public Method 

        public GroupSettings()
        {
            this.cache = new AspNetCache();
            this.repository = new GroupSettingRepository();
        }

        #endregion

        #region Private Field 

        private ICache cache;
        private GroupSettingRepository repository;

        #endregion

        #region Public Method 

        public List<GroupSetting> GetByGroup(string groupName)
        {
            // The group- prefix keeps these entries apart from other keys in the same cache.
            var key = "group-" + groupName; 
            var settings = (List<GroupSetting>)cache.Get(key);
            if (settings == null)
            {
                settings = repository.GetByGroup(groupName);
                var expirationSetting = settings.FirstOrDefault(s => s.Key == "Cache Expiration");
                // The group's own Cache Expiration setting gives the lifetime in seconds, so a
                // value of "60" caches the list for a minute. Without that setting 300 is used,
                // and 300 is also the fallback handed to ToInt for its value.
                var expiresInSeconds = expirationSetting == null ? 300 : expirationSetting.Value.ToInt(300);
                cache.Set(key, settings, DateTime.Now.AddSeconds(expiresInSeconds));
            }
            return settings;
        }

        #endregion

    }
}
