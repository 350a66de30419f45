/*
 * Drives the shared phone fixture, reset before each test, to check that MainPage's banner area
 * holds a loaded StartApp banner through its renderer and that interstitials appear four counted
 * actions apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Prirerix.Tests
{
    [Collection("phone")]
    public class AdTests
    {
        readonly PhoneFixture phone;

        public AdTests(PhoneFixture phone)
        {
            this.phone = phone;
            // xUnit builds a new instance for each test, so every test starts from a reset phone.
            phone.Reset();
        }

        [Fact]
        public void The_banner_is_a_StartApp_banner_through_its_renderer()
        {
            var renderer = phone.Phone.OnMain(() => Platform.GetRenderer(MainPage.reklayout.Children[0]));

            Assert.IsType<Droid.AdBanner_Droid>(renderer);
            Assert.Equal("StartApp banner (loaded)", renderer.View.ToString());
            // The "1" shows the banner is the first element drawn on the screen.
            Assert.Contains("1 native StartApp banner (loaded)", phone.Phone.Screen());
        }

        [Fact]
        public void Every_fourth_counted_action_shows_an_interstitial()
        {
            var actions = new List<Action>
            {
                () => phone.Phone.Pick("Haber"),
                () => phone.Phone.Tap("| NTV |"),
                () => phone.Phone.Pick("Favoriler"),
                () => phone.Phone.Tap("Favorileri Temizle"),
                () => phone.Phone.Pick("TumKanallar"),
                () => phone.Phone.Tap("| ATV |"),
                () => phone.Phone.Tap("| ATV |"),
                () => phone.Phone.Pick("Haber"),
            };
            var shownAfter = new List<int>();
            for (int i = 0; i < actions.Count; i++)
            {
                // Marking the output length limits the search to text written during this one
                // action.
                int mark = phone.Output.Length;
                actions[i]();
                if (phone.Output.Substring(mark).Contains("[StartApp] interstitial shown"))
                    shownAfter.Add(i);
            }

            Assert.Equal(2, shownAfter.Count);
            // The two shows must be four actions apart, for example after indices 3 and 7.
            Assert.Equal(4, shownAfter[1] - shownAfter[0]);
        }
    }
}
