/*
 * Lists every group setting on an admin page. OnLoad reads all settings from
 * GroupSettingRepository once, binds them to SettingRepeater, and binds the Group names taken from
 * those same settings to GroupRepeater. GroupSetting is the row shape for a setting, and
 * GroupSettingUpdateMessage adds OldKey to it.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Elsavel.Admin.Authentication;
using Elsavel.Data;

namespace Elsavel
{
    public class GroupSettingsPage: compass_base_page
    {
        protected Repeater GroupRepeater;
        protected Repeater SettingRepeater;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var repo = new GroupSettingRepository();

            var groupSettings = repo.GetAll();

            // Group names come only from the loaded settings, so a group that has no settings
            // never appears in GroupRepeater.
            var groups = groupSettings.Distinct(p => p.Group).Select(s => s.Group).ToList();

            // With no settings at all, a single fallback group named Miscellaneous is bound, so
            // GroupRepeater always has at least one item.
            if (groups.Count() == 0)
                groups.Add("Miscellaneous");

            SettingRepeater.DataSource = groupSettings;
            SettingRepeater.DataBind();

            GroupRepeater.DataSource = groups;
            GroupRepeater.DataBind();

        }
    }

    public class GroupSetting
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Group { get; set; }
        public string Description { get; set; }

        public DateTime DateCreated { get; set; }
        public DateTime? DateModified { get; set; }

        public Int32 LastModifiedBy { get; set; }
    }

    public class GroupSettingUpdateMessage: GroupSetting
    {
        public string OldKey { get; set; }
    }
}
