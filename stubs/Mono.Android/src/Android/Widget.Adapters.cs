// Stand-in for the Android platform: android.widget adapters and the views that show them (ListView,
// GridView, Spinner), PopupMenu and Toast. An adapter view asks its adapter for one view per item, reusing
// the old ones as convertView, at the layout after the adapter is set or says its data changed (or when
// something asks for an item view first).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>
    /// Declares nothing here; Android's Filterable requires a getFilter method, so ArrayAdapter
    /// offers no filtering in this stub.
    /// </summary>
    public interface IFilterable
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        /// <summary>Raised by NotifyDataSetChanged/Invalidated: the views showing the adapter refresh their items.</summary>
        internal event EventHandler DataSetChanged;

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual int GetItemViewType(int position) => 0;
        public virtual int ViewTypeCount => 1;
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;

        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Raises the same event as NotifyDataSetChanged, so views just rebuild their items; on
        /// Android invalidation is a separate notice that the data is no longer valid.
        /// </summary>
        public virtual void NotifyDataSetInvalidated() => DataSetChanged?.Invoke(this, EventArgs.Empty);

        internal static Java.Lang.Object ToJavaObject(object value) => value switch
        {
            Java.Lang.Object o => o,
            string s => new Java.Lang.String(s),
            int i => new Java.Lang.Integer(i),
            _ => null
        };
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter()
        {
        }

        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => ToJavaObject(this[position]);
    }

    /// <summary>Shows each item's ToString() in the TextView of an item layout.</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        internal readonly List<object> Items;
        readonly int _resource;
        readonly int _fieldId;
        int _dropDownResource;

        public ArrayAdapter(Context context, int resource)
            : this(context, resource, 0, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : this(context, resource, textViewResourceId, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, IList<Java.Lang.Object> objects)
            : this(context, resource, 0, new List<object>(objects))
        {
        }

        protected internal ArrayAdapter(Context context, int resource, int textViewResourceId, List<object> items)
        {
            Context = context;
            _resource = _dropDownResource = resource;
            _fieldId = textViewResourceId;
            Items = items;
        }

        public Context Context { get; }

        public override int Count => Items.Count;

        public override Java.Lang.Object GetItem(int position) => ToJavaObject(Items[position]);

        public override long GetItemId(int position) => position;

        public void Clear()
        {
            Items.Clear();
            NotifyDataSetChanged();
        }

        public void SetDropDownViewResource(int resource) => _dropDownResource = resource;

        public override View GetView(int position, View convertView, ViewGroup parent) => CreateViewFromResource(position, convertView, parent, _resource);

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => CreateViewFromResource(position, convertView, parent, _dropDownResource);

        View CreateViewFromResource(int position, View convertView, ViewGroup parent, int resource)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(resource, parent, false);
            var text = _fieldId == 0 ? view as TextView : view.FindViewById<TextView>(_fieldId);
            if (text == null)
                throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = Items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource)
            : base(context, resource, 0, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId, new List<object>())
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects)
            : base(context, resource, 0, ToObjects(objects))
        {
        }

        public ArrayAdapter(Context context, int resource, T[] objects)
            : base(context, resource, 0, ToObjects(objects))
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
            : base(context, resource, textViewResourceId, ToObjects(objects))
        {
        }

        static List<object> ToObjects(IEnumerable<T> objects)
        {
            var list = new List<object>();
            foreach (var o in objects)
                list.Add(o);
            return list;
        }

        public new T GetItem(int position) => (T)Items[position];

        public int GetPosition(T item) => Items.IndexOf(item);

        public void Add(T @object)
        {
            Items.Add(@object);
            NotifyDataSetChanged();
        }

        public void AddAll(ICollection<T> collection)
        {
            foreach (var o in collection)
                Items.Add(o);
            NotifyDataSetChanged();
        }

        public void Insert(T @object, int index)
        {
            Items.Insert(index, @object);
            NotifyDataSetChanged();
        }

        public void Remove(T @object)
        {
            Items.Remove(@object);
            NotifyDataSetChanged();
        }
    }

    /// <summary>A view showing an adapter's items as its children; PerformItemClick is a tap on one.</summary>
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;

        IOnItemClickListener _onItemClick;
        IOnItemSelectedListener _onItemSelected;
        IAdapter _shown;
        readonly Dictionary<int, Stack<View>> _recycled = new Dictionary<int, Stack<View>>();
        readonly List<(View View, int Type)> _itemViews = new List<(View, int)>();

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        protected abstract IAdapter RawAdapterInternal { get; }

        public int Count => RawAdapterInternal?.Count ?? 0;

        public virtual int SelectedItemPosition { get; protected set; } = InvalidPosition;

        public virtual long SelectedItemId => SelectedItemPosition == InvalidPosition ? InvalidRowId : GetItemIdAtPosition(SelectedItemPosition);

        public virtual Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 ? GetItemAtPosition(SelectedItemPosition) : null;

        public virtual View SelectedView => GetViewForPosition(SelectedItemPosition);

        public Java.Lang.Object GetItemAtPosition(int position) => position < 0 || position >= Count ? null : RawAdapterInternal.GetItem(position);

        public long GetItemIdAtPosition(int position) => position < 0 || position >= Count ? InvalidRowId : RawAdapterInternal.GetItemId(position);

        public abstract void SetSelection(int position);

        public IOnItemClickListener OnItemClickListener
        {
            get => _onItemClick;
            set => _onItemClick = value;
        }

        public IOnItemSelectedListener OnItemSelectedListener
        {
            get => _onItemSelected;
            set => _onItemSelected = value;
        }

        /// <summary>The view of the item at position, as the adapter last gave it.</summary>
        public virtual View GetViewForPosition(int position)
        {
            EnsureItemViews();
            return position >= 0 && position < _itemViews.Count ? _itemViews[position].View : null;
        }

        public int GetPositionForView(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                for (int i = 0; i < _itemViews.Count; i++)
                    if (_itemViews[i].View == v)
                        return i;
            return InvalidPosition;
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = false;
            if (_onItemClick != null)
            {
                _onItemClick.OnItemClick(this, view, position, id);
                handled = true;
            }
            if (ItemClick != null)
            {
                ItemClick(this, new ItemClickEventArgs(this, view, position, id));
                handled = true;
            }
            return handled;
        }

        /// <summary>A tap on row position: the row's view is clicked if enabled.</summary>
        public virtual bool PerformItemClick(int position)
        {
            if (position < 0 || position >= Count)
                throw new ArgumentOutOfRangeException(nameof(position));
            if (RawAdapterInternal is IListAdapter la && !la.IsEnabled(position))
                return false;
            return PerformItemClick(GetViewForPosition(position), position, GetItemIdAtPosition(position));
        }

        public virtual bool PerformItemLongClick(int position)
        {
            if (ItemLongClick == null)
                return false;
            var args = new ItemLongClickEventArgs(true, this, GetViewForPosition(position), position, GetItemIdAtPosition(position));
            ItemLongClick(this, args);
            return args.Handled;
        }

        protected void FireItemSelected(int position)
        {
            if (position == InvalidPosition)
            {
                _onItemSelected?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
                return;
            }
            var view = GetViewForPosition(position);
            long id = GetItemIdAtPosition(position);
            _onItemSelected?.OnItemSelected(this, view, position, id);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
        }

        /// <summary>Watches adapter (once set) for data changes, and asks it for the item views now.</summary>
        protected void ShowAdapter(IAdapter adapter)
        {
            if (_shown is BaseAdapter oldBase)
                oldBase.DataSetChanged -= OnDataSetChanged;
            _shown = adapter;
            if (adapter is BaseAdapter newBase)
                newBase.DataSetChanged += OnDataSetChanged;
            // A new adapter gets no views of the old one to reuse (their listeners are the old adapter's).
            foreach (var (view, _) in _itemViews)
                RemoveItemView(view);
            _itemViews.Clear();
            _recycled.Clear();
            RequestItemViews();
        }

        void OnDataSetChanged(object sender, EventArgs e)
        {
            RequestItemViews();
            OnDataChanged();
        }

        bool _itemViewsDirty;

        /// <summary>The item views are (re)made at the next layout, or when something asks for them, as on Android.</summary>
        protected void RequestItemViews()
        {
            _itemViewsDirty = true;
            RequestLayout();
        }

        /// <summary>Makes the item views now if the adapter changed since they were made.</summary>
        public void EnsureItemViews()
        {
            if (!_itemViewsDirty)
                return;
            _itemViewsDirty = false;
            RefreshItemViews();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            EnsureItemViews();
            base.OnLayout(changed, l, t, r, b);
        }

        protected internal override View FindViewTraversal(int id)
        {
            EnsureItemViews();
            return base.FindViewTraversal(id);
        }

        protected virtual void OnDataChanged()
        {
        }

        /// <summary>Creates the item views again, giving the adapter the old view of the same type to reuse.</summary>
        protected virtual void RefreshItemViews()
        {
            foreach (var (view, type) in _itemViews)
            {
                RemoveItemView(view);
                if (!_recycled.TryGetValue(type, out var stack))
                    _recycled[type] = stack = new Stack<View>();
                stack.Push(view);
            }
            _itemViews.Clear();
            if (_shown == null)
                return;
            // A view is made for every item at once and kept as a child; Android's ListView and
            // GridView make views only for the rows on screen, so GetView is called here for rows
            // a real list would not show yet.
            for (int i = 0; i < _shown.Count; i++)
            {
                int type = _shown.GetItemViewType(i);
                View convert = _recycled.TryGetValue(type, out var stack) && stack.Count > 0 ? stack.Pop() : null;
                var view = CreateItemView(_shown, i, convert);
                if (view == null)
                    continue;
                _itemViews.Add((view, type));
                AddItemView(view);
            }
        }

        protected virtual View CreateItemView(IAdapter adapter, int position, View convertView) => adapter.GetView(position, convertView, this);

        protected virtual void AddItemView(View view)
        {
            if (view.Parent is ViewGroup parent)
                parent.RemoveView(view);
            AddView(view);
        }

        protected virtual void RemoveItemView(View view) => RemoveView(view);

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public abstract T Adapter { get; set; }

        protected override IAdapter RawAdapterInternal => Adapter;
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
        MultipleModal = 3
    }

    /// <summary>A scrolling list of item views, with the choice (checked rows) it keeps.</summary>
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        readonly SparseBooleanArray _checked = new SparseBooleanArray();
        IListAdapter _adapter;

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _checked.Clear();
                ShowAdapter(value);
            }
        }

        public ChoiceMode ChoiceMode { get; set; }

        public int FirstVisiblePosition { get; private set; }

        public int CheckedItemCount => CheckedItemPositions.Size();

        public SparseBooleanArray CheckedItemPositions
        {
            get
            {
                var result = new SparseBooleanArray();
                for (int i = 0; i < _checked.Size(); i++)
                    if (_checked.ValueAt(i))
                        result.Put(_checked.KeyAt(i), true);
                return result;
            }
        }

        public int CheckedItemPosition
        {
            get
            {
                if (ChoiceMode != ChoiceMode.Single)
                    return InvalidPosition;
                for (int i = 0; i < _checked.Size(); i++)
                    if (_checked.ValueAt(i))
                        return _checked.KeyAt(i);
                return InvalidPosition;
            }
        }

        public bool IsItemChecked(int position) => _checked.Get(position);

        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.None)
                return;
            if (ChoiceMode == ChoiceMode.Single && value)
                _checked.Clear();
            _checked.Put(position, value);
            if (GetViewForPosition(position) is ICheckable checkable)
                checkable.Checked = value;
        }

        public void ClearChoices() => _checked.Clear();

        /// <summary>A tap on a row also checks it in a choice mode.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Multiple || ChoiceMode == ChoiceMode.MultipleModal)
                SetItemChecked(position, !IsItemChecked(position));
            else if (ChoiceMode == ChoiceMode.Single)
                SetItemChecked(position, true);
            return base.PerformItemClick(view, position, id);
        }

        /// <summary>
        /// Nothing scrolls: the position is stored as given, and FirstVisiblePosition takes it
        /// floored at zero but not capped at Count, whereas on Android the first visible row comes
        /// from the layout.
        /// </summary>
        public override void SetSelection(int position)
        {
            SelectedItemPosition = position;
            FirstVisiblePosition = Math.Max(0, position);
        }

        /// <summary>
        /// Jumps at once with no animation; on Android the list scrolls over time and
        /// FirstVisiblePosition follows what is shown.
        /// </summary>
        public void SmoothScrollToPosition(int position) => FirstVisiblePosition = Math.Max(0, position);

        /// <summary>
        /// The saved state holds only the first visible position, in a Bundle; Android saves a
        /// SavedState parcel with the selection, scroll offset and checked rows as well.
        /// </summary>
        public IParcelable OnSaveInstanceState()
        {
            var state = new Bundle();
            state.PutInt("firstVisiblePosition", FirstVisiblePosition);
            return state;
        }

        public void OnRestoreInstanceState(IParcelable state)
        {
            if (state is Bundle b)
                FirstVisiblePosition = b.GetInt("firstVisiblePosition");
        }

        public bool FastScrollEnabled { get; set; }
        public bool SmoothScrollbarEnabled { get; set; } = true;
    }

    public class ListView : AbsListView
    {
        readonly List<View> _headers = new List<View>();
        readonly List<View> _footers = new List<View>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        /// <summary>
        /// Both are only stored; no divider is drawn or spaced here, unlike Android.
        /// </summary>
        public int DividerHeight { get; set; }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        public int HeaderViewsCount => _headers.Count;
        public int FooterViewsCount => _footers.Count;

        /// <summary>
        /// Headers are children before the item views but take no positions: item positions here
        /// start at the first adapter item, whereas on Android headers and footers count as rows
        /// and shift the positions passed to click listeners.
        /// </summary>
        public void AddHeaderView(View v)
        {
            _headers.Add(v);
            AddView(v, _headers.Count - 1);
        }

        public void AddFooterView(View v)
        {
            _footers.Add(v);
            AddView(v);
        }

        public bool RemoveFooterView(View v)
        {
            if (!_footers.Remove(v))
                return false;
            RemoveView(v);
            return true;
        }

        public bool RemoveHeaderView(View v)
        {
            if (!_headers.Remove(v))
                return false;
            RemoveView(v);
            return true;
        }

        /// <summary>Item views go between the headers and the footers.</summary>
        protected override void AddItemView(View view)
        {
            if (view.Parent is ViewGroup parent)
                parent.RemoveView(view);
            AddView(view, ChildCount - _footers.Count);
        }
    }

    /// <summary>
    /// Only the two constructors: there are no groups or expandable adapter here, so it behaves as
    /// a plain ListView.
    /// </summary>
    public class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        /// <summary>
        /// Only stored; item views are not arranged in columns here, where Android lays them out as
        /// a grid.
        /// </summary>
        public int NumColumns { get; set; } = 1;
    }

    /// <summary>A spinner: it shows the selected item; a new selection is reported to ItemSelected after it is made.</summary>
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        ISpinnerAdapter _adapter;
        int _reported = InvalidPosition;

        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override ISpinnerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _reported = InvalidPosition;
                SelectedItemPosition = value != null && value.Count > 0 ? 0 : InvalidPosition;
                ShowAdapter(value);
                ReportSelectionLater();
            }
        }

        public override void SetSelection(int position) => SetSelection(position, false);

        public void SetSelection(int position, bool animate)
        {
            SelectedItemPosition = position >= 0 && position < Count ? position : InvalidPosition;
            ReportSelectionLater();
        }

        protected override void OnDataChanged()
        {
            if (SelectedItemPosition >= Count)
                SelectedItemPosition = Count > 0 ? Count - 1 : InvalidPosition;
            else if (SelectedItemPosition == InvalidPosition && Count > 0)
                SelectedItemPosition = 0;
            ReportSelectionLater();
        }

        /// <summary>Shows only the selected item, as the spinner's one child.</summary>
        protected override void RefreshItemViews()
        {
            RemoveAllViews();
            if (_adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < _adapter.Count)
                AddView(_adapter.GetView(SelectedItemPosition, null, this));
        }

        public override View GetViewForPosition(int position)
        {
            EnsureItemViews();
            return position == SelectedItemPosition ? GetChildAt(0) : null;
        }

        /// <summary>A tap on row position of the open spinner selects it.</summary>
        public override bool PerformItemClick(int position)
        {
            SetSelection(position);
            return true;
        }

        void ReportSelectionLater() => Post(CheckSelectionChanged);

        void CheckSelectionChanged()
        {
            if (_reported == SelectedItemPosition)
                return;
            _reported = SelectedItemPosition;
            RequestItemViews();
            FireItemSelected(SelectedItemPosition);
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        /// <summary>
        /// Only stored; no dialog or drop-down ever opens here, where Android shows the prompt as
        /// the dialog's title in dialog mode.
        /// </summary>
        public string Prompt { get; set; }
    }

    /// <summary>A menu shown at a view; selecting an item raises MenuItemClick, closing it DismissEvent.</summary>
    public class PopupMenu : Java.Lang.Object
    {
        static readonly List<PopupMenu> _showing = new List<PopupMenu>();
        readonly MenuBuilder _menu;
        readonly MenuPopupHelper mPopup = new MenuPopupHelper();
        IOnMenuItemClickListener _listener;

        public PopupMenu(Context context, View anchor)
            : this(context, anchor, GravityFlags.NoGravity)
        {
        }

        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            Context = context;
            Anchor = anchor;
            Gravity = gravity;
            _menu = new MenuBuilder(context) { ItemSelected = OnItemSelected };
            _menu.Closed += (s, e) => Dismiss();
        }

        /// <summary>The popup menus now on screen, the last shown last.</summary>
        public static IReadOnlyList<PopupMenu> Showing => _showing;

        internal static void ForgetShowing() => _showing.Clear();

        public Context Context { get; }
        public View Anchor { get; }
        public GravityFlags Gravity { get; set; }
        public IMenu Menu => _menu;
        public MenuInflater MenuInflater => new MenuInflater(Context);
        public bool IsShowing { get; private set; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, _menu);

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _listener = listener;

        /// <summary>
        /// Nothing is drawn: showing only records the menu in Showing, whereas Android opens the
        /// popup anchored to Anchor.
        /// </summary>
        public void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            _showing.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            _showing.Remove(this);
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        bool OnItemSelected(IMenuItem item)
        {
            bool handled = false;
            if (_listener != null)
                handled = _listener.OnMenuItemClick(item);
            if (MenuItemClick != null)
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        /// <summary>Whether the popup shows its items' icons (set through the private helper, as apps do on Android).</summary>
        public bool ShowsIcons => mPopup.ForceShowIcon;

        /// <summary>The popup's private helper that draws the menu.</summary>
        sealed class MenuPopupHelper : Java.Lang.Object
        {
            public bool ForceShowIcon { get; private set; }

            public void SetForceShowIcon(bool forceShow) => ForceShowIcon = forceShow;
        }

        public interface IOnMenuItemClickListener
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }
    }

    /// <summary>A short message; the toasts shown are kept in order for whoever shows the screen.</summary>
    public class Toast : Java.Lang.Object
    {
        static readonly List<Toast> _shown = new List<Toast>();

        public Toast(Context context)
        {
            Context = context;
        }

        public static IReadOnlyList<Toast> Shown => _shown;

        internal static void ForgetShown() => _shown.Clear();

        public static event EventHandler<Toast> Showing;

        public Context Context { get; }
        public View View { get; set; }
        public ToastLength Duration { get; set; }
        public string Text { get; private set; }
        public GravityFlags Gravity { get; private set; }
        public int XOffset { get; private set; }
        public int YOffset { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };

        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, Android.Content.Res.Resources.Of(context).GetString(resId), duration);

        public void SetText(string s) => Text = s;

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
            XOffset = xOffset;
            YOffset = yOffset;
        }

        /// <summary>
        /// Each call appends, so a toast shown twice is listed twice; nothing is queued or hidden
        /// after Duration, unlike Android, which queues toasts and shows each for its length.
        /// </summary>
        public void Show()
        {
            _shown.Add(this);
            Showing?.Invoke(null, this);
        }

        /// <summary>
        /// Only removes the toast from Shown; Android hides it if it is on screen or drops it from
        /// the queue.
        /// </summary>
        public void Cancel() => _shown.Remove(this);
    }
}
