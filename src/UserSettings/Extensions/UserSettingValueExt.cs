/*
 * Finds a setting's row among loaded values by int setting id, and throws ArgumentException
 * instead of returning null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UserSettings.Entities;

namespace UserSettings.Extensions
{
    public static class UserSettingValueExt
    {
        public static UserSettingValue BySettingId(this IEnumerable<UserSettingValue> userSettingValues, int setting_id)
        {
            // Takes the first match, so duplicate rows for one setting id resolve to whichever
            // comes first in the sequence.
            UserSettingValue value = userSettingValues.FirstOrDefault(el => el.userSetting_id == setting_id);

            if (value == null)
            {
                throw new ArgumentException(string.Format("Не найдено значение настройки, для настройки с id: {0}", setting_id));
            }

            return value;
        }
    }
}
