/*
 * Contract UserSettingsManager reads from: default values and setting names keyed by setting enum,
 * and a name per group, used when missing rows must be created.
 */
using System.Collections.Generic;

namespace UserSettings.Interfaces
{
    public interface IDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum>
            where TUserSettingsEnum : struct, System.IConvertible
        where TUserSettingGroupEnum : struct, System.IConvertible
    {
        Dictionary<TUserSettingsEnum, string> GetDefaultValues();
        Dictionary<TUserSettingsEnum, string> GetUserSettingsEnumAlias();
        string GetUserSettingsGroupEnumAlias(TUserSettingGroupEnum userSettingGroup);
    }
}
