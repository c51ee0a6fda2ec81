/*
 * Checks UserSettingsManager against one in-memory repository per test-class instance; xUnit
 * creates a new instance for each test, so each test starts empty. Manager makes a fresh manager
 * over that repository, optionally bound to a link guid, and Value reads one of alice's OrdersGrid
 * settings.
 */
using System;
using System.Linq;
using UserSettings.Example;
using Xunit;

namespace UserSettings.Tests
{
    public class UserSettingsManagerTests
    {
        private const ExampleUserSettingsGroup Group = ExampleUserSettingsGroup.OrdersGrid;

        private readonly InMemoryUserSettingsRepository _repository = new InMemoryUserSettingsRepository();

        private UserSettingsManager<ExampleUserSetting, ExampleUserSettingsGroup> Manager(Guid? guid = null)
        {
            return new UserSettingsManager<ExampleUserSetting, ExampleUserSettingsGroup>(
                _repository, new ExampleUserSettingProvider(), guid);
        }

        private string Value(ExampleUserSetting setting, Guid? guid = null)
        {
            return Manager(guid).GetSingleUserSettingValue("alice", Group, setting).SettingValue;
        }

        [Fact]
        public void FirstReadCreatesUserSettingsGroupAndDefaultsOnce()
        {
            // The first read creates alice, settings 1 and 2, the group named by its alias, and
            // the defaults 20 and Date.
            var values = Manager().GetUserSettingValues("alice", Group).ToList();

            Assert.Equal(new[] { "20", "Date" }, values.Select(el => el.SettingValue));
            Assert.NotNull(_repository.GetUserByName("alice"));
            Assert.Equal(new[] { 1, 2 }, _repository.GetUserSettings(new[] { 1, 2 }));
            Assert.Equal("Таблица заказов", _repository.GetUserSettingsGroup(1).Name);

            // The second read returns the same ids, so the defaults were not inserted again.
            var again = Manager().GetUserSettingValues("alice", Group).ToList();
            Assert.Equal(values.Select(el => el.id), again.Select(el => el.id));
            Assert.Equal("Date", Value(ExampleUserSetting.SortColumn));
        }

        [Fact]
        public void UpdateChangesOnlyThatUsersValue()
        {
            Manager().GetUserSettingValues("alice", Group);
            Manager().UpdateUserSettingValue("alice", Group, ExampleUserSetting.PageSize, "50");

            Assert.Equal("50", Value(ExampleUserSetting.PageSize));
            // bob has never been read, yet a single read gives him the default 20, while alice's
            // 50 stays hers.
            Assert.Equal("20", Manager().GetSingleUserSettingValue("bob", Group, ExampleUserSetting.PageSize).SettingValue);
        }

        [Fact]
        public void LinkManagerInsertsAndReadsOnlyItsOwnValues()
        {
            var guid = Guid.NewGuid();
            Manager().GetUserSettingValues("alice", Group);

            // A manager with a guid tags the inserted value with that guid. The plain read of
            // PageSize still gives the default.
            Manager(guid).InsertNewUserSettingValue("alice", Group, ExampleUserSetting.PageSize, "100");

            // Single shows the link holds only the inserted value and no defaults.
            Assert.Equal("100", Manager(guid).GetUserSettingValues("alice", Group).Single().SettingValue);
            Assert.Equal("20", Value(ExampleUserSetting.PageSize));

            // This update overload takes the setting id as an int.
            Manager(guid).UpdateUserSettingValue("alice", Group, (int)ExampleUserSetting.PageSize, "150");
            Assert.Equal("150", Value(ExampleUserSetting.PageSize, guid));
            Assert.Equal("20", Value(ExampleUserSetting.PageSize));
        }

        [Fact]
        public void SetUserSettingValuesCopiesEachValueUnderItsOwnSetting()
        {
            var guid = Guid.NewGuid();
            Manager().GetUserSettingValues("alice", Group);
            Manager().UpdateUserSettingValue("alice", Group, ExampleUserSetting.SortColumn, "Name");

            // Copies alice's current values under the guid: PageSize at its default 20, SortColumn
            // at the updated Name.
            Manager().SetUserSettingValues("alice", Group, guid, ExampleUserSetting.SortColumn, ExampleUserSetting.PageSize);

            Assert.Equal("20", Value(ExampleUserSetting.PageSize, guid));
            Assert.Equal("Name", Value(ExampleUserSetting.SortColumn, guid));

            Manager().UpdateUserSettingValue("alice", Group, ExampleUserSetting.PageSize, "50");
            // With no settings listed, PageSize is copied again as well, so the link now holds 50.
            Manager().SetUserSettingValues("alice", Group, guid);
            Assert.Equal("50", Value(ExampleUserSetting.PageSize, guid));
        }

        [Fact]
        public void ErrorPaths()
        {
            // An int setting type with a null provider is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() =>
                new UserSettingsManager<int, ExampleUserSettingsGroup>(_repository, null));
            // Group 2 has no enum member and no alias, and reading it throws ArgumentException.
            Assert.Throws<ArgumentException>(() =>
                Manager().GetUserSettingValues("alice", (ExampleUserSettingsGroup)2));
            // Reading under a guid that holds no value throws a plain Exception. Assert.Throws
            // requires that exact type.
            Assert.Throws<Exception>(() => Value(ExampleUserSetting.PageSize, Guid.NewGuid()));
        }
    }
}
