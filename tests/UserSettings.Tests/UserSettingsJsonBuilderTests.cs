/*
 * Checks UserSettingsJsonBuilder over a fresh in-memory repository per builder. Every test starts
 * with nothing stored, and defaults come only from the given provider.
 */
using System;
using System.Collections.Generic;
using UserSettings.Example;
using UserSettings.Interfaces;
using Xunit;

namespace UserSettings.Tests
{
    public class UserSettingsJsonBuilderTests
    {
        private static UserSettingsJsonBuilder<ExampleUserSetting, ExampleUserSettingsGroup> Builder(
            IDefaultUserSettingProvider<ExampleUserSetting, ExampleUserSettingsGroup> provider)
        {
            return new UserSettingsJsonBuilder<ExampleUserSetting, ExampleUserSettingsGroup>(
                "alice",
                ExampleUserSettingsGroup.OrdersGrid,
                new UserSettingsManager<ExampleUserSetting, ExampleUserSettingsGroup>(new InMemoryUserSettingsRepository(), provider));
        }

        [Fact]
        public void BuildsPageSettingsWithOverrides()
        {
            // PageSize starts at the default 20, and the first override sets it to 30. The empty
            // override is ignored, so the value stays 30. The dictionary override sets SortColumn
            // to Name.
            var builder = Builder(new ExampleUserSettingProvider())
                .Add(ExampleUserSetting.PageSize)
                .AddNonRequired(ExampleUserSetting.SortColumn)
                .Override(ExampleUserSetting.PageSize, "30")
                .Override(ExampleUserSetting.PageSize, "")
                .Override(new Dictionary<ExampleUserSetting, string> { { ExampleUserSetting.SortColumn, "Name" } });

            Assert.Equal("30", builder.GetUserSettingValue(ExampleUserSetting.PageSize));
            var groupValues = builder.UserSettingsGroupValues;
            Assert.Equal(1, groupValues.userSettingGroupId);
            Assert.Equal("Name", groupValues.userSettingValues["SortColumn"].settingValue);
            Assert.Equal(ExampleUserSetting.SortColumn, groupValues.userSettingValues["SortColumn"].userSetting_id);
            Assert.True(builder.CheckCurrentUserSettingsGroup(ExampleUserSettingsGroup.OrdersGrid));
            // Group 2 has no enum member and is not the builder's group, so the check is false.
            Assert.False(builder.CheckCurrentUserSettingsGroup((ExampleUserSettingsGroup)2));
        }

        [Fact]
        public void SettingsWithoutValuesThrowUnlessNonRequired()
        {
            // The provider has no defaults, so adding a required setting throws, while
            // AddNonRequired keeps the setting with a null value.
            var builder = Builder(new EmptyUserSettingProvider<ExampleUserSetting, ExampleUserSettingsGroup>());

            Assert.Throws<ArgumentException>(() => builder.Add(ExampleUserSetting.PageSize));
            builder.AddNonRequired(ExampleUserSetting.SortColumn);
            Assert.Null(builder.UserSettingsGroupValues.userSettingValues["SortColumn"]);
            Assert.Null(builder.GetUserSettingValue(ExampleUserSetting.SortColumn));
            // An override fills a non-required setting that had no value.
            Assert.Equal("Name", builder.Override(ExampleUserSetting.SortColumn, "Name").GetUserSettingValue(ExampleUserSetting.SortColumn));
            // PageSize never joined the builder because its Add threw, and overriding it throws.
            Assert.Throws<ArgumentException>(() => builder.Override(ExampleUserSetting.PageSize, "30"));
        }
    }
}
