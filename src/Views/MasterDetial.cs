/*
 * App-wide static holder for the MasterDetailView menu; it stays null until assigned.
 */
using Xamarin.Forms;

namespace Melvavel.Views
{
    public static class MasterDetial
    {
        public static MasterDetailView Menu;
    }


}
