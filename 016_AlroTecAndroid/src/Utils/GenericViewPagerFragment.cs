using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using System;

namespace AlroTec.Android.Utils
{
    /// <summary>
    /// Fragment whose view comes from the delegate passed in. When the system recreates it
    /// through the parameterless constructor, no delegate is set and it shows no view.
    /// </summary>
    [Preserve(AllMembers = true)]
	internal class GenericViewPagerFragment : global::Android.Support.V4.App.Fragment
	{
		private Func<LayoutInflater, ViewGroup, Bundle, View> _view;

        public GenericViewPagerFragment() { }

        public GenericViewPagerFragment(Func<LayoutInflater, ViewGroup, Bundle, View> view) { _view = view; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			return _view?.Invoke(inflater, container, savedInstanceState);
		}
	}
}
