/*
 * User record, found or created by name; its id keys setting values.
 */
namespace UserSettings.Entities
{
    public class User
    {
        public int id { get; set; }
        public string UserName { get; set; }
    }
}
