/*
 * One stored setting value for a user, group and setting, each as an int id, optionally scoped by
 * a guid.
 */
using System;

namespace UserSettings.Entities
{
    public class UserSettingValue
    {
        public int id { get; set; }
        public int user_id { get; set; }
        public int userSettingGroup_id { get; set; }
        public int userSetting_id { get; set; }
        public string SettingValue { get; set; }
        public Guid? guid { get; set; }
    }
}
