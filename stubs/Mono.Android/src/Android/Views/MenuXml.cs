// Stand-in for the Android platform: the reading of the app's menu resources (res/menu/<name>.xml) that
// MenuInflater does: each <item> (id, title, orderInCategory, visible, enabled, checkable, checked, icon, showAsAction) into the menu.
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public static class MenuXml
    {
        public static void Read(Context context, int id, IMenu menu)
        {
            var res = Resources.Of(context);
            foreach (var element in LayoutXml.Load("menu", id).Root.Elements("item"))
            {
                var attrs = new XmlAttributeSet(element);
                string ns = LayoutXml.AndroidNs.NamespaceName;
                string title = attrs.GetAttributeValue(ns, "title");
                var item = menu.Add(0, LayoutXml.IdOf(attrs.IdAttribute) is int itemId && itemId != View.NoId ? itemId : 0,
                    attrs.GetAttributeIntValue(ns, "orderInCategory", 0), title == null ? "" : LayoutXml.Text(res, title));
                item.SetVisible(attrs.GetAttributeBooleanValue(ns, "visible", true));
                item.SetEnabled(attrs.GetAttributeBooleanValue(ns, "enabled", true));
                item.SetCheckable(attrs.GetAttributeBooleanValue(ns, "checkable", false));
                item.SetChecked(attrs.GetAttributeBooleanValue(ns, "checked", false));
                if (attrs.GetAttributeResourceValue(ns, "icon", 0) is int icon && icon != 0)
                    item.SetIcon(icon);
                // android:showAsAction, or app:showAsAction in support menus: "ifRoom|withText"
                var show = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "showAsAction");
                if (show != null)
                    item.SetShowAsAction(show.Value.Split('|').Aggregate(ShowAsAction.Never, (all, flag) =>
                        all | Enum.Parse<ShowAsAction>(flag.Trim(), true)));
            }
        }
    }
}
