// Stands in for the phone's screen and touch input: prints the page shown as numbered lines and plays the user's taps, typing, picks and back presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class ConsoleScreen
    {
        sealed class Line
        {
            public string Text;
            public string Key;
            public int Indent;
            public Action Tap;
            public Action<string> Type;
            public Action<string> Pick;
            public Action<SwipeDirection> Swipe;
        }

        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static Application app;
        static Page shownRoot;
        static Page shownLeaf;
        static List<Line> lines = new List<Line>();
        static List<Line> building;
        static bool quit;

        public static bool HasQuit => quit;

        public static Page CurrentPage => Forms.RunOnMainThread(() => Leaf(out _));

        internal static void Show(Application application)
        {
            if (app == application)
                return;
            app = application;
            MainLoop.AfterEach = Follow;
            Follow();
        }

        internal static void Hide(Application application)
        {
            if (app != application)
                return;
            shownLeaf?.SendDisappearing();
            app = null;
            shownRoot = null;
            shownLeaf = null;
        }

        public static void Run()
        {
            Console.Out.Write(Settled());
            string input;
            while (!quit && (input = Console.In.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(input))
                    continue;
                Console.Out.Write(Execute(input));
            }
        }

        public static string Render() => Forms.RunOnMainThread(RenderCore);

        public static string Execute(string command)
        {
            var words = Split(command);
            if (words.Count == 0)
                return Render();
            var verb = words[0].ToLowerInvariant();
            string message;
            if (verb == "quit" || verb == "exit")
            {
                quit = true;
                return "Bye." + Environment.NewLine;
            }
            if (verb == "push")
                message = Push(words.Skip(1).ToList());
            else
                message = Forms.RunOnMainThread(() =>
                {
                    // An exception from the app's handlers is reported as a message and the
                    // session goes on; on a phone, an exception left unhandled on the main thread
                    // ends the app's process.
                    try
                    {
                        return Do(verb, words.Skip(1).ToList());
                    }
                    catch (Exception ex)
                    {
                        MainLoop.UnhandledException?.Invoke(ex);
                        return "The app threw " + ex.GetType().Name + ": " + ex.Message;
                    }
                });
            var screen = Settled();
            return message == null ? screen : message + Environment.NewLine + screen;
        }

        static string Settled()
        {
            var settled = Forms.WaitIdle();
            var screen = Render();
            return settled ? screen : screen + "(the app is still busy)" + Environment.NewLine;
        }

        static List<string> Split(string command)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            var quoted = false;
            var any = false;
            foreach (var c in command.Trim())
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                        words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
                words.Add(word.ToString());
            return words;
        }

        static string Help => "Commands: tap N | type N text | pick N i | swipe N left|right|up|down | back | ok | cancel | choose i | push Key=Value ... | open N | quit  (N is a line number or the line's text)";

        static string Do(string verb, List<string> args)
        {
            switch (verb)
            {
                case "ok":
                case "cancel":
                case "choose":
                    return Dialogs.Answer(verb, args.Count == 0 ? null : string.Join(" ", args));
                case "open":
                    return Open(args);
                case "back":
                    if (Dialogs.HasOpen())
                        return Dialogs.Answer("cancel", null);
                    var activity = global::Android.App.PhoneShell.CurrentActivity;
                    if (activity != null)
                        activity.OnBackPressed();
                    else if (!HandleBack())
                        return "Back: nothing to go back to.";
                    return null;
                case "tap":
                case "type":
                case "pick":
                case "swipe":
                    if (Dialogs.HasOpen())
                        return "An alert is open: answer it first (ok, cancel or choose i).";
                    return Act(verb, args);
                default:
                    return Help;
            }
        }

        static string Act(string verb, List<string> args)
        {
            if (args.Count == 0)
                return Help;
            var pool = lines.Where(l => verb == "tap" ? l.Tap != null : verb == "type" ? l.Type != null : verb == "pick" ? l.Pick != null : l.Swipe != null).ToList();
            Line line = null;
            var used = 1;
            if (int.TryParse(args[0], out var number))
            {
                if (number < 1 || number > lines.Count)
                    return $"There is no line {number}.";
                line = lines[number - 1];
            }
            else
            {
                var keep = verb == "tap" ? 0 : 1;
                for (var n = args.Count - keep; n >= 1 && line == null; n--)
                {
                    var text = string.Join(" ", args.Take(n));
                    line = Find(pool, text);
                    used = n;
                }
                if (line == null)
                    return $"Nothing to {verb} called \"{string.Join(" ", args.Take(Math.Max(1, args.Count - (verb == "tap" ? 0 : 1))))}\".";
            }
            var rest = string.Join(" ", args.Skip(used));
            switch (verb)
            {
                case "tap":
                    if (line.Tap == null)
                        return $"Line {lines.IndexOf(line) + 1} does nothing when tapped.";
                    line.Tap();
                    return null;
                case "type":
                    if (line.Type == null)
                        return $"Line {lines.IndexOf(line) + 1} is not a text field.";
                    line.Type(rest);
                    return null;
                case "pick":
                    if (line.Pick == null)
                        return $"Line {lines.IndexOf(line) + 1} is not a picker.";
                    line.Pick(rest);
                    return null;
                default:
                    if (line.Swipe == null)
                        return $"Line {lines.IndexOf(line) + 1} does not take swipes.";
                    if (!Enum.TryParse(rest, true, out SwipeDirection direction))
                        return "Swipe left, right, up or down.";
                    line.Swipe(direction);
                    return null;
            }
        }

        static Line Find(List<Line> pool, string text)
        {
            return pool.FirstOrDefault(l => string.Equals(l.Key, text, StringComparison.OrdinalIgnoreCase))
                ?? pool.FirstOrDefault(l => l.Key != null && l.Key.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        static string Push(List<string> args)
        {
            var data = new Dictionary<string, string>();
            string title = null, body = null;
            foreach (var arg in args)
            {
                var eq = arg.IndexOf('=');
                if (eq <= 0)
                    return "push takes Key=Value pairs (title= and body= set the notification's text).";
                var key = arg.Substring(0, eq);
                var value = arg.Substring(eq + 1);
                if (key == "title")
                    title = value;
                else if (key == "body")
                    body = value;
                else
                    data[key] = value;
            }
            MainLoop.BeginOperation();
            try
            {
                global::Android.App.PhoneShell.DeliverPush(data, title, body);
            }
            catch (Exception ex)
            {
                return "Push failed: " + ex.Message;
            }
            finally
            {
                MainLoop.EndOperation();
            }
            return null;
        }

        static string Open(List<string> args)
        {
            var posted = global::Android.App.PhoneShell.Posted;
            if (args.Count == 0 || !int.TryParse(args[0], out var index) || index < 1 || index > posted.Count)
                return posted.Count == 0 ? "No notifications." : $"open 1 to {posted.Count}.";
            global::Android.App.PhoneShell.OpenNotification(index - 1);
            return null;
        }

        internal static bool HandleBack()
        {
            var root = app?.MainPage;
            if (root == null)
                return false;
            var modal = root.Navigation.ModalStack;
            if (modal.Count > 0)
            {
                var top = modal[modal.Count - 1];
                if (!top.SendBackButtonPressed())
                    root.Navigation.PopModalAsync();
                return true;
            }
            return root.SendBackButtonPressed();
        }

        static Page Leaf(out Page root)
        {
            root = app?.MainPage;
            if (root == null)
                return null;
            var modal = root.Navigation.ModalStack;
            var page = modal.Count > 0 ? modal[modal.Count - 1] : root;
            while (true)
            {
                if (page is NavigationPage navigation && navigation.CurrentPage != null)
                    page = navigation.CurrentPage;
                else if (page is TabbedPage tabbed && tabbed.CurrentPage != null)
                    page = tabbed.CurrentPage;
                else if (page is FlyoutPage flyout && flyout.Detail != null)
                    page = flyout.Detail;
                else
                    return page;
            }
        }

        static void Follow()
        {
            if (app == null)
                return;
            var leaf = Leaf(out var root);
            if (root == null)
                return;
            Enable(root);
            foreach (var page in root.Navigation.ModalStack)
                Enable(page);
            Carousels.Follow(leaf);
            if (root != shownRoot)
            {
                var oldRoot = shownRoot;
                shownRoot = root;
                shownLeaf = leaf;
                oldRoot?.SendDisappearing();
                root.SendAppearing();
            }
            else if (leaf != shownLeaf)
            {
                var oldLeaf = shownLeaf;
                shownLeaf = leaf;
                oldLeaf?.SendDisappearing();
                leaf?.SendAppearing();
            }
        }

        static void Enable(Page page)
        {
            if (page == null)
                return;
            if (!page.IsPlatformEnabled)
                page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                foreach (var child in navigation.Navigation.NavigationStack)
                    Enable(child);
            }
            else if (page is TabbedPage tabbed)
            {
                foreach (var child in tabbed.Children)
                    Enable(child);
            }
            else if (page is FlyoutPage flyout)
            {
                Enable(flyout.Flyout);
                Enable(flyout.Detail);
            }
        }

        static string RenderCore()
        {
            Follow();
            building = new List<Line>();
            var output = new StringBuilder();
            var leaf = Leaf(out var root);
            if (leaf == null)
            {
                output.AppendLine("== (home screen: no app open) ==");
            }
            else
            {
                output.AppendLine($"== {leaf.GetType().Name}{(string.IsNullOrEmpty(leaf.Title) ? "" : ": " + leaf.Title)} ==");
                var container = leaf.Parent;
                if (container is TabbedPage tabbed)
                {
                    foreach (var child in tabbed.Children)
                    {
                        var tab = child;
                        Add($"[tab{(tab == tabbed.CurrentPage ? " *" : "")}] {tab.Title}", tab.Title, 0, () => tabbed.CurrentPage = tab);
                    }
                }
                foreach (var item in leaf.ToolbarItems)
                {
                    var toolbarItem = item;
                    Add($"[toolbar] {toolbarItem.Text}", toolbarItem.Text, 0, () => ((IMenuItemController)toolbarItem).Activate());
                }
                if (leaf.IsBusy)
                    output.AppendLine("(busy)");
                try
                {
                    if (leaf is ContentPage content && content.Content != null)
                        Walk(content.Content, 0, false);
                }
                catch (Exception ex)
                {
                    output.AppendLine("(the screen could not be read: " + ex.Message + ")");
                }
            }
            for (var i = 0; i < building.Count; i++)
                output.AppendLine($"{new string(' ', building[i].Indent * 2)}{i + 1}. {building[i].Text}");
            lines = building;
            building = null;
            var posted = global::Android.App.PhoneShell.Posted;
            if (posted.Count > 0)
            {
                output.AppendLine("-- Notifications (open N):");
                for (var i = 0; i < posted.Count; i++)
                    output.AppendLine($"   {i + 1}) {posted[i].ContentTitle} - {posted[i].ContentText}");
            }
            Dialogs.Render(output);
            return output.ToString();
        }

        static Line Add(string text, string key, int indent, Action tap = null)
        {
            var line = new Line { Text = text, Key = key, Indent = indent, Tap = tap };
            building.Add(line);
            return line;
        }

        static bool Visible(Element element) => !(element is VisualElement visual) || visual.IsVisible;

        static IEnumerable<Element> Children(Element element) => ((IElementController)element).LogicalChildren;

        static string LabelText(Label label)
        {
            var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            if (text == null)
                return null;
            if (label.TextTransform == TextTransform.Uppercase)
                text = text.ToUpperInvariant();
            else if (label.TextTransform == TextTransform.Lowercase)
                text = text.ToLowerInvariant();
            return text.Replace("\r", "").Replace("\n", " / ").Trim();
        }

        static string ImageName(object source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                case null: return null;
                default: return source.GetType().Name;
            }
        }

        static string SourceOf(View view)
        {
            var property = view.GetType().GetProperty("Source");
            return property == null ? null : ImageName(property.GetValue(view));
        }

        static string Summary(Element element)
        {
            var parts = new List<string>();
            Collect(element, parts);
            var text = string.Join(" | ", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
            if (text.Length == 0)
                text = FirstImage(element) ?? "";
            return text.Length > 160 ? text.Substring(0, 157) + "..." : text;
        }

        static string FirstImage(Element element)
        {
            if (!Visible(element))
                return null;
            var name = element is View view ? SourceOf(view) : null;
            return name ?? Children(element).Select(FirstImage).FirstOrDefault(n => n != null);
        }

        static void Collect(Element element, List<string> parts)
        {
            if (!Visible(element))
                return;
            switch (element)
            {
                case Label label:
                    parts.Add(LabelText(label));
                    return;
                case Button button:
                    parts.Add(button.Text);
                    return;
                case InputView _:
                case ItemsView _:
                case ListView _:
                    return;
            }
            foreach (var child in Children(element))
                Collect(child, parts);
        }

        static void Walk(Element element, int indent, bool summarized)
        {
            if (!Visible(element))
                return;
            var view = element as View;
            var tap = view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            var swipes = view?.GestureRecognizers.OfType<SwipeGestureRecognizer>().ToList();
            if (swipes != null && swipes.Count > 0)
            {
                var summary = Summary(view);
                var line = Add($"[swipe {string.Join("/", swipes.Select(s => s.Direction.ToString().ToLowerInvariant()))}] {summary}", summary, indent);
                line.Swipe = direction =>
                {
                    foreach (var swipe in swipes.Where(s => s.Direction.HasFlag(direction)))
                        swipe.SendSwiped(view, direction);
                };
            }
            switch (element)
            {
                case Label label:
                    WalkLabel(label, tap, indent, summarized);
                    return;
                case Entry entry:
                    AddInput(entry, "entry", indent, entry.IsPassword);
                    return;
                case Editor editor:
                    AddInput(editor, "editor", indent, false);
                    return;
                case SearchBar search:
                    AddInput(search, "search", indent, false);
                    return;
                case Button button:
                    Add($"[button{(button.IsEnabled ? "" : ", disabled")}] {button.Text ?? ImageName(button.ImageSource)}", button.Text, indent, () =>
                    {
                        if (button.IsEnabled)
                            button.SendClicked();
                    });
                    return;
                case ImageButton imageButton:
                    {
                        var name = ImageName(imageButton.Source);
                        Add($"[image button{(imageButton.IsEnabled ? "" : ", disabled")}] {name}", name, indent, () =>
                        {
                            if (imageButton.IsEnabled)
                                imageButton.SendClicked();
                        });
                        return;
                    }
                case Switch toggle:
                    Add($"[switch {(toggle.IsToggled ? "on" : "off")}]", "switch", indent, () => toggle.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled));
                    return;
                case CheckBox check:
                    Add($"[{(check.IsChecked ? "x" : " ")}] check box", "check box", indent, () => check.SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked));
                    return;
                case RadioButton radio:
                    Add($"({(radio.IsChecked ? "o" : " ")}) {radio.Content}", radio.Content?.ToString(), indent, () => radio.SetValueFromRenderer(RadioButton.IsCheckedProperty, true));
                    return;
                case Picker picker:
                    {
                        var items = string.Join(", ", picker.Items.Select((s, i) => $"{i}={s}"));
                        var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "_";
                        var line = Add($"[picker] {picker.Title}: {selected}  ({items})", picker.Title, indent);
                        line.Pick = value =>
                        {
                            if (!int.TryParse(value, out var index))
                                index = picker.Items.IndexOf(picker.Items.FirstOrDefault(s => string.Equals(s, value, StringComparison.OrdinalIgnoreCase)));
                            if (index >= 0 && index < picker.Items.Count)
                                picker.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                        };
                        return;
                    }
                case DatePicker date:
                    {
                        var line = Add($"[date] {date.Date:yyyy-MM-dd}", "date", indent);
                        line.Pick = value =>
                        {
                            if (DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var picked))
                            {
                                date.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                                date.SetValueFromRenderer(DatePicker.DateProperty, picked);
                                date.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                            }
                        };
                        return;
                    }
                case TimePicker time:
                    {
                        var line = Add($"[time] {time.Time:hh\\:mm}", "time", indent);
                        line.Pick = value =>
                        {
                            if (TimeSpan.TryParseExact(value, "hh\\:mm", CultureInfo.InvariantCulture, out var picked))
                                time.SetValueFromRenderer(TimePicker.TimeProperty, picked);
                        };
                        return;
                    }
                case WebView web:
                    Add($"[web] {(web.Source as UrlWebViewSource)?.Url ?? ExportedRendererUrl(web)}", "web", indent);
                    return;
                case ListView list:
                    WalkListView(list, indent);
                    return;
                case ItemsView items:
                    WalkItemsView(items, indent);
                    return;
                case SwipeView swipeView:
                    AddSwipeItems(swipeView, indent);
                    break;
            }
            var inside = summarized;
            if (tap != null)
            {
                var summary = Summary(view);
                Add($"[tap] {summary}", summary, indent, () => Tap(view));
                inside = true;
            }
            foreach (var child in Children(element).ToList())
                Walk(child, indent, inside);
        }

        static readonly ConditionalWeakTable<WebView, WebViewRenderer> webRenderers = new ConditionalWeakTable<WebView, WebViewRenderer>();

        // A web view whose app exports its own renderer shows the address that renderer loads, as the phone would.
        static string ExportedRendererUrl(WebView web)
        {
            var export = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes(typeof(ExportRendererAttribute), false).Cast<ExportRendererAttribute>())
                .FirstOrDefault(x => x.Handler == web.GetType() && typeof(WebViewRenderer).IsAssignableFrom(x.Target));
            if (export == null)
                return null;
            return webRenderers.GetValue(web, element =>
            {
                var renderer = (WebViewRenderer)Activator.CreateInstance(export.Target, Forms.Context);
                renderer.SetElement(element);
                return renderer;
            }).Control?.Url;
        }

        static void Tap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        }

        static void WalkLabel(Label label, TapGestureRecognizer tap, int indent, bool summarized)
        {
            var text = LabelText(label);
            if (tap != null)
                Add($"[tap] {text}", text, indent, () => Tap(label));
            else if (!summarized && !string.IsNullOrWhiteSpace(text))
                Add(text, text, indent);
            if (label.FormattedText == null)
                return;
            foreach (var span in label.FormattedText.Spans)
            {
                var spanTap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (spanTap == null)
                    continue;
                var spanText = span.Text;
                Add($"[link] {spanText}", spanText, indent, () =>
                {
                    foreach (var recognizer in span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        recognizer.SendTapped(label);
                });
            }
        }

        static void AddInput(InputView input, string kind, int indent, bool password)
        {
            var placeholder = input is Entry e ? e.Placeholder : input is Editor ed ? ed.Placeholder : (input as SearchBar)?.Placeholder;
            var text = input.Text;
            var shown = string.IsNullOrEmpty(text) ? "_" : password ? new string('*', text.Length) : text.Replace("\n", " / ");
            var line = Add($"[{kind}{(input.IsEnabled && !input.IsReadOnly ? "" : ", read-only")}] {placeholder}: {shown}", placeholder, indent);
            line.Type = value =>
            {
                if (!input.IsEnabled || input.IsReadOnly)
                    return;
                if (input.MaxLength >= 0 && value.Length > input.MaxLength)
                    value = value.Substring(0, input.MaxLength);
                // The whole text is set in one change, and Completed or the search action is
                // always raised right after it; on a phone the text changes a key at a time, and
                // those events need a separate action from the user.
                input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                input.SetValueFromRenderer(InputView.TextProperty, value);
                if (input is Entry entry)
                    entry.SendCompleted();
                else if (input is Editor editor)
                    editor.SendCompleted();
                else if (input is SearchBar search)
                    ((ISearchBarController)search).OnSearchButtonPressed();
                input.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            };
        }

        static void WalkListView(ListView list, int indent)
        {
            if (list.Header is View header)
                Walk(header, indent, false);
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = templated.GetGroup(g);
                    var groupIndex = g;
                    var headerCell = templated[g];
                    AddCell(list, headerCell, indent, null);
                    for (var i = 0; i < group.Count; i++)
                    {
                        var index = i;
                        var cell = group[i];
                        AddCell(list, cell, indent + 1, () => list.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (var i = 0; i < templated.Count; i++)
                {
                    var index = i;
                    var cell = templated[i];
                    AddCell(list, cell, indent + 1, () => list.NotifyRowTapped(index, cell));
                }
            }
            if (list.Footer is View footer)
                Walk(footer, indent, false);
        }

        static void AddCell(ListView list, Cell cell, int indent, Action tap)
        {
            if (cell == null)
                return;
            var selected = list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext);
            switch (cell)
            {
                case ViewCell viewCell when viewCell.View != null:
                    {
                        if (!viewCell.View.IsVisible)
                            return;
                        var summary = Summary(viewCell.View);
                        // A tap on the row also reaches the row view's own tap gesture, as a finger would.
                        var rowTap = tap == null ? null : (Action)(() => { tap(); Tap(viewCell.View); });
                        Add($"[item{(selected ? " *" : "")}] {summary}", summary, indent, rowTap);
                        foreach (var child in Children(viewCell.View).ToList())
                            Walk(child, indent + 1, true);
                        return;
                    }
                case TextCell textCell:
                    {
                        var summary = string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : textCell.Text + " | " + textCell.Detail;
                        Add($"[item{(selected ? " *" : "")}] {summary}", summary, indent, tap);
                        return;
                    }
                default:
                    Add($"[item{(selected ? " *" : "")}] {cell.BindingContext}", cell.BindingContext?.ToString(), indent, tap);
                    return;
            }
        }

        static void WalkItemsView(ItemsView items, int indent)
        {
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var structured = items as StructuredItemsView;
            if (structured?.Header is View header)
                Walk(header, indent, false);
            if (source.Count == 0)
            {
                if (items.EmptyView is View emptyView)
                    Walk(emptyView, indent, false);
                else if (items.EmptyView != null)
                    Add(items.EmptyView.ToString(), items.EmptyView.ToString(), indent);
            }
            var cache = itemViews.GetOrCreateValue(items);
            var seen = new HashSet<object>();
            var grouped = items is GroupableItemsView groupable && groupable.IsGrouped;
            foreach (var entry in source)
            {
                if (grouped && entry is IEnumerable group && !(entry is string))
                {
                    var groupable2 = (GroupableItemsView)items;
                    AddItem(items, cache, seen, entry, groupable2.GroupHeaderTemplate, indent, false);
                    foreach (var inner in group)
                        AddItem(items, cache, seen, inner, items.ItemTemplate, indent + 1, true);
                }
                else
                {
                    AddItem(items, cache, seen, entry, items.ItemTemplate, indent + 1, true);
                }
            }
            foreach (var stale in cache.Keys.Where(k => !seen.Contains(k)).ToList())
                cache.Remove(stale);
            if (structured?.Footer is View footer)
                Walk(footer, indent, false);
        }

        static void AddItem(ItemsView items, Dictionary<object, View> cache, HashSet<object> seen, object item, DataTemplate template, int indent, bool selectable)
        {
            if (item == null)
                return;
            seen.Add(item);
            if (!cache.TryGetValue(item, out var view))
            {
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, items);
                // Every item in the source gets a view here, made once and kept until the item
                // leaves the source; the real CollectionView makes views only for items scrolled
                // into view and recycles them.
                view = template?.CreateContent() as View;
                if (view != null)
                {
                    view.Parent = items;
                    view.BindingContext = item;
                }
                cache[item] = view;
            }
            if (view != null && !view.IsVisible)
                return;
            var summary = view == null ? item.ToString() : Summary(view);
            var mark = "";
            if (items is SelectableItemsView selectableView)
            {
                if (selectableView.SelectionMode == SelectionMode.Single && Equals(selectableView.SelectedItem, item))
                    mark = " *";
                else if (selectableView.SelectionMode == SelectionMode.Multiple && selectableView.SelectedItems.Contains(item))
                    mark = " *";
            }
            else if (items is CarouselView carousel && Equals(carousel.CurrentItem, item))
            {
                mark = " *";
            }
            var line = Add($"[item{mark}] {summary}", summary, indent, selectable ? () => TapItem(items, item, view) : (Action)null);
            if (selectable && (items is CarouselView || view?.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any() == true))
                line.Swipe = direction => SwipeItem(items, item, view, direction);
            if (view is SwipeView rootSwipe)
                AddSwipeItems(rootSwipe, indent + 1);
            if (view != null)
                foreach (var child in Children(view).ToList())
                    Walk(child, indent + 1, true);
        }

        // A swipe view's items (revealed by a swipe on a phone) are listed as lines a tap invokes.
        static void AddSwipeItems(SwipeView swipeView, int indent)
        {
            foreach (var swipeItem in new[] { swipeView.LeftItems, swipeView.RightItems, swipeView.TopItems, swipeView.BottomItems }.Where(x => x != null).SelectMany(x => x).OfType<SwipeItem>().Where(x => x.IsVisible))
            {
                var name = swipeItem.Text ?? ImageName(swipeItem.IconImageSource);
                Add($"[swipe item] {name}", name, indent, () => swipeItem.OnInvoked());
            }
        }

        // A swipe on an item goes to its own swipe gestures; a carousel without one moves to the next (left, up) or previous item.
        static void SwipeItem(ItemsView items, object item, View view, SwipeDirection direction)
        {
            var swipes = view?.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(s => s.Direction.HasFlag(direction)).ToList();
            if (swipes != null && swipes.Count > 0)
            {
                foreach (var swipe in swipes)
                    swipe.SendSwiped(view, direction);
            }
            else if (items is CarouselView carousel)
            {
                var index = Carousels.Items(carousel).IndexOf(item);
                Carousels.Show(carousel, direction == SwipeDirection.Left || direction == SwipeDirection.Up ? index + 1 : index - 1);
            }
        }

        static void TapItem(ItemsView items, object item, View view)
        {
            if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
            {
                if (selectable.SelectionMode == SelectionMode.Single)
                    selectable.SetValueFromRenderer(SelectableItemsView.SelectedItemProperty, item);
                else if (selectable.SelectedItems.Contains(item))
                    selectable.SelectedItems.Remove(item);
                else
                    selectable.SelectedItems.Add(item);
            }
            else if (items is CarouselView carousel)
            {
                Carousels.Show(carousel, Carousels.Items(carousel).IndexOf(item));
            }
            if (view != null)
                Tap(view);
            // An item whose root is a button is clicked by the tap, as a finger would.
            if (view is Button button && button.IsEnabled)
                button.SendClicked();
            else if (view is ImageButton imageButton && imageButton.IsEnabled)
                imageButton.SendClicked();
        }
    }
}
