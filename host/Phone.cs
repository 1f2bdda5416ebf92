// The phone's part, for the host and the tests: starts the app as Android would, runs its main thread, draws the screen as text and passes taps and device inputs in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Widget;
using AndroidX.Core.App;
using Google.Android.Material.Snackbar;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.FirebasePushNotification;
using Plugin.LatestVersion;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Torreria.Host
{
    /// <summary>
    /// Holds the text model of the app's screen and drives it. Every input reads the screen through
    /// Layers, acts through Do (post to the main loop, then Settle) and leaves the result for the
    /// next Screen or TakeEvents call. The event log and the web-call watcher are static and shared
    /// by all phones. Dialogs are routed to whichever phone was constructed last.
    /// </summary>
    public class Phone
    {
        /// <summary>One thing on screen: its text, what it is, and what a tap on it does (null: the element's own or nearest parent's).</summary>
        class Shown
        {
            /// <summary>
            /// Text is what Screen prints. Key is what Find matches against; an item with a null
            /// Key is printed but can never be found by Tap, Type or Toggle.
            /// </summary>
            public string Text, Key;
            public Element Element;
            public Action Act;
            /// <summary>
            /// Items that share a nonzero Line are printed on one line, joined by " | "; 0 always
            /// starts a new line. Tabs use -2 and dialog answer buttons use -3 so each set shares a
            /// line, while rows get positive numbers from mLine.
            /// </summary>
            public int Line;
        }

        /// <summary>
        /// One block of the screen: the page, the open side menu, each popup, or the first pending
        /// dialog. The inputs only search the last block, which is treated as the one on top.
        /// </summary>
        class Layer
        {
            public string Title;
            public List<Shown> Items = new List<Shown>();
        }

        /// <summary>
        /// Guarded by a lock in both Event and TakeEvents, so a line added while the log is being
        /// taken is kept for the next call rather than lost.
        /// </summary>
        static readonly List<string> sEvents = new List<string>();
        /// <summary>
        /// Subscribed once in the static constructor, so its count of web calls covers every phone
        /// in the process.
        /// </summary>
        static readonly HttpWatch sHttp = new HttpWatch();
        /// <summary>
        /// Token that the MessagingCenter subscriptions are registered under.
        /// </summary>
        static readonly object sSubscriber = new object();
        /// <summary>
        /// The most recently constructed phone; the static alert, prompt and polling handlers act
        /// on it only.
        /// </summary>
        static Phone sCurrent;
        /// <summary>The Android permission each name stands for, as the Android screens ask for it.</summary>
        static readonly Dictionary<string, string> sAndroidPermissions = new Dictionary<string, string>
        {
            ["Camera"] = Android.Manifest.Permission.Camera,
            ["Location"] = Android.Manifest.Permission.AccessFineLocation
        };
        /// <summary>
        /// Set by the first Start that creates an application, so later phones do not attach a
        /// second notification handler and log each notification twice.
        /// </summary>
        static bool sSubscribed;
        readonly Assembly mAppAssembly;
        /// <summary>
        /// Forms dialog arguments in the order they arrived. Only the first unanswered one is drawn
        /// or cancelled; entries are dropped once their Result task completes.
        /// </summary>
        readonly List<object> mDialogs = new List<object>();
        /// <summary>
        /// Carousel items already built, keyed by carousel and item, so repeated Screen calls see
        /// the same view with the same state.
        /// </summary>
        readonly Dictionary<(Element, object), View> mMade = new Dictionary<(Element, object), View>();
        /// <summary>
        /// Built on the first IdName call and kept for the phone's life.
        /// </summary>
        Dictionary<int, string> mIdNames;
        Android.App.Application mApplication;
        /// <summary>
        /// The text in the open prompt dialog's field. It starts at the prompt's initial value, and
        /// Type replaces it; Accept returns it.
        /// </summary>
        string mPrompt;
        /// <summary>
        /// How many entries of Toast.Shown and Snackbar.Shown have already been turned into events.
        /// </summary>
        int mToasts;
        int mSnackbars;
        /// <summary>
        /// Hands out fresh row numbers and is never reset. Only equality between neighbouring items
        /// matters, so its growing value is harmless.
        /// </summary>
        int mLine;
        /// <summary>
        /// True only while a list cell is being drawn; it lets plain images inside rows show up.
        /// </summary>
        bool mInCell;

        /// <summary>
        /// Runs once per process, so these hooks are shared by all phones and are never added
        /// twice.
        /// </summary>
        static Phone()
        {
            // The watcher is offered every diagnostic listener; its OnNext keeps only the HTTP
            // handler's listener.
            System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(sHttp);
            OutsideApp.Opened += line => Event("opened " + line);
            ActivityStack.ExternalStarted += intent => Event("opened " + intent);
            // Errors raised through reflection are logged as their inner exception, so the event
            // names the app's own failure.
            MainLoop.Error += ex => Event("error: " + (ex is TargetInvocationException t ? t.InnerException : ex));
            // Forms' alerts go to the platform, which draws them; the phone made last draws them here.
            MessagingCenter.Subscribe<Page, AlertArguments>(sSubscriber, Page.AlertSignalName, (p, a) => sCurrent?.mDialogs.Add(a));
            // Alerts and action sheets have no null check on sCurrent: with no phone yet, they are
            // dropped.
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(sSubscriber, Page.ActionSheetSignalName, (p, a) => sCurrent?.mDialogs.Add(a));
            // Seeding mPrompt with the initial value means accepting without typing returns that
            // value.
            MessagingCenter.Subscribe<Page, PromptArguments>(sSubscriber, Page.PromptSignalName, (p, a) => { sCurrent.mPrompt = a.InitialValue; sCurrent.mDialogs.Add(a); });
            // A page gets its renderer when shown; only then do its queued alerts go out.
            MainLoop.Polling += () => sCurrent != null && sCurrent.EnablePages();
        }

        /// <summary>appAssembly: the Android layer (default torvano.Droid), whose manifest attributes name the application and the launcher.</summary>
        public Phone(Assembly appAssembly = null)
        {
            // Both the application type and the launcher activity are looked up in this assembly
            // by their manifest attributes.
            mAppAssembly = appAssembly ?? Assembly.Load("torvano.Droid");
            // A new phone takes over dialog routing and page enabling from any earlier one.
            sCurrent = this;
        }

        /// <summary>
        /// Called from the static handlers as well as from instance methods, hence the lock.
        /// </summary>
        static void Event(string line)
        {
            lock (sEvents) sEvents.Add(line);
        }

        /// <summary>What happened outside the screen since the last call: apps opened, notifications, toasts, snackbars, errors.</summary>
        public List<string> TakeEvents()
        {
            // Skipping the ones already counted reports only toasts added since the last call.
            // Example: 3 shown and mToasts 1 gives events for the 2nd and 3rd, and mToasts becomes
            // 3.
            foreach (var t in Toast.Shown.Skip(mToasts).ToList()) Event("toast: " + t);
            mToasts = Toast.Shown.Count;
            foreach (var s in Snackbar.Shown.Skip(mSnackbars).ToList()) Event("snackbar: " + s);
            mSnackbars = Snackbar.Shown.Count;
            // The copy and the clear happen under one lock, so nothing lands between them.
            lock (sEvents) { var l = sEvents.ToList(); sEvents.Clear(); return l; }
        }

        /// <summary>The launcher icon: creates the application once, then starts the launcher activity unless the app runs.</summary>
        public void Start()
        {
            // Done on every Start, before the application is created, so the app's startup code
            // runs on the same loop that Settle later drains.
            MainLoop.BindToCurrentThread();
            var types = mAppAssembly.GetTypes();
            if (mApplication == null)
            {
                // The first type that is both an Android Application and carries the Application
                // attribute; First throws if there is none.
                var appType = types.First(t => typeof(Android.App.Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
                // Built through the handle-taking constructor that Android binding types expose,
                // with a zero handle.
                mApplication = (Android.App.Application)Activator.CreateInstance(appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
                // OnCreate runs only here, once per phone, because mApplication is set just above
                // and checked on later Starts.
                mApplication.OnCreate();
                // The notification hook is attached to the first application created in the
                // process only.
                if (!sSubscribed)
                {
                    sSubscribed = true;
                    ((NotificationManager)mApplication.GetSystemService(Context.NotificationService)).Notified += (id, n) => Event("notification: " + n);
                }
            }
            // As from the launcher: a running app only comes to the front.
            var launcher = types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            // A launcher intent only when no activity is current; otherwise Start just settles
            // with the app as it is.
            if (ActivityStack.Current == null) mApplication.StartActivity(new Intent(mApplication, launcher));
            // Returns once the launcher activity's startup and its first web calls have gone
            // quiet.
            Settle();
        }

        /// <summary>The app is swiped away from the recent apps: every activity ends, and with its process the push handlers it added.</summary>
        public void Close()
        {
            // Ending the activities and the push handlers together means the next Start relaunches
            // the app fresh and re-adds its handlers without doubling them.
            ActivityStack.Reset();
            CrossFirebasePushNotification.Current.DropHandlers();
            // Open Forms dialogs belong to the ended process, so they are forgotten too.
            mDialogs.Clear();
        }

        /// <summary>Runs the main thread until it and the web calls have been quiet for a moment (or seconds have passed).</summary>
        public void Settle(double seconds = 20)
        {
            // A hard limit, so a loop that never goes quiet still returns.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            // Time of the last sign of activity; the quiet window is measured from it.
            var last = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                // Any work run on the loop, or a web call in flight or answered within the last
                // second, counts as activity. Example: an answer at t keeps Busy true until t+1s,
                // so Settle returns about t+1.3s unless the limit comes first.
                if (MainLoop.RunPending() > 0 || sHttp.Busy) last = DateTime.UtcNow;
                else if (DateTime.UtcNow - last > TimeSpan.FromMilliseconds(300)) break;
                // Sleeps up to 20 ms or until work is posted, so the loop neither spins nor lags.
                MainLoop.WaitForWork(TimeSpan.FromMilliseconds(20));
            }
        }

        /// <summary>Runs the main thread for that long, as if the user waits and watches.</summary>
        public void Wait(double seconds)
        {
            // Unlike Settle, this never stops early: timers and animations due within the span all
            // get to run.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                MainLoop.RunPending();
                MainLoop.WaitForWork(TimeSpan.FromMilliseconds(20));
            }
        }

        /// <summary>
        /// Every input goes through here, so app code runs on the loop thread and the screen is
        /// settled before the call returns.
        /// </summary>
        void Do(Action action)
        {
            MainLoop.Post(action);
            Settle();
        }

        // ---- the screen ----

        public string Screen()
        {
            // Each layer prints its title line, then its items.
            var sb = new StringBuilder();
            foreach (var layer in Layers())
            {
                sb.Append(layer.Title).Append('\n');
                // -1 marks that nothing has been printed yet in this layer, so the first item gets
                // no separator before it.
                int line = -1;
                foreach (var s in layer.Items)
                {
                    if (s.Line != 0 && s.Line == line) sb.Append(" | ");
                    else if (line != -1) sb.Append('\n');
                    sb.Append(s.Text);
                    line = s.Line;
                }
                // An empty layer ends right after its title line.
                if (line != -1) sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the layers bottom to top: the page, then the side menu, popups and one dialog.
        /// Callers take Last() as the top layer.
        /// </summary>
        List<Layer> Layers()
        {
            var layers = new List<Layer>();
            var activity = ActivityStack.Current;
            // With no activity running, the screen has a title only, so any Find fails.
            if (activity == null)
            {
                layers.Add(new Layer { Title = "(home screen: the app is not running)" });
                return layers;
            }
            // Activities outside Forms are drawn from their Android view tree, with their
            // snackbars and alert dialogs.
            if (!(activity is Xamarin.Forms.Platform.Android.FormsAppCompatActivity))
            {
                var layer = new Layer { Title = "== " + (activity.Title == null ? "" : activity.Title + " ") + "(" + activity.GetType().Name + ") ==" };
                DrawAndroid(activity.ContentView, layer);
                // Only snackbars that are still showing, have an action and belong to this
                // activity; the action text is the key.
                foreach (var s in Snackbar.Shown.Where(x => x.IsShown && x.ActionText != null && x.View?.Context == activity))
                    Add(layer, null, "snackbar: " + s, s.ActionText, 0, s.ClickAction);
                layers.Add(layer);
                // Each showing alert dialog becomes its own layer, with its text and positive
                // button only.
                foreach (var d in Dialog.Showing.OfType<AlertDialog>())
                    layers.Add(new Layer
                    {
                        Title = "-- dialog --",
                        Items =
                        {
                            new Shown { Text = (d.Title + " " + d.Message).Trim() },
                            new Shown { Text = "[" + d.PositiveText + "]", Key = d.PositiveText, Act = d.ClickPositive }
                        }
                    });
                return layers;
            }
            var main = Xamarin.Forms.Application.Current?.MainPage;
            if (main == null)
            {
                layers.Add(new Layer { Title = "(blank)" });
                return layers;
            }
            // The top modal page covers the main page, so only it is drawn.
            var root = main.Navigation.ModalStack.LastOrDefault() ?? main;
            Page menu = null;
            // Leaf goes down to the page actually shown and reports an open side menu through
            // menu.
            var page = Leaf(root, ref menu);
            var pageLayer = new Layer { Title = "== " + (string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ") + "(" + page.GetType().Name + ") ==" };
            // Tabs are drawn first, on one shared line (-2), with the current tab in angle
            // brackets; tapping a tab's title switches to it.
            if (page.Parent is TabbedPage tabs)
                foreach (var child in tabs.Children)
                {
                    var c = child;
                    pageLayer.Items.Add(new Shown { Text = c == tabs.CurrentPage ? "<" + c.Title + ">" : c.Title, Key = c.Title, Act = () => tabs.CurrentPage = c, Line = -2 });
                }
            Draw(page, pageLayer, 0);
            layers.Add(pageLayer);
            if (menu != null)
            {
                var menuLayer = new Layer { Title = "-- menu --" };
                Draw(menu, menuLayer, 0);
                layers.Add(menuLayer);
            }
            // Popups are drawn in stack order, so the newest popup ends up on top.
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                var popupLayer = new Layer { Title = "-- popup (" + popup.GetType().Name + ") --" };
                Draw(popup, popupLayer, 0);
                layers.Add(popupLayer);
            }
            // Answered dialogs are dropped first; only the oldest unanswered one is shown, and
            // later ones wait their turn.
            mDialogs.RemoveAll(Answered);
            var dialog = mDialogs.FirstOrDefault();
            if (dialog != null) layers.Add(DialogLayer(dialog));
            return layers;
        }

        /// <summary>The page shown inside containers; menu is the side menu if it is open.</summary>
        static Page Leaf(Page p, ref Page menu)
        {
            // Follows detail, navigation and current pages down through nested containers. A
            // tabbed or carousel page with no current page is returned itself.
            switch (p)
            {
                case MasterDetailPage md:
                    if (md.IsPresented) menu = md.Master;
                    return Leaf(md.Detail, ref menu);
                case FlyoutPage fp:
                    if (fp.IsPresented) menu = fp.Flyout;
                    return Leaf(fp.Detail, ref menu);
                case NavigationPage np:
                    return Leaf(np.CurrentPage, ref menu);
                case TabbedPage tp when tp.CurrentPage != null:
                    return Leaf(tp.CurrentPage, ref menu);
                case CarouselPage cp when cp.CurrentPage != null:
                    return Leaf(cp.CurrentPage, ref menu);
                default:
                    return p;
            }
        }

        /// <summary>
        /// Every drawn item passes through here.
        /// </summary>
        void Add(Layer layer, Element e, string text, string key, int line, Action act = null)
        {
            // Blank or whitespace-only text adds nothing, so empty labels leave no gap.
            if (string.IsNullOrWhiteSpace(text)) return;
            // Line breaks and the spaces around them collapse to one space, so "Hello\n  world"
            // becomes "Hello world" and each item stays on one printed line.
            layer.Items.Add(new Shown { Text = Regex.Replace(text, @"\s*[\r\n]+\s*", " ").Trim(), Key = key, Element = e, Act = act, Line = line });
        }

        /// <summary>Draws what is visible below e; a layout of leaves only (a row) goes on one line, a list cell too.</summary>
        void Draw(Element e, Layer layer, int line)
        {
            // An invisible or fully transparent element hides its whole subtree.
            if (e is VisualElement ve && (!ve.IsVisible || ve.Opacity <= 0)) return;
            switch (e)
            {
                case Label l:
                    // Formatted text is the concatenation of its spans' texts.
                    var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                    Add(layer, l, text, text, line);
                    return;
                case Button b:
                    // A button with no text but an image is labelled by the image source; with
                    // neither, it is not drawn and cannot be tapped by text.
                    var label = string.IsNullOrEmpty(b.Text) && b.ImageSource != null ? Source(b.ImageSource) : b.Text;
                    if (!string.IsNullOrEmpty(label)) Add(layer, b, "[" + label + "]", label, line);
                    return;
                case ImageButton ib:
                    Add(layer, ib, "(" + Source(ib.Source) + ")", Source(ib.Source), line);
                    return;
                case Entry en:
                    // The key is the placeholder, so Type finds the field by placeholder. A
                    // missing placeholder becomes "", which still matches Type(""), since an empty
                    // search string is contained in any key.
                    Add(layer, en, "{" + en.Placeholder + ": " + en.Text + "}", en.Placeholder ?? "", line);
                    return;
                case Editor ed:
                    Add(layer, ed, "{" + ed.Placeholder + ": " + ed.Text + "}", ed.Placeholder ?? "", line);
                    return;
                case SearchBar sb:
                    Add(layer, sb, "{" + sb.Placeholder + ": " + sb.Text + "}", sb.Placeholder ?? "", line);
                    return;
                case Switch sw:
                    // Switches have no key; Toggle finds them from text near them or by their
                    // position.
                    Add(layer, sw, sw.IsToggled ? "(on)" : "(off)", null, line);
                    return;
                case CheckBox cb:
                    Add(layer, cb, cb.IsChecked ? "[x]" : "[ ]", null, line);
                    return;
                case Picker p:
                    // An out-of-range selection shows and keys as "".
                    var item = p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "";
                    Add(layer, p, "<" + p.Title + ": " + item + ">", item, line);
                    return;
                case DatePicker dp:
                    // The date is printed in the picker's own format string.
                    Add(layer, dp, "<" + dp.Date.ToString(dp.Format) + ">", null, line);
                    return;
                case TimePicker tp:
                    Add(layer, tp, "<" + tp.Time + ">", null, line);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Add(layer, ai, "(busy)", null, line);
                    return;
                case WebView wv:
                    var url = (wv.Source as UrlWebViewSource)?.Url ?? "page";
                    Add(layer, wv, "(web " + url + ")", url, line);
                    return;
                case Image img:
                    // An icon shows by its file name in a list row, or when a tap on it or its row does something.
                    if (img.Source != null && (mInCell || Tappable(img) != null)) Add(layer, img, "(" + Source(img.Source) + ")", Source(img.Source), line);
                    return;
                case Xamarin.Forms.Maps.Map map:
                    Add(layer, map, "(map)", null, line);
                    // Each pin gets its own item, keyed by its label; tapping it sends a marker
                    // click.
                    foreach (var pin in map.Pins)
                    {
                        var pn = pin;
                        Add(layer, pn, "(pin " + pn.Label + (string.IsNullOrEmpty(pn.Address) ? "" : ", " + pn.Address) + ")", pn.Label, line, () => pn.SendMarkerClick());
                    }
                    return;
                case ListView lv:
                    DrawList(lv, layer, line);
                    return;
                case CarouselView cv:
                    // Only the item at the current position is drawn, built once through Made.
                    var items = cv.ItemsSource?.Cast<object>().ToList();
                    if (items != null && cv.Position >= 0 && cv.Position < items.Count) Draw(Made(cv, items[cv.Position], cv.ItemTemplate), layer, line);
                    return;
                case ViewCell vc:
                    Draw(vc.View, layer, line);
                    return;
                case SwitchCell sc:
                    Add(layer, sc, sc.Text, sc.Text, line);
                    Add(layer, sc, sc.On ? "(on)" : "(off)", null, line);
                    return;
                case TextCell tc:
                    Add(layer, tc, tc.Text, tc.Text, line);
                    Add(layer, tc, tc.Detail, tc.Detail, line);
                    return;
            }
            var children = ((IElementController)e).LogicalChildren.ToList();
            if (line == 0 && e is Layout && children.Count > 1 && children.All(c => c is View && !(c is Layout || c is ContentView || c is ScrollView || c is ItemsView<Cell> || c is ItemsView)))
                line = ++mLine;
            // Children inherit the row number, so everything in a row shares one line.
            foreach (var c in children) Draw(c, layer, line);
        }

        /// <summary>
        /// Draws the header, each templated cell, then the footer.
        /// </summary>
        void DrawList(ListView lv, Layer layer, int line)
        {
            var controller = (IListViewController)lv;
            if (controller.HeaderElement != null) Draw(controller.HeaderElement, layer, line);
            foreach (var cell in lv.TemplatedItems.ToList())
            {
                // Remembers where this cell's items start, so its first item can be marked.
                int first = layer.Items.Count;
                mInCell = true;
                // Each cell gets its own row unless the list already sits inside a row.
                Draw(cell, layer, line != 0 ? line : ++mLine);
                mInCell = false;
                // The "- " prefix marks where each row begins; a cell that drew nothing gets no
                // mark.
                if (layer.Items.Count > first) layer.Items[first].Text = "- " + layer.Items[first].Text;
            }
            if (controller.FooterElement != null) Draw(controller.FooterElement, layer, line);
        }

        /// <summary>Items of a carousel are made from its template once and kept, as a renderer would.</summary>
        View Made(ItemsView owner, object item, DataTemplate template)
        {
            // Keyed by item, so two equal items share one view.
            if (mMade.TryGetValue((owner, item), out var view)) return view;
            // A selector picks the real template for each item.
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, owner);
            // Without a template, or when the template yields no View, the item's ToString is
            // shown in a Label.
            view = (template?.CreateContent() as View) ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            // Setting the parent lets Tappable and the pickers walk up from the item to its page.
            view.Parent = owner;
            return mMade[(owner, item)] = view;
        }

        /// <summary>
        /// Prefers a file name, then the URI; other sources show as "image".
        /// </summary>
        static string Source(ImageSource source) =>
            (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString() ?? "image";

        /// <summary>
        /// Depth-first, each child before its own descendants.
        /// </summary>
        static IEnumerable<Element> Descendants(Element e) =>
            ((IElementController)e).LogicalChildren.SelectMany(c => Enumerable.Prepend(Descendants(c), c));

        /// <summary>
        /// Builds the layer for a Forms alert, action sheet or prompt; each button's action
        /// completes the dialog's Result.
        /// </summary>
        Layer DialogLayer(object dialog)
        {
            var layer = new Layer { Title = "-- dialog --" };
            switch (dialog)
            {
                case AlertArguments a:
                    Add(layer, null, a.Title, a.Title, 0);
                    Add(layer, null, a.Message, a.Message, 0);
                    // Accept and Cancel share line -3, so they print side by side.
                    if (a.Accept != null) Add(layer, null, "[" + a.Accept + "]", a.Accept, -3, () => a.SetResult(true));
                    if (a.Cancel != null) Add(layer, null, "[" + a.Cancel + "]", a.Cancel, -3, () => a.SetResult(false));
                    break;
                case ActionSheetArguments s:
                    Add(layer, null, s.Title, s.Title, 0);
                    // The buttons come first, then destruction and cancel; null entries are
                    // skipped, and each option is on its own line.
                    foreach (var b in (s.Buttons ?? new string[0]).Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null))
                        Add(layer, null, "[" + b + "]", b, 0, () => s.SetResult(b));
                    break;
                case PromptArguments pr:
                    Add(layer, null, pr.Title, pr.Title, 0);
                    Add(layer, null, pr.Message, pr.Message, 0);
                    // The no-op action is what lets Type's filter (no element, an action, text
                    // starting with "{") find the prompt field.
                    Add(layer, null, "{" + pr.Placeholder + ": " + mPrompt + "}", pr.Placeholder ?? "", 0, () => { });
                    // Accept returns whatever Type last put in mPrompt.
                    Add(layer, null, "[" + pr.Accept + "]", pr.Accept, -3, () => pr.SetResult(mPrompt));
                    Add(layer, null, "[" + pr.Cancel + "]", pr.Cancel, -3, () => pr.SetResult(null));
                    break;
            }
            return layer;
        }

        /// <summary>
        /// Anything that is neither an alert nor an action sheet is treated as a prompt.
        /// </summary>
        static bool Answered(object dialog) =>
            dialog is AlertArguments a ? a.Result.Task.IsCompleted
            : dialog is ActionSheetArguments s ? s.Result.Task.IsCompleted
            : ((PromptArguments)dialog).Result.Task.IsCompleted;

        /// <summary>
        /// Walks the Android views depth-first. A view is listed if it has text, is not visible or
        /// has a rotate animation, or if it is an image view; each gets its own line and a click
        /// action.
        /// </summary>
        void DrawAndroid(AView parent, Layer layer)
        {
            foreach (var v in parent.Children.Values)
            {
                var name = IdName(v.Id);
                var text = (v as TextView)?.Text;
                var parts = new List<string>();
                if (!string.IsNullOrEmpty(text)) parts.Add(text);
                // Visibility other than visible is shown in lower case, for example "(gone)".
                if (v.Visibility != Android.Views.ViewStates.Visible) parts.Add("(" + v.Visibility.ToString().ToLowerInvariant() + ")");
                if (v.Animation is Android.Views.Animations.RotateAnimation r) parts.Add("(" + r + ")");
                var view = v;
                // The key is the view's text, or its id name when it has none. Trimming drops the
                // trailing ": " when there is nothing to add after the name.
                if (parts.Count > 0 || v is ImageView) Add(layer, null, (name + ": " + string.Join(" ", parts)).TrimEnd(' ', ':'), string.IsNullOrEmpty(text) ? name : text, 0, () => ClickAndroid(view));
                DrawAndroid(v, layer);
            }
        }

        static void ClickAndroid(AView v)
        {
            // A view with no click handling gets a touch event on its touch listener instead.
            if (!v.PerformClick()) v.TouchListener?.OnTouch(v, new Android.Views.MotionEvent(0, 0));
        }

        /// <summary>
        /// Maps view ids to names read from the int fields of the app's nested Resource.Id class.
        /// </summary>
        string IdName(int id)
        {
            if (mIdNames == null)
            {
                mIdNames = new Dictionary<int, string>();
                var ids = mAppAssembly.GetTypes().FirstOrDefault(t => t.Name == "Id" && t.DeclaringType?.Name == "Resource");
                foreach (var f in ids?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
                    if (f.FieldType == typeof(int)) mIdNames[(int)f.GetValue(null)] = f.Name;
            }
            // An id with no name prints as "#" and the number.
            return mIdNames.TryGetValue(id, out var n) ? n : "#" + id;
        }

        /// <summary>
        /// Gives each reachable page platform enablement, as a renderer would on showing it: the
        /// main page, modals, popups, their child pages and navigation stacks. Returns true only if
        /// some page changed, which tells polling that there is work.
        /// </summary>
        bool EnablePages()
        {
            var main = Xamarin.Forms.Application.Current?.MainPage;
            if (main == null) return false;
            bool any = false;
            // A stack rather than recursion; the order of visits does not matter, only that every
            // page is reached.
            var pages = new Stack<Page>(Enumerable.Prepend(main.Navigation.ModalStack, main).Concat(PopupNavigation.Instance.PopupStack));
            while (pages.Count > 0)
            {
                var p = pages.Pop();
                // A null from any of the sources is skipped.
                if (p == null) continue;
                if (!p.IsPlatformEnabled)
                {
                    // Set through the VisualElement property by reflection.
                    typeof(VisualElement).GetProperty("IsPlatformEnabled").SetValue(p, true);
                    any = true;
                }
                foreach (var c in ((IElementController)p).LogicalChildren.OfType<Page>()) pages.Push(c);
                if (p is NavigationPage np) foreach (var c in np.Navigation.NavigationStack) pages.Push(c);
            }
            return any;
        }

        // ---- input ----

        /// <summary>Taps the nth visible element whose text is text (else contains it), in the top layer; with no nth, the first such that a tap on it does something, else the first.</summary>
        public void Tap(string text, int nth = 0)
        {
            // With nth 0, the first match that reacts to a tap wins. Example: for Tap("Save") with
            // a label "Save" and a button "[Save]", the button is chosen. With nth 2, the second
            // match is taken whether or not it reacts.
            var s = Find(text, Math.Max(nth, 1), null, nth == 0 ? x => x.Act != null || Tappable(x.Element) != null : (Func<Shown, bool>)null);
            // Items with their own action (tabs, pins, dialog buttons, Android views) run it
            // directly.
            if (s.Act != null) { Do(s.Act); return; }
            // A match that neither has an action nor sits under a tappable element throws.
            var target = Tappable(s.Element) ?? throw new InvalidOperationException("Nothing happens on a tap on \"" + text + "\".");
            Do(() => Activate(target));
        }

        /// <summary>
        /// Searches only the top layer and only items with a key that pass the filter.
        /// </summary>
        Shown Find(string text, int nth, Func<Shown, bool> filter, Func<Shown, bool> prefer = null)
        {
            var top = Layers().Last();
            var items = top.Items.Where(s => s.Key != null && (filter == null || filter(s))).ToList();
            var t = text.Trim();
            // Exact matches, ignoring case and surrounding spaces, are tried first.
            var found = items.Where(s => string.Equals(s.Key.Trim(), t, StringComparison.OrdinalIgnoreCase)).ToList();
            // The substring search is used only when there are fewer than nth exact matches.
            // Example: nth 2 with one exact "Save" falls back to every key containing "Save".
            if (found.Count < nth) found = items.Where(s => s.Key.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            if (found.Count < nth) throw new InvalidOperationException("No \"" + text + "\" on the screen (" + top.Title + ").");
            // prefer picks from all the matches, ignoring nth; without it, the match at position
            // nth is taken, counting from 1.
            return (prefer == null ? null : found.FirstOrDefault(prefer)) ?? found[nth - 1];
        }

        /// <summary>The element itself or its nearest parent that takes a tap.</summary>
        static Element Tappable(Element e)
        {
            // Walks up to, but not including, the page.
            for (var x = e; x != null && !(x is Page); x = x.Parent)
            {
                // A disabled element or a disabled ancestor blocks the tap entirely.
                if (x is VisualElement v && !v.IsEnabled) return null;
                if (x is Button || x is ImageButton || x is Switch || x is CheckBox || x is Picker || x is DatePicker) return x;
                if (x is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) return x;
                // A list cell is tappable as a row.
                if (x is Cell c && c.Parent is ListView) return x;
            }
            return null;
        }

        /// <summary>
        /// Acts as a finger would on each tappable kind.
        /// </summary>
        static void Activate(Element e)
        {
            switch (e)
            {
                // Pressed, released, then clicked, so handlers on any of the three run in their
                // usual order.
                case Button b: ((IButtonController)b).SendPressed(); ((IButtonController)b).SendReleased(); ((IButtonController)b).SendClicked(); break;
                case ImageButton ib: ((IButtonController)ib).SendPressed(); ((IButtonController)ib).SendReleased(); ((IButtonController)ib).SendClicked(); break;
                case Switch sw: sw.IsToggled = !sw.IsToggled; break;
                case CheckBox cb: cb.IsChecked = !cb.IsChecked; break;
                case Cell c:
                    var lv = (ListView)c.Parent;
                    // The row is reported by its index among the list's templated items.
                    lv.NotifyRowTapped(lv.TemplatedItems.IndexOf(c), c);
                    break;
                case View v:
                    // When several tap recognizers exist, the one needing the fewest taps is
                    // fired.
                    var tap = v.GestureRecognizers.OfType<TapGestureRecognizer>().OrderBy(t => t.NumberOfTapsRequired).First();
                    tap.SendTapped(v);
                    break;
            }
        }

        /// <summary>Types into the entry whose placeholder is placeholder (empty: the first entry).</summary>
        public void Type(string placeholder, string text)
        {
            // Accepts entries, editors, search bars, and the open prompt's field.
            var s = Find(placeholder, 1, x => x.Element is InputView || x.Element is SearchBar || (x.Element == null && x.Act != null && x.Text.StartsWith("{")));
            // The prompt field has no element; the text goes into mPrompt for its Accept.
            if (s.Element == null) { mPrompt = text; return; }
            Do(() =>
            {
                if (s.Element is Entry en) en.Text = text;
                else if (s.Element is Editor ed) ed.Text = text;
                else ((SearchBar)s.Element).Text = text;
            });
        }

        /// <summary>Toggles the switch next to text (the first switch found going up from it), or the nth switch if text is a number.</summary>
        public void Toggle(string text)
        {
            // The switches drawn in the top layer, in screen order.
            var switches = Layers().Last().Items.Where(x => x.Element is Switch || x.Element is SwitchCell).ToList();
            // A number in range picks by position, counting from 1: "2" with three switches picks
            // the second.
            Element target = int.TryParse(text, out var n) && n >= 1 && n <= switches.Count ? switches[n - 1].Element : null;
            // Otherwise it starts from the element with that text and climbs; at each level it
            // takes a switch cell itself, or the first drawn switch below. A match with no element
            // stops the search at once.
            for (var x = target == null ? Find(text, 1, null).Element : null; target == null && x != null; x = x.Parent)
                target = x is SwitchCell ? x : Descendants(x).OfType<Switch>().FirstOrDefault(sw => switches.Any(s => s.Element == sw));
            if (target == null) throw new InvalidOperationException("No switch by \"" + text + "\".");
            Do(() => { if (target is Switch sw) sw.IsToggled = !sw.IsToggled; else ((SwitchCell)target).On = !((SwitchCell)target).On; });
        }

        /// <summary>Picks the date in the date picker (or the calendar) on screen.</summary>
        public void PickDate(DateTime date)
        {
            // The page is found by climbing from the first item that has an element.
            var page = Layers().Last().Items.Select(x => x.Element).FirstOrDefault(x => x != null);
            var root = page;
            while (root?.Parent != null && !(root is Page)) root = root.Parent;
            // The whole page is searched, not just what was drawn.
            var all = root == null ? new List<Element>() : Descendants(root).ToList();
            var picker = all.OfType<DatePicker>().FirstOrDefault(d => d.IsVisible);
            // A date picker is preferred; the calendar is used only when there is no visible
            // picker.
            var calendar = all.OfType<Xamarin.Plugin.Calendar.Controls.Calendar>().FirstOrDefault(c => c.IsVisible);
            if (picker == null && calendar == null) throw new InvalidOperationException("No date picker on the screen.");
            Do(() => { if (picker != null) picker.Date = date; else calendar.SelectedDate = date; });
        }

        /// <summary>Picks the time in the time picker of the page on screen, as its dialog does; the app's pages hide theirs and open its dialog from a row.</summary>
        public void PickTime(TimeSpan time)
        {
            // Climbs to the page from the first drawn element. The time picker is searched in the
            // whole page, without regard to visibility, and the first one found is used.
            Element root = Layers().Last().Items.Select(x => x.Element).FirstOrDefault(x => x != null);
            while (root?.Parent != null && !(root is Page)) root = root.Parent;
            var picker = (root == null ? null : Descendants(root).OfType<TimePicker>().FirstOrDefault()) ?? throw new InvalidOperationException("No time picker on the screen.");
            Do(() => picker.Time = time);
        }

        /// <summary>Scrolls every list on screen to its end: each row appears in turn.</summary>
        public void ScrollToEnd()
        {
            // Each list that holds a drawn item in the top layer, once.
            var lists = Layers().Last().Items.Select(x => x.Element).Where(x => x != null)
                .Select(x => { while (x != null && !(x is ListView)) x = x.Parent; return x as ListView; })
                .Where(l => l != null).Distinct().ToList();
            // Every cell is reported as appearing, in order, so load-more handlers see the last
            // row.
            Do(() => { foreach (var lv in lists) foreach (var cell in lv.TemplatedItems.ToList()) lv.SendCellAppearing(cell); });
        }

        /// <summary>Swipes the carousel on screen to its next item.</summary>
        public void Swipe()
        {
            // The first carousel that holds a drawn item.
            var cv = Layers().Last().Items.Select(x => x.Element).Select(x => { while (x != null && !(x is CarouselView)) x = x.Parent; return x as CarouselView; }).FirstOrDefault(c => c != null)
                ?? throw new InvalidOperationException("Nothing to swipe.");
            // Stops at the last item; there is no wrap-around.
            Do(() => { if (cv.Position < cv.ItemsSource.Cast<object>().Count() - 1) cv.Position++; });
        }

        /// <summary>The back key: a dialog is cancelled, an open side menu closes, a popup may refuse or closes; else the activity has it.</summary>
        public void Back()
        {
            // Checks in this order: a dialog, a popup, the side menu, an Android dialog, then the
            // activity.
            mDialogs.RemoveAll(Answered);
            var dialog = mDialogs.FirstOrDefault();
            var main = Xamarin.Forms.Application.Current?.MainPage;
            Page menu = null;
            // Leaf is called here only to learn whether the side menu is open.
            if (main != null && ActivityStack.Current is Xamarin.Forms.Platform.Android.FormsAppCompatActivity) Leaf(main.Navigation.ModalStack.LastOrDefault() ?? main, ref menu);
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            // An alert is cancelled as false, an action sheet with its cancel text, and a prompt
            // with null.
            if (dialog is AlertArguments a) Do(() => a.SetResult(false));
            else if (dialog is ActionSheetArguments s) Do(() => s.SetResult(s.Cancel));
            else if (dialog is PromptArguments p) Do(() => p.SetResult(null));
            else if (popup != null && ActivityStack.Current is Xamarin.Forms.Platform.Android.FormsAppCompatActivity) Do(() => { if (!popup.SendBackButtonPressed()) PopupNavigation.Instance.PopAsync(); });
            else if (menu != null) Do(() => SetPresented(menu.Parent, false));
            else if (Dialog.Showing.LastOrDefault() is Dialog d && d.Cancelable) Do(d.Dismiss);
            else { ActivityStack.Back(); Settle(); }
        }

        /// <summary>Opens or closes the side menu.</summary>
        public void Menu()
        {
            // Navigation pages around the main page are stripped to reach a master-detail or
            // flyout page.
            Element md = ActivityStack.Current is Xamarin.Forms.Platform.Android.FormsAppCompatActivity ? Xamarin.Forms.Application.Current?.MainPage : null;
            while (md is NavigationPage np) md = np.CurrentPage;
            if (!(md is MasterDetailPage || md is FlyoutPage)) throw new InvalidOperationException("No side menu here.");
            Do(() => SetPresented(md, !(md is MasterDetailPage m ? m.IsPresented : ((FlyoutPage)md).IsPresented)));
        }

        /// <summary>
        /// Other element kinds are ignored.
        /// </summary>
        static void SetPresented(Element e, bool on)
        {
            if (e is MasterDetailPage m) m.IsPresented = on;
            else if (e is FlyoutPage f) f.IsPresented = on;
        }

        // ---- device inputs ----

        public void Gps(double latitude, double longitude) => Do(() =>
        {
            // The location is set for both Essentials and Android's location manager, so both ways
            // of reading it agree.
            Geolocation.Current = new Xamarin.Essentials.Location(latitude, longitude);
            LocationManager.Feed(latitude, longitude);
        });

        public void Heading(double degrees) => Do(() => Compass.Report(degrees));

        public void Accelerometer(float x, float y, float z) => Feed(SensorType.Accelerometer, x, y, z);

        public void Magnetometer(float x, float y, float z) => Feed(SensorType.MagneticField, x, y, z);

        /// <summary>A sensor reports all the time: the reading held for a second is 50 events.</summary>
        void Feed(SensorType type, float x, float y, float z)
        {
            // Sent all at once, and settled only once afterwards.
            for (int i = 0; i < 50; i++) SensorManager.Feed(type, x, y, z);
            Settle();
        }

        public void Turn(DeviceOrientations orientation) => Do(() => CrossDeviceOrientation.Current.Turn(orientation));

        /// <summary>Moves the clock forward; due alarms and timers fire.</summary>
        public void Advance(TimeSpan by)
        {
            // Settle after the clock moves lets whatever the jump makes due run.
            SystemClock.Advance(by);
            Settle();
        }

        /// <summary>The launcher updates the home-screen widget (placing it first if none is placed); returns its texts.</summary>
        public string Widget()
        {
            // The first non-abstract provider in the app; First throws if there is none.
            var provider = mAppAssembly.GetTypes().First(t => typeof(AppWidgetProvider).IsAssignableFrom(t) && !t.IsAbstract);
            var context = Android.App.Application.Context;
            MainLoop.Post(() =>
            {
                // With no widget placed yet, it is placed; otherwise an update is sent.
                if (AppWidgetManager.GetInstance(context).GetAppWidgetIds(new ComponentName(context, Java.Lang.Class.FromType(provider))).Length == 0)
                    AppWidgetManager.PlaceWidget(context, provider);
                else AppWidgetManager.SendUpdate(context, provider);
            });
            Settle();
            var views = AppWidgetManager.ViewsOf(provider);
            // The texts are keyed by view id name and joined by " | ".
            return views == null ? "(no widget views)" : string.Join(" | ", views.Texts.Select(kv => IdName(kv.Key) + ": " + kv.Value));
        }

        /// <summary>The user taps the home-screen widget.</summary>
        public void TapWidget()
        {
            var provider = mAppAssembly.GetTypes().First(t => typeof(AppWidgetProvider).IsAssignableFrom(t) && !t.IsAbstract);
            // The first click registered in the widget's views; the views exist only after Widget
            // has run.
            var click = AppWidgetManager.ViewsOf(provider)?.Clicks.Values.FirstOrDefault() ?? throw new InvalidOperationException("No widget to tap: update it first.");
            Do(() => click.Send());
        }

        /// <summary>Wifi and mobile data on or off.</summary>
        public void Network(bool on) => Do(() =>
        {
            // On means wifi; off means no network type at all.
            Android.Net.ConnectivityManager.Network = on ? Android.Net.ConnectivityType.Wifi : (Android.Net.ConnectivityType?)null;
            Connectivity.NetworkAccess = on ? NetworkAccess.Internet : NetworkAccess.None;
        });

        /// <summary>The user denies or allows a permission (Camera, Location) in the phone's settings: the Essentials stand-in and the Android screens' own checks answer alike.</summary>
        public void Permission(string name, bool denied)
        {
            // The Essentials state is set for any name; the Android denial list changes only for
            // names in sAndroidPermissions.
            Xamarin.Essentials.Permissions.SetDenied(name, denied);
            if (!sAndroidPermissions.TryGetValue(name, out var android)) return;
            if (denied) ActivityCompat.DeniedPermissions.Add(android);
            else ActivityCompat.DeniedPermissions.Remove(android);
        }

        /// <summary>Whether the phone has a compass at all.</summary>
        public void HasCompass(bool has) => Compass.HasSensor = has;

        /// <summary>Drags the slider on screen to that value.</summary>
        public void Slide(double value)
        {
            // The first visible slider on the page.
            Element root = Layers().Last().Items.Select(x => x.Element).FirstOrDefault(x => x != null);
            while (root?.Parent != null && !(root is Page)) root = root.Parent;
            var slider = (root == null ? null : Descendants(root).OfType<Slider>().FirstOrDefault(x => x.IsVisible)) ?? throw new InvalidOperationException("No slider on the screen.");
            Do(() => slider.Value = value);
        }

        /// <summary>Firebase hands the app a new push token.</summary>
        public void Token(string token) => Do(() => CrossFirebasePushNotification.Current.RaiseTokenRefresh(token));

        /// <summary>A push message arrives (opened: the user taps it).</summary>
        public void Push(string title, string body, bool opened = false)
        {
            // The keys are title and body.
            var data = new Dictionary<string, object> { ["title"] = title, ["body"] = body };
            // Logged before delivery, so the push precedes whatever events it causes.
            Event("push: " + title + ": " + body);
            Do(() =>
            {
                if (opened) CrossFirebasePushNotification.Current.RaiseNotificationOpened(data);
                else CrossFirebasePushNotification.Current.RaiseNotificationReceived(data);
            });
        }

        /// <summary>The version the store offers from now on.</summary>
        public void StoreVersion(string version) => CrossLatestVersion.Current.StoreVersion = version;

        /// <summary>Counts the web calls in flight, so Settle waits for their answers.</summary>
        sealed class HttpWatch : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            /// <summary>
            /// Changed through Interlocked, so request and response callbacks on any thread keep
            /// the count right.
            /// </summary>
            int mInFlight;
            /// <summary>
            /// The ticks of the last response, read and written atomically.
            /// </summary>
            long mLastAnswer;
            public int InFlight => Volatile.Read(ref mInFlight);
            /// <summary>A call is in flight, or one was answered so lately that the app may still be reading it.</summary>
            public bool Busy => InFlight > 0 || DateTime.UtcNow.Ticks - Interlocked.Read(ref mLastAnswer) < TimeSpan.TicksPerSecond;
            /// <summary>
            /// Only the HTTP handler's listener is followed.
            /// </summary>
            public void OnNext(System.Diagnostics.DiagnosticListener listener) { if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this); }
            public void OnNext(KeyValuePair<string, object> e)
            {
                // A request adds one; a response stamps the time and takes one away.
                if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref mInFlight);
                else if (e.Key == "System.Net.Http.Response")
                {
                    Interlocked.Exchange(ref mLastAnswer, DateTime.UtcNow.Ticks);
                    Interlocked.Decrement(ref mInFlight);
                }
            }
            /// <summary>
            /// The end and error signals change nothing.
            /// </summary>
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
