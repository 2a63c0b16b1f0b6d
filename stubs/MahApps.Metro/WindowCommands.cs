// Stand-in for MahApps.Metro's WindowCommands: a plain items bar for buttons beside a window's title.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class WindowCommands : ToolBar
    {
    }
}
