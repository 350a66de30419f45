/*
 * Makes the Xamarin.Forms application whose page is a new MainPage.
 */
using Xamarin.Forms;

namespace Prirerix
{
    public class App : Application
    {
        public App()
        {
            MainPage = new MainPage();
        }
    }
}
