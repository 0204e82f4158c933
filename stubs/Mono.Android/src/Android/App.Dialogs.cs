// Stand-in for the Android platform: android.app Dialog and AlertDialog. A dialog has its own window and
// content views; the dialogs on screen are kept in order (Dialog.Showing) for whoever shows the screen.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface, KeyEvent.ICallback, View.IOnCreateContextMenuListener
    {
        static readonly List<Dialog> _showing = new List<Dialog>();

        readonly FrameLayout _content;
        IDialogInterfaceOnShowListener _showListener;
        IDialogInterfaceOnDismissListener _dismissListener;
        IDialogInterfaceOnCancelListener _cancelListener;
        bool _created;
        bool _hidden;

        public Dialog(Context context)
            : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
            _content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            Window = new Window(context) { DecorView = _content };
        }

        protected Dialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener)
            : this(context, 0)
        {
            Cancelable = cancelable;
            _cancelListener = cancelListener;
        }

        /// <summary>The dialogs now on screen, the last shown last.</summary>
        public static IReadOnlyList<Dialog> Showing => _showing;

        internal static void ForgetShowing() => _showing.Clear();

        public Context Context { get; }
        public int ThemeResId { get; }
        public Window Window { get; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public bool CanceledOnTouchOutside { get; private set; } = true;
        public string Title { get; private set; }
        public View CurrentFocus => Window.CurrentFocus;

        internal IDialogInterfaceOnCancelListener FragmentCancelListener { get; set; }
        internal IDialogInterfaceOnDismissListener FragmentDismissListener { get; set; }

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, _content, false));

        public virtual void SetContentView(View view)
        {
            _content.RemoveAllViews();
            // A view that already has a parent is taken from it here; Android throws when the view
            // passed already has a parent.
            if (view.Parent is ViewGroup parent)
                parent.RemoveView(view);
            _content.AddView(view);
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params)
        {
            view.LayoutParameters = @params;
            SetContentView(view);
        }

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void SetTitle(string title) => Title = title;

        public virtual void SetTitle(int titleId) => SetTitle(Android.Content.Res.Resources.Of(Context).GetString(titleId));

        public bool RequestWindowFeature(int featureId) => Window.RequestFeature((WindowFeatures)featureId);

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _showListener = listener;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;

        /// <summary>Creates the dialog's views (OnCreate) if not done yet.</summary>
        public void Create()
        {
            if (_created) return;
            _created = true;
            OnCreate(null);
        }

        public virtual void Show()
        {
            // After Hide, IsShowing is false, so Show runs OnStart, the show listener and
            // ShowEvent again; Android only makes the hidden window visible again.
            if (IsShowing)
                return;
            Create();
            OnStart();
            IsShowing = true;
            _hidden = false;
            _showing.Add(this);
            _showListener?.OnShow(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Hide()
        {
            if (!IsShowing) return;
            IsShowing = false;
            _hidden = true;
            _showing.Remove(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing && !_hidden)
                return;
            IsShowing = false;
            _hidden = false;
            _showing.Remove(this);
            OnStop();
            // Dismiss listeners and events run at once, within this call; Android delivers the
            // dismiss message later through a handler.
            _dismissListener?.OnDismiss(this);
            FragmentDismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            // The cancel listeners run at once and on every call, even when the dialog is not
            // showing or was cancelled before; Android sends the cancel message only if the dialog
            // has not already been cancelled, and later through a handler.
            _cancelListener?.OnCancel(this);
            FragmentCancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>The back key: a cancelable dialog is cancelled.</summary>
        public virtual void OnBackPressed()
        {
            if (Cancelable)
                Cancel();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Any up event cancels, wherever it lands; Android cancels only for a touch outside
            // the dialog's window.
            if (Cancelable && CanceledOnTouchOutside && IsShowing && e.ActionMasked == MotionEventActions.Up)
            {
                Cancel();
                return true;
            }
            return false;
        }
    }

    /// <summary>The views of an alert dialog: title, message, the custom view, an item list and three buttons.</summary>
    internal sealed class AlertController
    {
        readonly Dialog _dialog;
        readonly Context _context;
        readonly EventHandler<DialogClickEventArgs>[] _handlers = new EventHandler<DialogClickEventArgs>[3];
        readonly string[] _buttonTexts = new string[3];
        EventHandler<DialogClickEventArgs> _itemsHandler;
        Button[] _buttons;
        TextView _title, _message;
        FrameLayout _custom;
        ListView _list;

        public AlertController(Dialog dialog, Context context)
        {
            _dialog = dialog;
            _context = context;
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public View View { get; set; }
        /// <summary>
        /// Kept but never shown in a view; Android shows the icon beside the title.
        /// </summary>
        public Drawable Icon { get; set; }
        public string[] Items { get; set; }

        static int Index(int whichButton) => whichButton switch
        {
            (int)DialogButtonType.Positive => 0,
            (int)DialogButtonType.Negative => 1,
            (int)DialogButtonType.Neutral => 2,
            _ => throw new ArgumentException("Button does not exist")
        };

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            int i = Index(whichButton);
            _buttonTexts[i] = text;
            _handlers[i] = handler;
            // Once the views exist, the button is updated at once; Android's AlertDialog.setButton
            // has no effect after the dialog is shown, as its controller only records the text and
            // listener.
            if (_buttons != null)
                ShowButton(i);
        }

        public void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            Items = items;
            _itemsHandler = handler;
        }

        public Button GetButton(int whichButton) => _buttons?[Index(whichButton)];

        public ListView ListView => _list;

        public void SetTitle(string title)
        {
            Title = title;
            if (_title != null) ShowText(_title, title);
        }

        public void SetMessage(string message)
        {
            Message = message;
            if (_message != null) ShowText(_message, message);
        }

        public void SetView(View view)
        {
            View = view;
            // Also swaps the custom view once the views exist; Android's alert controller only
            // records the view, which takes effect only before the dialog is created.
            if (_custom != null) ShowCustom();
        }

        static void ShowText(TextView view, string text)
        {
            view.Text = text ?? "";
            view.Visibility = string.IsNullOrEmpty(text) ? ViewStates.Gone : ViewStates.Visible;
        }

        void ShowCustom()
        {
            _custom.RemoveAllViews();
            if (View != null)
            {
                // As in SetContentView, a view with a parent is taken from it; Android would
                // throw.
                if (View.Parent is ViewGroup parent)
                    parent.RemoveView(View);
                _custom.AddView(View);
            }
            _custom.Visibility = View == null ? ViewStates.Gone : ViewStates.Visible;
        }

        void ShowButton(int i)
        {
            _buttons[i].Text = _buttonTexts[i] ?? "";
            _buttons[i].Visibility = _buttonTexts[i] == null ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>Builds the dialog's views; a button click runs its handler, then dismisses the dialog.</summary>
        public void Install()
        {
            var root = new LinearLayout(_context) { Orientation = Orientation.Vertical };
            _title = new TextView(_context) { Id = Android.Resource.Id.Title };
            _message = new TextView(_context) { Id = Android.Resource.Id.Message };
            _custom = new FrameLayout(_context) { Id = Android.Resource.Id.Custom };
            _list = new ListView(_context) { Id = Android.Resource.Id.List };
            root.AddView(_title);
            root.AddView(_message);
            root.AddView(_list);
            root.AddView(_custom);
            ShowText(_title, Title);
            ShowText(_message, Message);
            ShowCustom();
            if (Items != null)
            {
                // Items use the simple_list_item_1 layout here; Android's alert dialog uses its
                // own select_dialog_item layout for them.
                _list.Adapter = new ArrayAdapter<string>(_context, Android.Resource.Layout.SimpleListItem1, Items);
                _list.ItemClick += (s, e) =>
                {
                    _itemsHandler?.Invoke(_dialog, new DialogClickEventArgs(e.Position));
                    _dialog.Dismiss();
                };
            }
            else
                _list.Visibility = ViewStates.Gone;
            var bar = new LinearLayout(_context) { Orientation = Orientation.Horizontal };
            int[] ids = { Android.Resource.Id.Button1, Android.Resource.Id.Button2, Android.Resource.Id.Button3 };
            DialogButtonType[] which = { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral };
            _buttons = new Button[3];
            foreach (int i in new[] { 2, 1, 0 })
            {
                int index = i;
                _buttons[i] = new Button(_context) { Id = ids[i] };
                // The dialog's own listener: an app's Click handler on the button replaces it, as on Android.
                _buttons[i].SetOnClickListener(new ButtonClick(() =>
                {
                    // The handler and the dismiss run at once; Android sends both as handler
                    // messages, so they run after the click returns.
                    _handlers[index]?.Invoke(_dialog, new DialogClickEventArgs(which[index]));
                    _dialog.Dismiss();
                }));
                ShowButton(i);
                bar.AddView(_buttons[i]);
            }
            root.AddView(bar);
            _dialog.SetContentView(root);
        }

        sealed class ButtonClick : Java.Lang.Object, View.IOnClickListener
        {
            readonly Action _action;

            public ButtonClick(Action action) => _action = action;

            public void OnClick(View v) => _action();
        }

        public static EventHandler<DialogClickEventArgs> Handler(IDialogInterfaceOnClickListener listener) =>
            listener == null ? null : (s, e) => listener.OnClick((IDialogInterface)s, e.Which);
    }

    /// <summary>
    /// What the framework and the support AlertDialog.Builder share: each setter records a step that
    /// Create applies to the new dialog through its AlertController.
    /// </summary>
    public abstract class AlertDialogBuilderBase<TBuilder, TDialog> : Java.Lang.Object
        where TBuilder : AlertDialogBuilderBase<TBuilder, TDialog>
        where TDialog : Dialog
    {
        readonly List<Action<TDialog>> _steps = new List<Action<TDialog>>();
        bool _cancelable = true;
        IDialogInterfaceOnDismissListener _onDismiss;
        IDialogInterfaceOnCancelListener _onCancel;

        protected AlertDialogBuilderBase(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
        }

        public Context Context { get; }
        protected int ThemeResId { get; }

        protected abstract TDialog NewDialog();
        internal abstract AlertController ControllerOf(TDialog dialog);

        string Str(int id) => Android.Content.Res.Resources.Of(Context).GetString(id);

        TBuilder Step(Action<TDialog> step)
        {
            _steps.Add(step);
            return (TBuilder)this;
        }

        TBuilder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) => Step(d => ControllerOf(d).SetButton((int)which, text, handler));

        public TBuilder SetTitle(string title) => Step(d => d.SetTitle(title));
        public TBuilder SetTitle(int titleId) => SetTitle(Str(titleId));
        public TBuilder SetMessage(string message) => Step(d => ControllerOf(d).SetMessage(message));
        public TBuilder SetMessage(int messageId) => SetMessage(Str(messageId));
        public TBuilder SetView(View view) => Step(d => ControllerOf(d).SetView(view));
        public TBuilder SetView(int layoutResId) => Step(d => ControllerOf(d).SetView(LayoutInflater.From(Context).Inflate(layoutResId, null)));
        public TBuilder SetIcon(Drawable icon) => Step(d => ControllerOf(d).Icon = icon);
        public TBuilder SetIcon(int iconId) => SetIcon(iconId == 0 ? null : new ResourceDrawable(iconId));

        public TBuilder SetCancelable(bool cancelable)
        {
            _cancelable = cancelable;
            return (TBuilder)this;
        }

        public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
        public TBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Str(textId), handler);
        public TBuilder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => SetPositiveButton(text, AlertController.Handler(listener));
        public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
        public TBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Str(textId), handler);
        public TBuilder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => SetNegativeButton(text, AlertController.Handler(listener));
        public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);
        public TBuilder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(Str(textId), handler);
        public TBuilder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => Step(d => ControllerOf(d).SetItems(items, handler));

        public TBuilder SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
        {
            _onDismiss = listener;
            return (TBuilder)this;
        }

        public TBuilder SetOnCancelListener(IDialogInterfaceOnCancelListener listener)
        {
            _onCancel = listener;
            return (TBuilder)this;
        }

        public TDialog Create()
        {
            var dialog = NewDialog();
            foreach (var step in _steps)
                step(dialog);
            dialog.SetCancelable(_cancelable);
            dialog.SetOnDismissListener(_onDismiss);
            dialog.SetOnCancelListener(_onCancel);
            return dialog;
        }

        public TDialog Show()
        {
            var dialog = Create();
            dialog.Show();
            return dialog;
        }
    }

    public class AlertDialog : Dialog, IDialogInterface
    {
        internal readonly AlertController Controller;

        protected internal AlertDialog(Context context)
            : this(context, 0)
        {
        }

        protected internal AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
            Controller = new AlertController(this, context);
        }

        public Button GetButton(int whichButton) => Controller.GetButton(whichButton);

        public ListView ListView => Controller.ListView;

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => Controller.SetButton(whichButton, text, handler);

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            Controller.SetTitle(title);
        }

        public void SetMessage(string message) => Controller.SetMessage(message);

        public void SetView(View view) => Controller.SetView(view);

        public void SetIcon(Drawable icon) => Controller.Icon = icon;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Controller.Install();
        }

        public class Builder : AlertDialogBuilderBase<Builder, AlertDialog>
        {
            public Builder(Context context)
                : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
                : base(context, themeResId)
            {
            }

            protected override AlertDialog NewDialog() => new AlertDialog(Context, ThemeResId);
            internal override AlertController ControllerOf(AlertDialog dialog) => dialog.Controller;
        }
    }
}
