using System.Windows;

namespace CalriRen
{
    public partial class App : Application
    {
    }
}
