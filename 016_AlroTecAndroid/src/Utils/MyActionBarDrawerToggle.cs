/*
 * A drawer toggle that tells drawers apart by an integer Tag on the drawer view. Only Tag 0 gets
 * the base toggle behaviour, the switch of the title to the opened or closed string resource, and
 * the slide animation. Any drawer, whatever its Tag, hides HomeScreen's add menu item while open
 * and shows it again on close, when that item exists.
 */
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;

namespace AlroTec.Android.Utils
{
    [Preserve(AllMembers = true)]
	internal class MyActionBarDrawerToggle : ActionBarDrawerToggle
	{
		private AppCompatActivity mHostActivity;
		private int mOpenedResource;
		private int mClosedResource;
        private IMenu mMenu;

        public MyActionBarDrawerToggle(AppCompatActivity host, DrawerLayout drawerLayout, int openedResource, int closedResource, IMenu menu)
            : base(host, drawerLayout, openedResource, closedResource)
		{
			this.mHostActivity = host;
			this.mOpenedResource = openedResource;
			this.mClosedResource = closedResource;
            this.mMenu = menu;
		}

		public override void OnDrawerOpened(View drawerView)
        {
			// Every drawer view must carry an integer Tag for this cast.
			int drawerType = (int)drawerView.Tag;
			if (HomeScreen.addItem != null)
			{
				HomeScreen.addItem.SetVisible(false);
			}

			if (drawerType == 0)
			{
				base.OnDrawerOpened(drawerView);
				mHostActivity.SupportActionBar.SetTitle(mOpenedResource);
			}
		}

		public override void OnDrawerClosed(View drawerView)
		{
			int drawerType = (int)drawerView.Tag;
			if (HomeScreen.addItem != null)
			{
				HomeScreen.addItem.SetVisible(true);
			}

			if (drawerType == 0)
			{
				base.OnDrawerClosed(drawerView);
				mHostActivity.SupportActionBar.SetTitle(mClosedResource);
			}
		}

		public override void OnDrawerSlide(View drawerView, float slideOffset)
		{
			int drawerType = (int)drawerView.Tag;
			if (drawerType == 0)
			{
				base.OnDrawerSlide(drawerView, slideOffset);
			}
		}

    }
}
