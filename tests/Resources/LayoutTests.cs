/*
 * Checks the app's resources against its source code. It finds the app project by walking up from
 * the test binary folder and collects every `Resource.Layout` or `Resource.Menu` name the code
 * uses. It then starts the application and an activity, inflates each layout or menu, and compares
 * it with its XML file. The `Screens` table adds checks that given ids in the main layouts resolve
 * to a view or fragment of the expected class. Every test starts the host first, because inflation
 * needs the loaded app and an activity.
 */
extern alias app;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using app::AlroTec.Android;
using Android.App;
using Android.Runtime;
using Android.Views;
using Chimera.Common;
using Xunit;

namespace AlroTec.Tests.Resources
{
    /// <summary>
    /// Every screen can open: each layout and menu the app's code names is read by the stand-in's inflaters, each
    /// element's view is made with its id, and the main screens hold the views their code looks up, of the class it casts to.
    /// </summary>
    public class LayoutTests
    {
        /// <summary>
        /// An empty concrete subclass, so the tests can create and run an activity of the app's
        /// base activity class.
        /// </summary>
        class Host : app::AlroTec.Android.Activities.BaseActivity
        {
        }

        /// <summary>
        /// The android attribute namespace, needed to read `android:id` from the layout and menu
        /// XML.
        /// </summary>
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// Computed once when the type initializes. If no ancestor folder has the project,
        /// `GetDirectoryName` returns null at the root, `Path.Combine` throws, and the class fails
        /// to initialize.
        /// </summary>
        static readonly string App = FindApp(AppContext.BaseDirectory);

        /// <summary>
        /// Recurses to the parent folder until it finds one containing the project folder.
        /// </summary>
        static string FindApp(string dir) => Directory.Exists(Path.Combine(dir, "016_AlroTecAndroid")) ? Path.Combine(dir, "016_AlroTecAndroid") : FindApp(Path.GetDirectoryName(dir));

