/*
 * Lists the main views numbered from 1, so the default value 0 matches no member.
 */
namespace torvano.Pages
{
    public enum MainViewEnum
    {
        Dashboard = 1,
        Masjids = 2, 
        Notifications = 3,
        Others = 4,
        Chat = 5
    }
}
