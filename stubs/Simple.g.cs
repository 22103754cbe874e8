// What Silverlight's XAML compiler would write for Simple.xaml: the field that x:Name="root" names.
using System.Windows.Controls;

namespace ElriNo.TurnstileSimple
{
    public partial class Simple
    {
        internal Canvas root;
    }
}
