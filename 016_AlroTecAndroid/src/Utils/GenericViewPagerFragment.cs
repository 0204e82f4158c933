using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using System;

namespace AlroTec.Android.Utils
{
    /// <summary>
    /// Fragment whose view comes from the delegate passed in. It has no parameterless constructor,
    /// so the system cannot recreate it after process death.
    /// </summary>
    [Preserve(AllMembers = true)]
	internal class GenericViewPagerFragment : global::Android.Support.V4.App.Fragment
	{
		private Func<LayoutInflater, ViewGroup, Bundle, View> _view;

        public GenericViewPagerFragment(Func<LayoutInflater, ViewGroup, Bundle, View> view) { _view = view; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			return _view(inflater, container, savedInstanceState);
		}
	}
}
