/*
 * Provider with no defaults and no setting aliases. Both dictionary methods return the same empty
 * instance, and every group gets the alias "Empty".
 */
using System.Collections.Generic;

namespace UserSettings.Interfaces
{
    public class EmptyUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum> : IDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum>
        where TUserSettingsEnum : struct, System.IConvertible
        where TUserSettingGroupEnum : struct, System.IConvertible
    {
        private Dictionary<TUserSettingsEnum, string> emptyDictionary = new Dictionary<TUserSettingsEnum, string>();

        public Dictionary<TUserSettingsEnum, string> GetDefaultValues()
        {
            return emptyDictionary;
        }

        public Dictionary<TUserSettingsEnum, string> GetUserSettingsEnumAlias()
        {
            return emptyDictionary;
        }

        public string GetUserSettingsGroupEnumAlias(TUserSettingGroupEnum userSettingGroup)
        {
            // This is non-empty, so UserSettingsManager can still create a missing group row,
            // which is then named "Empty" whatever the group.
            return "Empty";
        }
    }
}
