/*
 * Builder output: the group id as an int, and values keyed by setting enum name; entries may be
 * null.
 */
using System.Collections.Generic;

namespace UserSettings
{
    public class UserSettingsGroupValues<TUserSettingsEnum> where TUserSettingsEnum : struct, System.IConvertible
    {
        public int userSettingGroupId { get; set; }
        public Dictionary<string, UserSettingsValue<TUserSettingsEnum>> userSettingValues { get; set; }
    }
}
