/*
 * Base for default-setting providers. It keeps the default-value dictionary passed to its
 * constructor and hands it out, while subclasses supply the setting-name and group-name aliases.
 */
using System.Collections.Generic;

using UserSettings.Interfaces;

namespace UserSettings
{
    public abstract class AbstractDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum>
        : IDefaultUserSettingProvider<TUserSettingsEnum, TUserSettingGroupEnum>

        where TUserSettingsEnum : struct, System.IConvertible
        where TUserSettingGroupEnum : struct, System.IConvertible
    {
        protected Dictionary<TUserSettingsEnum, string> DefaultValues;
        protected Dictionary<TUserSettingsEnum, string> EnumAlias;

        /// <summary>
        /// Returns the stored dictionary itself, so a caller that edits it changes the defaults
        /// every later caller sees.
        /// </summary>
        public Dictionary<TUserSettingsEnum, string> GetDefaultValues()
        {
            return DefaultValues;
        }

        public abstract Dictionary<TUserSettingsEnum, string> GetUserSettingsEnumAlias();

        public abstract string GetUserSettingsGroupEnumAlias(TUserSettingGroupEnum userSettingGroup);

        protected AbstractDefaultUserSettingProvider(Dictionary<TUserSettingsEnum, string> defaultValues)
        {
            DefaultValues = defaultValues;
        }
    }
}
