/*
 * Web API endpoints under the grp route prefix that create, update and delete group settings
 * through a GroupSettingRepository made with each controller instance, checking for key collisions
 * before writing.
 */
using System.Net.Http;
using System.Web.Http;

namespace Elsavel
{
    [RoutePrefix("grp")]
    public class GroupSettingsController : ApiController
    {
        private GroupSettingRepository repository = new GroupSettingRepository();
        /// <summary>
        /// A duplicate Key and Group is not an error response: the caller gets a new GroupSetting
        /// whose only set field is Description, so it must inspect the returned object.
        /// </summary>
        public GroupSetting Post([FromBody] GroupSetting setting)
        {
            var settingCheck = repository.Get(setting.Key, setting.Group);
            if (settingCheck == null)
            {
                return repository.Insert(setting);
            }

            var responseMessage = new GroupSetting();
            responseMessage.Description = "Key already exists";
            return responseMessage;
        }

        /// <summary>
        /// The collision check runs only when the key is being renamed; an empty string means the
        /// update was sent, and the row Update returns is discarded.
        /// </summary>
        public string Put([FromBody] GroupSettingUpdateMessage setting)
        {
            var responseMessage = "";
            if (setting.Key != setting.OldKey)
            {
                var checkSetting = repository.Get(setting.Key, setting.Group);
                if (checkSetting != null)
                {
                    return "key is already used";
                }
            }
            repository.Update(setting.OldKey, setting);
            return responseMessage;
        }

        /// <summary>
        /// Reads lowercase key and group members from the dynamic body and converts each with
        /// ToString before deleting.
        /// </summary>
        public int Delete([FromBody] dynamic setting)
        {
            return repository.Delete(setting.key.ToString(), setting.group.ToString());
        }
    }
}
