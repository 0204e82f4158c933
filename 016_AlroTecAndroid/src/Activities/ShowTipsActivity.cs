/*
 * Shows a swipeable series of five tip pages with a row of dots marking the current page. Skip and
 * finish buttons both lead on to the terms screen, or simply close when the terms were already
 * accepted. OnCreate stores the activity in a static field before creating the pager adapter. The
 * nested adapter and the link span read that field for resources, colours and starting activities.
 * Each page is filled in by position, so the layouts array and the switch in SetListRowData must
 * stay in step.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using AlroTec.Android.CustomViews;
using Android.Support.V7.Widget;
using AlroTec.Android.Utils;
using Android.Text;
using Android.Text.Style;
using Android.Text.Method;
using Chimera.Common;

namespace AlroTec.Android.Activities
{
    [Activity(Label = "ShowTipsActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class ShowTipsActivity : BaseActivity
    {
        private ViewPager viewPager;
        private LinearLayout dotsLayout;
        private TextView[] dots;
        public int[] layouts;
        private Button _btnSkip;
        private Button _btnFinish;
        /// <summary>
        /// Static so the nested adapter and span classes can use this activity. It holds the most
        /// recently created instance.
        /// </summary>
        private static Activity _activity;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _activity = this;
            SetContentView(Resource.Layout.ShowTipsLayout);
            // Index matches pager position: ShowTips_2 at positions 0 and 4, ShowTips_1 at 1 to 3.
            // SetListRowData looks up different child views per position, so changing an entry
            // here means changing the matching case there.
            layouts = new int[] { Resource.Layout.ShowTips_2, Resource.Layout.ShowTips_1, Resource.Layout.ShowTips_1, Resource.Layout.ShowTips_1, Resource.Layout.ShowTips_2 };
            viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
            dotsLayout = FindViewById<LinearLayout>(Resource.Id.layoutDots);

            _btnSkip = FindViewById<Button>(Resource.Id.btnSkip);
            _btnFinish = FindViewById<Button>(Resource.Id.btnFinish);
            // Builds the dots before any page event fires, with the first dot highlighted.
            AddDots(0);
            var adapter = new ViewPagerAdapter(layouts, Resources.DisplayMetrics.HeightPixels);
            viewPager.Adapter = adapter;

            viewPager.PageSelected += ViewPager_PageSelected;

            _btnSkip.Click += (sender, e) =>
            {
                NavigateFromTipsScreen();
            };
       
            // Finish does the same as skip; the two differ only in which one is visible.
            _btnFinish.Click += (sender, e) =>
            {
                NavigateFromTipsScreen();
            };
        }

        /// <summary>
        /// When the terms are not yet accepted, the terms screen is started marked as coming from
        /// the splash, and this activity stays open. Otherwise this activity simply closes.
        /// </summary>
        private void NavigateFromTipsScreen()
        {
            var isPersistedData = ViewModelMaster.Instance.AppSettingsVM.TermsAccepted;

            if (!isPersistedData)
            {
                LaunchTermsOfUse();
            }
            else
            {
                Finish();
            }
        }

        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            AddDots(e.Position);

            // On the last page (index 4 of 5), skip is hidden and finish is shown; every other
            // page shows the reverse. Invisible keeps the button's space, so the layout doesn't
            // shift.
            if (e.Position == layouts.Length - 1)
            {
                _btnSkip.Visibility = ViewStates.Invisible;
                _btnFinish.Visibility = ViewStates.Visible;
            }
            else
            {
                _btnSkip.Visibility = ViewStates.Visible;
                _btnFinish.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Rebuilds every dot on each page change rather than recolouring one. All dots get
        /// colorAccent, then the current page's dot gets colorPrimary. For example, page 2 gives
        /// five dots with the third in colorPrimary. currentPage must be below layouts.Length.
        /// </summary>
        private void AddDots(int currentPage)
        {
            dots = new TextView[layouts.Length];
           
            Utilities _utils = Utilities.Instance;

            dotsLayout.RemoveAllViews();

            for (int i = 0; i < dots.Length; i++)
            {
                dots[i] = new TextView(this);
                dots[i].Text = "•";
                dots[i].TextSize = 35;
                dots[i].SetTextColor(_utils.GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.colorAccent)));
                dotsLayout.AddView(dots[i]);
            }

            if (dots.Length > 0)
                dots[currentPage].SetTextColor(_utils.GetColorFromInteger(ContextCompat.GetColor(this, Resource.Color.colorPrimary)));
        }

        /// <summary>
        /// Gives the index offset by i from the current page: current 2 with i 1 gives 3. Nothing
        /// checks it against the page count.
        /// </summary>
        private int GetItem(int i)
        {
            return viewPager.CurrentItem + i;
        }


        private void LaunchTermsOfUse()
        {
            Intent i = new Intent(this, typeof(TermsOfUse));
            i.PutExtra("isFromSplash", true);
            this.StartActivity(i);
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed runs first, then BackPress. If the launching intent carried
            // isFromSplash true, the whole app process is ended rather than just this screen.
            base.OnBackPressed();
            BackPress();
        }

        void BackPress()
        {
            if (Intent.GetBooleanExtra("isFromSplash", false))
            {
                global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
            }
            Finish();
        }

        /// <summary>
        /// A span that forwards taps to the Click delegate. It draws as underlined text in
        /// colorPrimary, taken through the static activity.
        /// </summary>
        class MyClickableSpan : ClickableSpan
        {
            public Action<View> Click;
            public override void OnClick(View widget)
            {
                Click?.Invoke(widget);
            }
            public override void UpdateDrawState(TextPaint ds)
            {
                base.UpdateDrawState(ds);
                Utilities _utils = Utilities.Instance;
                ds.Color = _utils.GetColorFromInteger(ContextCompat.GetColor(_activity, Resource.Color.colorPrimary));
                ds.UnderlineText = true;
            }
        }

        /// <summary>
        /// Supplies one inflated page per entry in the layout array and uses each page's root view
        /// as the pager's key object. The screen height passed in sizes each page's tip image.
        /// </summary>
        public class ViewPagerAdapter : PagerAdapter
        {
            public ViewPagerAdapter(int[] layout, int heightPixels)
            {
                _layout = layout;
                this.heightPixels = heightPixels;
            }

            LayoutInflater layoutInflater;
            private int[] _layout;

            int heightPixels;

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // Inflates through the application context rather than the activity. The
                // activity's own inflater factory, which swaps in custom views, is therefore not
                // on this path.
                layoutInflater = (LayoutInflater)Application.Context.GetSystemService("layout_inflater");
                // Inflates with attachToRoot false, then adds the view explicitly, so the pager
                // controls when it joins the container.
                var view = layoutInflater.Inflate(_layout[position], container, false);
                SetListRowData(view, position);
                container.AddView(view);
                return view;
            }

            void SetListRowData(View view, int position)
            {
                ImageView tipsImage = view.FindViewById<ImageView>(Resource.Id.tipsImage);
                CustomTextView textviewTitle = view.FindViewById<CustomTextView>(Resource.Id.title);
                CustomTextView textviewdescription = view.FindViewById<CustomTextView>(Resource.Id.description);
                CustomTextView textviewAdditionalDescription = view.FindViewById<CustomTextView>(Resource.Id.additionalDescription);

                var layout = view.FindViewById<View>(Resource.Id.mtTap);
                var layout1 = view.FindViewById<View>(Resource.Id.lineMomentAutoEnhance);
                var layout2 = view.FindViewById<View>(Resource.Id.lineMomentCombined);

                // Sized before the content is set, and the same way on every page.
                ResizeImageView(tipsImage);

                switch (position)
                {
                    // Page 0 shows only the image and title, and hides the additional description.
                    case 0:
                        tipsImage.SetImageResource(Resource.Drawable.tips_1_intoduction);
                        textviewTitle.Text = _activity.Resources.GetString(Resource.String.tips_1_title);
                        textviewAdditionalDescription.Visibility = ViewStates.Gone;
                        break;
                    // Pages 1 to 3 fill included sections found by id, so their layout must
                    // contain mtTap, lineMomentAutoEnhance and lineMomentCombined.
                    case 1:
                        tipsImage.SetImageResource(Resource.Drawable.tips_2_multi_image);
                        textviewTitle.Text = _activity.Resources.GetString(Resource.String.tips_2_title);

                        SetValuesInIncludedView(layout, Resource.Drawable.tips_2_mt_tap_auto_enhance,
                            _activity.Resources.GetString(Resource.String.tips_2_section1_title),
                            _activity.Resources.GetString(Resource.String.tips_2_section1_description),
                            false);

                        SetValuesInIncludedView(layout1, Resource.Drawable.tips_2_mt_auto_combined,
                            _activity.Resources.GetString(Resource.String.tips_2_section2_title),
                            _activity.Resources.GetString(Resource.String.tips_2_section2_description),
                            false);

                        SetValuesInIncludedView(layout2, Resource.Drawable.tips_2_mt_combined,
                            _activity.Resources.GetString(Resource.String.tips_2_section3_title),
                            _activity.Resources.GetString(Resource.String.tips_2_section3_description),
                            false);

                        break;
                    case 2:
                        tipsImage.SetImageResource(Resource.Drawable.tips_3_ocr_and_barcode_intoduction);
                        textviewTitle.Text = _activity.Resources.GetString(Resource.String.tips_3_title);

                        SetValuesInIncludedView(layout, Resource.Drawable.tips_2_mt_tap_auto_enhance,
                         _activity.Resources.GetString(Resource.String.tips_3_section1_title),
                         _activity.Resources.GetString(Resource.String.tips_3_section1_description),
                         false);

                        SetValuesInIncludedView(layout1, Resource.Drawable.tips_2_mt_auto_combined,
                            _activity.Resources.GetString(Resource.String.tips_3_section2_title),
                            _activity.Resources.GetString(Resource.String.tips_3_section2_description),
                            false);

                        // Page 2 has only two sections, so the third is hidden.
                        layout2.Visibility = ViewStates.Gone;
                        break;
                    case 3:
                        tipsImage.SetImageResource(Resource.Drawable.tips_4_Whatisthis);
                        textviewTitle.Text = _activity.Resources.GetString(Resource.String.tips_4_title);

                        // Page 3's first section is the only one that shows the clickable link.
                        SetValuesInIncludedView(layout, Resource.Drawable.tips_2_mt_tap_auto_enhance,
                        _activity.Resources.GetString(Resource.String.tips_4_section1_title),
                        _activity.Resources.GetString(Resource.String.tips_4_section1_description),
                        true);

                        // A null description makes SetValuesInIncludedView hide that section's
                        // description.
                        SetValuesInIncludedView(layout1, Resource.Drawable.tips_2_mt_auto_combined,
                        _activity.Resources.GetString(Resource.String.tips_4_section2_title),
                        null,
                        false);

                        layout2.Visibility = ViewStates.Gone;
                        break;
                    // Page 4 uses the description fields of its layout instead of included
                    // sections, and re-shows the additional description hidden on page 0.
                    case 4:
                        tipsImage.SetImageResource(Resource.Drawable.tips_5_make_smarter_scans);
                        textviewTitle.Text = _activity.Resources.GetString(Resource.String.tips_49_title);
                        textviewdescription.Text = _activity.Resources.GetString(Resource.String.tips_5_information);

                        textviewAdditionalDescription.Visibility = ViewStates.Visible;
                        textviewAdditionalDescription.Text = _activity.Resources.GetString(Resource.String.tips_5_additional_information);

                        break;
                    // Positions beyond 4 leave the inflated layout as it is.
                    default:
                        break;
                }
            }

            void ResizeImageView(ImageView image)
            {
				// Sets the image to 57% of the screen height, truncated: 1920 px gives 1094. It
				// changes the existing layout params in place, so the image must already have
				// params from inflation.
				image.LayoutParameters.Height = (int)(heightPixels * 0.57); 
            }

            /// <summary>
            /// Fills one included section with an image, title and optional description, and shows
            /// or hides its link row.
            /// </summary>
            void SetValuesInIncludedView(View includedView, int imageId, string title, string description, bool isShowLink)
            {
                ImageView imageView = includedView.FindViewById<ImageView>(Resource.Id.content);
                imageView.SetImageResource(imageId);

                TextView tipsTitle = includedView.FindViewById<TextView>(Resource.Id.tips_title);
                tipsTitle.Text = title;

                TextView tipsDescription = includedView.FindViewById<TextView>(Resource.Id.tips_description);

                if (description != null)
                {
                    tipsDescription.Text = description;
                }
                else
                {
                    tipsDescription.Visibility = ViewStates.Gone;
                }

                LinearLayout tipsLink = includedView.FindViewById<LinearLayout>(Resource.Id.link);
                if (isShowLink)
                {
                    tipsLink.Visibility = ViewStates.Visible;
                    var whatIsThis = includedView.FindViewById<CustomTextView>(Resource.Id.what_is_this);
                    // Appends ")" and spans everything but that last character, so the bracket is
                    // not clickable. For example, 10 characters of text become 11, and the span
                    // covers 0 to 10 exclusive.
                    string text = whatIsThis.Text + ")";
                    SpannableString ss = new SpannableString(text);
                    MyClickableSpan myClickSpan = new MyClickableSpan();
                    Intent intent = new Intent(_activity, typeof(WhatIsThisActivity));
                    // The started screen is told it comes from the splash path, as the terms
                    // screen is.
                    intent.PutExtra("isFromSplash", true);
                    myClickSpan.Click += v =>
                    {
                        (_activity as Context).StartActivity(intent);
                    };
                    ss.SetSpan(myClickSpan, 0, text.Length - 1, SpanTypes.ExclusiveExclusive);
                    whatIsThis.TextFormatted = ss;
                    // Without LinkMovementMethod the TextView would not deliver taps to the span.
                    whatIsThis.MovementMethod = new LinkMovementMethod();
                }
                else
                {
                    tipsLink.Visibility = ViewStates.Gone;
                }
            }

            public override int Count
            {
                get { return _layout.Length; }
            }

            /// <summary>
            /// Matches the instantiated page by identity, since InstantiateItem returns the view
            /// itself as the key.
            /// </summary>
            public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
            {
                return view == objectValue;
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
            {
                var view = (View)objectValue;
                container.RemoveView(view);
            }
        }
    }
}
