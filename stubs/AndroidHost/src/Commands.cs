// Stand-in for the Android device: the user's input. One command a line:
//   screen | click ID | longclick ID | type ID TEXT | check ID | item ID N | menu ID | seek ID N
//   drag ID X1 Y1 X2 Y2 | move ID FROM TO | back | wait MS | browse [NAME=VALUE ...] | quit
// browse plays the browser (another app): it opens the page the app last sent to it; with NAME=VALUE pairs it posts
// that page's form with them; a redirect to a scheme an activity of the app filters for comes back to the app.
// IDs are the names in the app's Resource.Id (or android's: home, content, list, button1...). A command acts on
// the top of the screen: a popup menu, else the top dialog, else the resumed activity (its views and drawers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Environment = System.Environment;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public sealed class Commands
    {
        readonly UiThread _ui;
        readonly TextWriter _output;
        readonly Dictionary<string, int> _ids = new Dictionary<string, int>(StringComparer.Ordinal);
        readonly Dictionary<int, string> _names = new Dictionary<int, string>();
        readonly Assembly _app;
        Uri _browserUrl;     // the page the app last asked another app to show
        string _browserPage; // what the browser shows
        readonly System.Net.Http.HttpClient _browser = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new System.Net.CookieContainer() });

        public Commands(Assembly app, UiThread ui, TextWriter output)
        {
            _ui = ui;
            _output = output;
            _app = app;
            ActivityThread.ExternalIntent += (s, intent) =>
            {
                if (intent.Action == Android.Content.Intent.ActionView && intent.Data?.ToString().StartsWith("http") == true)
                {
                    _browserUrl = new Uri(intent.Data.ToString());
                    _browserPage = null;
                }
            };
            foreach (var idClass in new[] { typeof(Android.Resource.Id), app.GetTypes().FirstOrDefault(t => t.FullName == app.GetName().Name + ".Resource+Id") })
            {
                if (idClass == null)
                    continue;
                foreach (var f in idClass.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int value = (int)f.GetValue(null);
                    string name = idClass == typeof(Android.Resource.Id) ? char.ToLowerInvariant(f.Name[0]) + f.Name.Substring(1) : f.Name;
                    _ids[name] = value;
                    _names[value] = name;
                }
            }
        }

        public void Perform(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0];
            string Arg(int i) => i < parts.Length ? parts[i] : throw new HostError("usage: " + Usage(verb));
            int Num(int i) => int.Parse(Arg(i));
            if (verb is "click" or "longclick" or "type" or "check" or "item" or "seek" or "drag" or "move")
                WaitFor(Arg(1));
            switch (verb)
            {
                case "screen":
                    _output.Write(_ui.Invoke(Screen));
                    break;
                case "wait":
                    Thread.Sleep(Num(1));
                    break;
                case "back":
                    _ui.Invoke(Back);
                    break;
                case "click":
                    _ui.Invoke(() => Click(Find(Arg(1))));
                    break;
                case "longclick":
                    _ui.Invoke(() => { Find(Arg(1)).PerformLongClick(); });
                    break;
                case "type":
                    {
                        string text = line.Substring(line.IndexOf(Arg(1), verb.Length, StringComparison.Ordinal) + Arg(1).Length).TrimStart();
                        _ui.Invoke(() => Type(Find(Arg(1)), text));
                        break;
                    }
                case "check":
                    _ui.Invoke(() => Check(Find(Arg(1))));
                    break;
                case "item":
                    _ui.Invoke(() => Item(Find(Arg(1)), Num(2)));
                    break;
                case "menu":
                    _ui.Invoke(() => Menu(Arg(1) == "home" ? Android.Resource.Id.Home : Id(Arg(1))));
                    break;
                case "seek":
                    _ui.Invoke(() => ((SeekBar)Find(Arg(1))).PerformSeek(Num(2)));
                    break;
                case "drag":
                    _ui.Invoke(() => Drag(Find(Arg(1)), Num(2), Num(3), Num(4), Num(5)));
                    break;
                case "move":
                    _ui.Invoke(() => Move(Find(Arg(1)), Num(2), Num(3)));
                    break;
                case "browse":
                    Browse(parts.Skip(1).Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : ""));
                    break;
                default:
                    throw new HostError("unknown command '" + verb + "' (screen, click, longclick, type, check, item, menu, seek, drag, move, back, wait, browse, quit)");
            }
        }

        static string Usage(string verb) => verb switch
        {
            "type" => "type ID TEXT",
            "item" => "item ID N",
            "seek" => "seek ID N",
            "drag" => "drag ID X1 Y1 X2 Y2",
            "move" => "move ID FROM TO",
            "wait" => "wait MS",
            _ => verb + " ID"
        };

        int Id(string name) => _ids.TryGetValue(name, out int id) ? id : throw new HostError("no id named '" + name + "' in Resource.Id");

        string Name(int id) => id == View.NoId ? null : _names.TryGetValue(id, out var n) ? n : "0x" + id.ToString("x");

        static Dialog TopDialog => Dialog.Showing.LastOrDefault(d => d.IsShowing);

        /// <summary>The windows a command can reach, the top one first.</summary>
        IEnumerable<View> Windows()
        {
            foreach (var d in Dialog.Showing.Reverse().Where(d => d.IsShowing))
                yield return d.Window.DecorView;
            var top = ActivityStack.Top;
            if (top != null)
                yield return top.Window.DecorView;
        }

        View Find(string name)
        {
            int id = Id(name);
            foreach (var window in Windows())
            {
                var v = FindShown(window, id) ?? window?.FindViewById(id);
                if (v != null)
                    return v;
                if (TopDialog != null && window == TopDialog.Window.DecorView)
                    break; // a dialog takes the input: the activity under it can't be reached
            }
            throw new HostError("no view '" + name + "' on screen");
        }

        /// <summary>The first view with this id that is shown (visible, on a pager's current page), as a tap finds it.</summary>
        static View FindShown(View v, int id)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
                return null;
            if (v.Id == id)
                return v;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if ((v is not Android.Support.V4.View.ViewPager p || p.IsCurrentPage(g.GetChildAt(i))) && FindShown(g.GetChildAt(i), id) is View found)
                        return found;
            return null;
        }

        /// <summary>Waits, up to 20 s, until a view with this id is on screen: the app may still be on its way there.</summary>
        void WaitFor(string name)
        {
            for (int i = 0; i < 200 && !_ui.Invoke(() => { try { Find(name); return true; } catch (HostError) { return false; } }); i++)
                Thread.Sleep(100);
        }

        void Click(View v)
        {
            if (v is Toolbar toolbar)
                toolbar.PerformNavigationClick();
            else if (!v.Enabled)
                _output.WriteLine("(" + Name(v.Id) + " is disabled)");
            // A tap on a text whose links the LinkMovementMethod handles reaches its (first) link.
            else if (v is TextView { MovementMethod: Android.Text.Method.LinkMovementMethod, Spanned: { } text } tv
                && text.GetSpans(0, text.Length(), typeof(Android.Text.Style.ClickableSpan)).FirstOrDefault() is Android.Text.Style.ClickableSpan link)
                link.OnClick(tv);
            else
                v.PerformClick();
        }

        static void Type(View v, string text)
        {
            if (v is not TextView tv)
                throw new HostError("not a text field: " + v.GetType().Name);
            tv.RequestFocus();
            tv.Text = text;
        }

        static void Check(View v)
        {
            if (v is CompoundButton || v is CheckedTextView)
                v.PerformClick();
            else
                throw new HostError("not a check box or switch: " + v.GetType().Name);
        }

        static void Item(View v, int n)
        {
            switch (v)
            {
                case AdapterView list:
                    if (n < 0 || n >= list.Count)
                        throw new HostError("no row " + n);
                    // A row that takes clicks itself gets the tap; else the list reports an item click.
                    if (list.GetViewForPosition(n) is View row && row.HasOnClickListeners)
                        row.PerformClick();
                    else
                        list.PerformItemClick(n);
                    break;
                case RecyclerView recycler:
                    {
                        recycler.EnsureItemViews();
                        var holder = recycler.FindViewHolderForAdapterPosition(n) ?? throw new HostError("no row " + n);
                        var target = Clickable(holder.ItemView) ?? throw new HostError("row " + n + " takes no click");
                        target.PerformClick();
                        break;
                    }
                case Android.Support.V4.View.ViewPager pager:
                    pager.CurrentItem = n;
                    break;
                default:
                    throw new HostError("not a list: " + v.GetType().Name);
            }
        }

        /// <summary>The view of a row that takes a tap: the row itself or its first descendant with a click listener.</summary>
        static View Clickable(View v)
        {
            if (v.HasOnClickListeners && v.Enabled)
                return v;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if (g.GetChildAt(i) is View c && c.Visibility == ViewStates.Visible && Clickable(c) is View found)
                        return found;
            return null;
        }

        void Menu(int id)
        {
            var popup = PopupMenu.Showing.LastOrDefault();
            if (popup != null)
            {
                if (!popup.Menu.PerformIdentifierAction(id, MenuPerformFlags.None))
                    throw new HostError("the popup menu has no item " + Name(id));
                popup.Dismiss();
                return;
            }
            var top = ActivityStack.Top ?? throw new HostError("no activity on screen");
            if (id == Android.Resource.Id.Home)
            {
                top.PerformOptionsItemSelected(new MenuBuilder(top).Add(0, id, 0, "home"));
                return;
            }
            foreach (var menu in Menus(top))
                if (menu.FindItem(id) != null)
                {
                    menu.PerformIdentifierAction(id, MenuPerformFlags.None);
                    return;
                }
            throw new HostError("no menu item " + Name(id) + " on screen");
        }

        /// <summary>The menus of the screen: the options menu, then toolbars' and navigation views' menus.</summary>
        IEnumerable<IMenu> Menus(Activity top)
        {
            if (top.OptionsMenu != null)
                yield return top.OptionsMenu;
            foreach (var v in Descendants(top.Window.DecorView))
                if (v is Toolbar t)
                    yield return t.Menu;
                else if (v is Android.Support.Design.Widget.NavigationView n)
                    yield return n.Menu;
        }

        internal static IEnumerable<View> Descendants(View v)
        {
            yield return v;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var d in Descendants(g.GetChildAt(i)))
                        yield return d;
        }

        static void Drag(View v, int x1, int y1, int x2, int y2)
        {
            long t = Environment.TickCount64;
            v.DispatchTouchEvent(MotionEvent.Obtain(t, t, MotionEventActions.Down, x1, y1, 0));
            for (int step = 1; step <= 4; step++)
                v.DispatchTouchEvent(MotionEvent.Obtain(t, t + step * 10, MotionEventActions.Move, x1 + (x2 - x1) * step / 4f, y1 + (y2 - y1) * step / 4f, 0));
            v.DispatchTouchEvent(MotionEvent.Obtain(t, t + 50, MotionEventActions.Up, x2, y2, 0));
        }

        static void Move(View v, int from, int to)
        {
            var recycler = v as RecyclerView ?? throw new HostError("not a reorderable list: " + v.GetType().Name);
            recycler.EnsureItemViews();
            for (int i = 0; i < recycler.ItemDecorationCount; i++)
                if (recycler.GetItemDecorationAt(i) is Android.Support.V7.Widget.Helper.ItemTouchHelper helper)
                {
                    if (!helper.PerformDrag(from, to))
                        throw new HostError("row " + from + " can't be moved to " + to);
                    return;
                }
            throw new HostError("the list can't be reordered");
        }

        void Back()
        {
            var popup = PopupMenu.Showing.LastOrDefault();
            if (popup != null)
            {
                popup.Dismiss();
                return;
            }
            var dialog = TopDialog;
            if (dialog != null)
            {
                dialog.OnBackPressed();
                return;
            }
            var top = ActivityStack.Top ?? throw new HostError("no activity on screen");
            top.OnBackPressed();
        }

        /// <summary>The browser: shows the page the app opened; with fields, posts its form; a redirect back to the app goes to the app.</summary>
        void Browse(Dictionary<string, string> fields)
        {
            if (_browserUrl == null)
                throw new HostError("the app opened no page in the browser");
            System.Net.Http.HttpResponseMessage reply;
            if (_browserPage == null || fields.Count == 0)
                reply = _browser.GetAsync(_browserUrl).Result;
            else
            {
                var form = Regex.Matches(_browserPage, "<input type=\"hidden\" name=\"([^\"]+)\" value=\"([^\"]*)\"")
                    .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                foreach (var f in fields)
                    form[f.Key] = f.Value;
                string action = WebUtility.HtmlDecode(Regex.Match(_browserPage, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
                reply = _browser.PostAsync(new Uri(_browserUrl, action), new System.Net.Http.FormUrlEncodedContent(form)).Result;
            }
            while (reply.Headers.Location is Uri location)
            {
                location = location.IsAbsoluteUri ? location : new Uri(_browserUrl, location);
                if (!location.Scheme.StartsWith("http"))
                {
                    // Back to the app: the activity whose intent filter takes the scheme.
                    var type = _app.GetTypes().FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.DataScheme == location.Scheme))
                        ?? throw new HostError("no activity of the app takes " + location.Scheme + "://");
                    _output.WriteLine("Browser: back to the app with " + location.OriginalString);
                    _browserUrl = null;
                    var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(location.OriginalString), ActivityThread.CurrentApplication, type);
                    _ui.Invoke(() => ActivityThread.StartActivity(ActivityThread.CurrentApplication, intent.AddFlags(Android.Content.ActivityFlags.NewTask), -1));
                    return;
                }
                _browserUrl = location;
                reply = _browser.GetAsync(location).Result;
            }
            _browserPage = reply.Content.ReadAsStringAsync().Result;
            string title = Regex.Match(_browserPage, "<title>([^<]*)</title>").Groups[1].Value;
            string error = Regex.Match(_browserPage, "<p class=\"error\"[^>]*>([^<]*)</p>").Groups[1].Value;
            var inputs = Regex.Matches(_browserPage, "<input (?:type=\"(?!hidden)\\w+\" )?name=\"(\\w+)\"").Select(m => m.Groups[1].Value);
            _output.WriteLine("Browser: " + (int)reply.StatusCode + " " + WebUtility.HtmlDecode(title) + (error.Length > 0 ? ": " + WebUtility.HtmlDecode(error) : "")
                + (_browserPage.Contains("<form") ? " (form: " + string.Join(", ", inputs) + ")" : ""));
        }

        // ---- what is on screen

        string Screen()
        {
            var sb = new StringBuilder();
            var popup = PopupMenu.Showing.LastOrDefault();
            if (popup != null)
            {
                sb.AppendLine("PopupMenu at " + Name(popup.Anchor?.Id ?? View.NoId));
                AppendMenu(sb, popup.Menu, "  ");
            }
            var dialog = TopDialog;
            if (dialog != null)
            {
                sb.AppendLine("Dialog " + dialog.GetType().Name + (dialog.Title != null ? " \"" + dialog.Title + "\"" : ""));
                AppendView(sb, dialog.Window.DecorView, 1);
                if (popup == null)
                    return sb.ToString();
            }
            var top = ActivityStack.Top;
            if (top == null)
            {
                sb.AppendLine("(no activity: the app's task is empty)");
                return sb.ToString();
            }
            sb.AppendLine("Task: " + string.Join(" > ", ActivityStack.Activities.Select(a => a.GetType().Name)));
            sb.AppendLine("Activity " + top.GetType().Name + (top.Title != null && top.Title != top.GetType().Name ? " \"" + top.Title + "\"" : ""));
            AppendView(sb, top.Window.DecorView, 1);
            if (top.OptionsMenu is IMenu menu && menu.HasVisibleItems)
            {
                sb.AppendLine("  options menu:");
                AppendMenu(sb, menu, "    ");
            }
            return sb.ToString();
        }

        void AppendMenu(StringBuilder sb, IMenu menu, string indent)
        {
            for (int i = 0; i < menu.Size(); i++)
            {
                var item = menu.GetItem(i);
                if (!item.IsVisible)
                    continue;
                sb.Append(indent).Append("item ").Append(Name(item.ItemId) ?? "-").Append(" \"").Append(item.Title).Append('"');
                if (!item.IsEnabled) sb.Append(" disabled");
                if (item.IsCheckable) sb.Append(item.IsChecked ? " checked" : " unchecked");
                sb.AppendLine();
            }
        }

        void AppendView(StringBuilder sb, View v, int depth)
        {
            if (v is RecyclerView r)
                r.EnsureItemViews();
            else if (v is AdapterView a)
                a.EnsureItemViews();
            sb.Append(' ', depth * 2).Append(v.GetType().Name);
            if (Name(v.Id) is string name)
                sb.Append(" #").Append(name);
            string text = Text(v);
            if (!string.IsNullOrEmpty(text))
                sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            if (v.Visibility != ViewStates.Visible)
                sb.Append(' ').Append(v.Visibility == ViewStates.Gone ? "gone" : "invisible");
            if (!v.Enabled)
                sb.Append(" disabled");
            if (v is ICheckable c)
                sb.Append(c.Checked ? " checked" : " unchecked");
            if (v is Android.Support.V4.Widget.DrawerLayout drawer)
                sb.Append(drawer.IsDrawerOpen(Android.Support.V4.View.GravityCompat.Start) ? " drawer-open" : " drawer-closed");
            if (v is AdapterView list && list.Count > 0)
                sb.Append(" rows=").Append(list.Count);
            if (v is Android.Support.V4.View.ViewPager pager && pager.Adapter != null)
                sb.Append(" page=").Append(pager.CurrentItem).Append('/').Append(pager.Adapter.Count);
            if (v is SeekBar seek)
                sb.Append(" progress=").Append(seek.Progress).Append('/').Append(seek.Max);
            sb.AppendLine();
            if (v.Visibility != ViewStates.Visible || v is not ViewGroup g)
                return;
            if (v is Android.Support.V4.Widget.DrawerLayout closed)
            {
                // A closed drawer is off screen: only the content (the first child) shows.
                for (int i = 0; i < g.ChildCount; i++)
                    if (i == 0 || closed.IsDrawerOpen(g.GetChildAt(i)))
                        AppendView(sb, g.GetChildAt(i), depth + 1);
                return;
            }
            for (int i = 0; i < g.ChildCount; i++)
                if (v is not Android.Support.V4.View.ViewPager p || p.IsCurrentPage(g.GetChildAt(i)))
                    AppendView(sb, g.GetChildAt(i), depth + 1);
        }

        internal static string Text(View v) => v switch
        {
            EditText e when string.IsNullOrEmpty(e.Text) => e.Hint != null ? "(hint) " + e.Hint : null,
            TextView t => t.Text,
            Toolbar t => t.Title,
            Android.Webkit.WebView w => w.Url,
            _ => null
        };
    }
}

namespace AndroidHost
{
    /// <summary>A command that can't be performed (no such view, not a list...): reported as an error, not as a crash.</summary>
    public sealed class HostError : Exception
    {
        public HostError(string message)
            : base(message)
        {
        }
    }
}
