/*
 * Collects chosen settings of one user and group into a name-keyed dictionary. The constructor
 * loads the group's stored values once through the manager. Add and AddNonRequired then copy
 * values for the given settings out of that result, and Override replaces values only for settings
 * already added. A missing setting is an error unless it is marked non-required, in which case it
 * gets a null entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UserSettings.Entities;
using UserSettings.Extensions;

namespace UserSettings
{
    // ReSharper disable once ClassCannotBeInstantiated Because this class always instantiated
    public class UserSettingsJsonBuilder
        <TUserSettingsEnum, TUserSettingGroupEnum>
        where TUserSettingsEnum : struct, IConvertible
        where TUserSettingGroupEnum : struct, IConvertible
    {
        private readonly TUserSettingGroupEnum _userSettingsGroup;
        public string UserName { get; set; }
        private IEnumerable<UserSettingValue> UserSettings { get; set; }
        /// <summary>
        /// Keyed by the setting's enum name (ToString), not its int id; a null value marks a
        /// non-required setting with no stored row.
        /// </summary>
        private Dictionary<string, UserSettingsValue<TUserSettingsEnum>> Settings { get; set; }

        private List<string> NonRequiredSettings { get; set; }

        public UserSettingsJsonBuilder(
            string userName
            , TUserSettingGroupEnum userSettingsGroup,
            IUserSettingsManager
                <TUserSettingsEnum, TUserSettingGroupEnum>
                userSettingManager)
        {
            _userSettingsGroup = userSettingsGroup;
            UserName = userName;
            // No settings are listed, so UserSettingsManager loads every enum member and inserts
            // defaults for missing ones when it has no guid.
            UserSettings = userSettingManager.GetUserSettingValues(UserName, userSettingsGroup);
            Settings = new Dictionary<string, UserSettingsValue<TUserSettingsEnum>>();
            NonRequiredSettings = new List<string>();
        }

        public bool CheckCurrentUserSettingsGroup(TUserSettingGroupEnum userSettingGroup)
        {
            // Compares underlying int values, since == can't be applied to generic struct
            // parameters.
            return Convert.ToInt32(_userSettingsGroup) == Convert.ToInt32(userSettingGroup);
        }

        /// <summary>
        /// Returns this so calls can chain. A failing required setting stops the loop, and the
        /// settings before it stay added.
        /// </summary>
        public UserSettingsJsonBuilder<TUserSettingsEnum, TUserSettingGroupEnum> Add(params TUserSettingsEnum[] userSettings)
        {
            foreach (TUserSettingsEnum setting in userSettings)
            {
                UserSettingsValue<TUserSettingsEnum> userSettingsValue;
                try
                {
                    userSettingsValue = GetUserSettingsValue(setting);
                }
                catch (Exception e)
                {
                    // Only names registered earlier by AddNonRequired turn a failed lookup into a
                    // null entry; any other failure is rethrown.
                    if (NonRequiredSettings.Contains(setting.ToString()))
                    {
                        userSettingsValue = null;
                    }
                    else
                    {
                        throw e;
                    }
                }
                // Dictionary.Add throws if the same setting is added twice, including
                // AddNonRequired after Add.
                Settings.Add(setting.ToString(), userSettingsValue);
            }
            return this;
        }

        /// <summary>
        /// Marks the settings non-required first, so Add stores null for those without a row
        /// instead of throwing.
        /// </summary>
        public UserSettingsJsonBuilder<TUserSettingsEnum, TUserSettingGroupEnum> AddNonRequired(
            params TUserSettingsEnum[] userSettings)
        {
            foreach (TUserSettingsEnum setting in userSettings)
            {
                NonRequiredSettings.Add(setting.ToString());
            }
            return Add(userSettings);
        }

        public UserSettingsJsonBuilder<TUserSettingsEnum, TUserSettingGroupEnum> Override(
            TUserSettingsEnum userSettings,
            string overrideValue)
        {
            var setting = userSettings.ToString();
            UserSettingsValue<TUserSettingsEnum> value;
            if (!Settings.TryGetValue(setting, out value))
            {
                throw new ArgumentException(string.Format("Свойство {0} не добавлено в UserSettings", setting));
            }
            // A null or empty override leaves the current value, even a null entry, unchanged.
            if (string.IsNullOrEmpty(overrideValue))
            {
                return this;
            }
            // A null entry from a missing non-required setting gets a fresh value object to hold
            // the override.
            Settings[setting] = value ?? new UserSettingsValue<TUserSettingsEnum> { userSetting_id = userSettings };
            Settings[setting].settingValue = overrideValue;
            return this;
        }

        public UserSettingsJsonBuilder<TUserSettingsEnum, TUserSettingGroupEnum> Override(
            Dictionary<TUserSettingsEnum, string> overrideValues)
        {
            // Overrides are applied in turn, so a key that was never added throws after earlier
            // keys are already overridden.
            foreach (KeyValuePair<TUserSettingsEnum, string> overrideValue in overrideValues)
            {
                Override(overrideValue.Key, overrideValue.Value);
            }
            return this;
        }

        private UserSettingsValue<TUserSettingsEnum> GetUserSettingsValue(TUserSettingsEnum userSettings)
        {
            // The enum's int value matches userSetting_id; BySettingId throws when no row matches,
            // and Add catches that.
            return new UserSettingsValue<TUserSettingsEnum>
            {
                userSetting_id = userSettings,
                settingValue =
                    UserSettings.BySettingId(Convert.ToInt32(userSettings))
                        .SettingValue
            };
        }

        public string GetUserSettingValue(TUserSettingsEnum userSettings)
        {
            // Throws KeyNotFoundException for a setting never added, and returns null for a
            // non-required setting with no value.
            return Settings[userSettings.ToString()]?.settingValue;
        }

        public UserSettingsGroupValues<TUserSettingsEnum> UserSettingsGroupValues
        {
            get
            {
                // Wraps the live Settings dictionary, not a copy, so later Add or Override calls
                // show up in a result returned earlier.
                return new UserSettingsGroupValues<TUserSettingsEnum>
                {
                    userSettingGroupId = Convert.ToInt32(_userSettingsGroup),
                    userSettingValues = Settings
                };
            }
        }
    }
}
