namespace SolvoVia
{
    /// <summary>
    /// One menu switch (Config.MenuAccess): KeyCaption names the menu item, Active shows it.
    /// </summary>
    public class AppSetting
    {
        public string KeyCaption { get; set; }
        public bool Active { get; set; }
    }
}