        /// <summary>The Resource.X constants (layouts or menus) the app's code names.</summary>
        static string[] Named(string kind) => Directory.GetFiles(Path.Combine(App, "src"), "*.cs", SearchOption.AllDirectories)
            .Where(f => !Path.GetFileName(f).StartsWith("Resource", StringComparison.Ordinal) && !f.Contains("Resource+"))
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"\bResource\." + kind + @"\.(\w+)").Select(m => m.Groups[1].Value))
            .Distinct().OrderBy(n => n).ToArray();

        /// <summary>
        /// Reads the public static field of that name through reflection and casts it to int. A
        /// missing field throws an exception naming the type and the constant.
        /// </summary>
        static int Constant(Type kind, string name) => (int)(kind.GetField(name) ?? throw new Exception(kind.Name + "." + name + " has no constant")).GetValue(null);

        /// <summary>The app as it starts (its resources loaded, view models up) and an activity of it with its content view set up.</summary>
        static async Task<Host> StartHost()
        {
            HostData.DataFolder = TestData.NewFolder();
            // The previous instance is kept so the wait below detects the new master created by
            // this start, not one left by an earlier test.
            var before = ViewModelMaster.Instance;
            ActivityThread.StartApplication(typeof(AlroTecApplication));
            // Waits at most 300 × 100 ms (about 30 s) and carries on without failing if
            // initialization never finishes.
            for (int i = 0; i < 300 && !(ViewModelMaster.IsInitialized && ViewModelMaster.Instance != before); i++)
                await Task.Delay(100);
            var host = new Host();
            // The activity is created with no saved state.
            host.PerformCreate(null);
            return host;
        }

        /// <summary>
        /// Matches by simple type name on the object's type or any base type. A `CustomButton`
        /// deriving from `Button` passes for "Button", and a null view never matches.
        /// </summary>
        static bool Is(object view, string cls)
        {
            for (var t = view?.GetType(); t != null; t = t.BaseType)
                if (t.Name == cls)
                    return true;
            return false;
        }

        [Fact]
        public async Task EveryLayoutTheCodeNamesInflatesWithEachElementsClassAndId()
        {
            var host = await StartHost();
            foreach (var name in Named("Layout"))
            {
                var root = host.LayoutInflater.Inflate(Constant(typeof(Resource.Layout), name), null);
                // Walks the root element and all its descendants. Elements without an `android:id`
                // are skipped.
                foreach (var e in XDocument.Load(Path.Combine(App, "Resources", "layout", name + ".xml")).Root.DescendantsAndSelf())
                {
                    var id = (string)e.Attribute(AndroidNs + "id");
                    if (id == null)
                        continue;
                    // Platform ids drop the 12-character "@android:id/" prefix and turn snake case
                    // into Pascal case, so "@android:id/list_container" becomes "ListContainer".
                    // App ids keep the text after the slash, so "@+id/gridview" becomes
                    // "gridview".
                    int value = id.StartsWith("@android:", StringComparison.Ordinal)
                        ? Constant(typeof(global::Android.Resource.Id), string.Concat(id.Substring(12).Split('_').Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1))))
                        : Constant(typeof(Resource.Id), id.Substring(id.IndexOf('/') + 1));
                    var view = root.FindViewById(value);
                    Assert.True(view != null, name + ": no view " + id);
                    // The last dotted segment of the element name is the class, so a fully
                    // qualified "…widget.RecyclerView" becomes "RecyclerView".
                    string cls = e.Name.LocalName.Split('.').Last();
                    // A `<fragment>` element has no view class of that name, so it is checked
                    // through the fragment manager instead.
                    Assert.True(cls == "fragment" ? host.FragmentManager.FindFragmentById(value) != null : Is(view, cls), name + ": " + id + " is " + view.GetType().Name + ", not " + cls);
                }
            }
        }

        [Fact]
        public async Task EveryMenuTheCodeNamesHasItsItems()
        {
            var host = await StartHost();
            foreach (var name in Named("Menu"))
            {
                var menu = new MenuBuilder(host);
                host.MenuInflater.Inflate(Constant(typeof(Resource.Menu), name), menu);
                // Only the root's direct `item` children are counted, so items inside submenus are
                // left out of both the count and the title check.
                var ids = XDocument.Load(Path.Combine(App, "Resources", "menu", name + ".xml")).Root.Elements("item").Select(i => (string)i.Attribute(AndroidNs + "id")).ToArray();
                Assert.Equal(ids.Length, menu.Size());
                foreach (var id in ids)
                    Assert.False(string.IsNullOrEmpty(menu.FindItem(Constant(typeof(Resource.Id), id.Substring(id.IndexOf('/') + 1)))?.Title), name + ": " + id);
            }
        }

        /// <summary>The main screens: each layout with ids the code looks up in it and the class it casts to (a fragment's class for a &lt;fragment&gt;).</summary>
        static readonly string[] Screens =
        {
            "HomeScreen: drawer_layout=DrawerLayout left_drawer=NavigationView toolbar=Toolbar list_item=ListView list_after_resource=ListView content_frame=FrameLayout",
            "Thumbnail_Grid_Layout: gridview=RecyclerView addscan=ImageButton edit=ImageButton settings=ImageButton share=ImageButton",
            "gv_summary_fragment: shortcut_summary_scrollview=ScrollView shortcutName_tv=CustomTextView shortcut_summary_destination_list=ListView autoSendSwitch=SwitchCompat nameLayout=RelativeLayout",
            "scanner_selection_screen: scrolllayout=ScannerSelectionFragment ScannerSelectionsList=ListView searchingforscanners=TextView",
            "SettingsFragment: radiogroup=RadioGroup radioanyDevice=RadioButton radioselectScanner=RadioButton radiocameraCapture=RadioButton",
            "DeveloperTools: LogToFileSw=SwitchCompat DeveloperFeaturesSw=SwitchCompat hillaryService_spinner=Spinner ClearLogButton=CustomButton syncbutton=CustomButton",
            "destination_settings_frag: DestinationFrag=DestinationSettingsListFragment destination_list=ListView dest_set_filetype_spinner=AppCompatSpinner send_btn=CustomButton",
            "cropfragment: cropimageview=CropImageView angleSeekBar=SeekBar crop_save=ImageButton image_layout=RelativeLayout",
            "CameraLayout: preview_texture_view=AspectRatioTextureView quads_draw_view=PageBorderView capture_mode_auto=RadioButton capture_done=Button captured_images=LinearLayout",
            "peer: frag_list=DeviceListFragment",
        };

        [Fact]
        public async Task TheMainScreensHoldTheViewsTheirCodeLooksUp()
        {
            var host = await StartHost();
            foreach (var screen in Screens)
            {
                // Each entry is the layout name with a trailing colon, followed by space-separated
                // "id=Class" pairs.
                var parts = screen.Split(' ');
                string layout = parts[0].TrimEnd(':');
                var root = host.LayoutInflater.Inflate(Constant(typeof(Resource.Layout), layout), null);
                foreach (var (id, cls) in parts.Skip(1).Select(p => (Constant(typeof(Resource.Id), p.Split('=')[0]), p.Split('=')[1])))
                    Assert.True(Is(root.FindViewById(id), cls) || Is(host.FragmentManager.FindFragmentById(id), cls), layout + ": " + cls);
            }
        }
    }
}
