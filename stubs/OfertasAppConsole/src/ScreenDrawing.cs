// Device stand-in: the console renderer. It draws the current page as plain lines: the title, the
// toolbar, labels, entries with their text, pickers with their items, switches, buttons, tappable
// images, list rows, and on top the open alert and the loading dialog. Every control a person can
// use gets a number in brackets, which the commands (type, pick, toggle, tap) name.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace OfertasAppConsole
{
    /// <summary>A numbered control on the screen; Row is set for a list row (its item and index).</summary>
    public class Target
    {
        public object Control;
        public ListView List;
        public object Item;
        public int Index;
    }

    public class ScreenDrawing
    {
        public readonly List<Target> Targets = new List<Target>();
        public Page Page;
        public string Text;

        public static Page CurrentPage(Application app)
        {
            Page page = app?.MainPage;
            if (page == null) return null;
            // A page on the screen is one the platform has taken up: alerts it asked for are shown now.
            page.IsPlatformEnabled = true;
            if (page.Navigation.ModalStack.Count > 0) page = page.Navigation.ModalStack.Last();
            while (page is NavigationPage nav && nav.CurrentPage != null) (page = nav.CurrentPage).IsPlatformEnabled = true;
            return page;
        }

        public static ScreenDrawing Draw(Application app, AlertArguments alert, string loading)
        {
            var d = new ScreenDrawing { Page = CurrentPage(app) };
            var lines = new List<string>();
            if (d.Page == null)
            {
                lines.Add("(no page)");
            }
            else
            {
                int depth = d.Page.Navigation.NavigationStack.Count;
                string title = string.IsNullOrEmpty(d.Page.Title) ? "(" + d.Page.GetType().Name + ")" : d.Page.Title;
                lines.Add("== " + title + " ==" + (depth > 1 ? "   (back: go back)" : ""));
                if (d.Page.ToolbarItems.Count > 0)
                    lines.Add("toolbar: " + string.Join("  ", d.Page.ToolbarItems.Select(t => d.Number(t) + " " + t.Text)));
                if (d.Page is ContentPage cp && cp.Content != null) lines.AddRange(d.Element(cp.Content));
            }
            if (loading != null) lines.Add("... " + loading);
            if (alert != null)
            {
                lines.Add("+-- alert: " + alert.Title);
                lines.Add("| " + alert.Message);
                lines.Add("+-- " + (alert.Accept != null ? "[ok] " + alert.Accept + "  [cancel] " + alert.Cancel : "[ok] " + alert.Cancel));
            }
            d.Text = string.Join("\n", lines);
            return d;
        }

        string Number(object control, ListView list = null, object item = null, int index = -1)
        {
            Targets.Add(new Target { Control = control, List = list, Item = item, Index = index });
            return "[" + Targets.Count + "]";
        }

        List<string> Element(Element e)
        {
            var lines = new List<string>();
            if (e is VisualElement ve && !ve.IsVisible) return lines;
            string off = e is VisualElement v && !v.IsEnabled ? " (disabled)" : "";
            // Only the element kinds below are drawn; any other kind (an Editor, DatePicker or
            // CheckBox, say) draws nothing and gets no number, where a phone renderer would show
            // it.
            switch (e)
            {
                case Label l:
                    if (!string.IsNullOrEmpty(l.Text)) lines.Add(l.Text);
                    break;
                case Entry en:
                    string shown = en.IsPassword ? new string('*', (en.Text ?? "").Length) : en.Text;
                    lines.Add(Number(en) + " entry \"" + shown + "\"" + (string.IsNullOrEmpty(en.Text) && !string.IsNullOrEmpty(en.Placeholder) ? " (" + en.Placeholder + ")" : "") + off);
                    break;
                case SfAutoComplete ac:
                    int count = ac.DataSource?.Cast<object>().Count() ?? 0;
                    lines.Add(Number(ac) + " autocomplete \"" + ac.Text + "\"" + (string.IsNullOrEmpty(ac.Text) ? " (" + ac.Watermark + ")" : "") + ", " + count + " to suggest from" + off);
                    var suggestions = ac.Suggestions();
                    if (suggestions.Count > 0 && !suggestions.Contains(ac.Text))
                        lines.Add("    suggestions: " + string.Join("  ", suggestions.Select((s, i) => (i + 1) + ") " + s)));
                    break;
                case Picker p:
                    string chosen = p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? "\"" + p.Items[p.SelectedIndex] + "\"" : "(" + p.Title + ")";
                    lines.Add(Number(p) + " picker " + chosen + off);
                    if (p.Items.Count > 0) lines.Add("    items: " + string.Join("  ", p.Items.Select((s, i) => (i + 1) + ") " + s)));
                    break;
                case Switch s:
                    lines.Add(Number(s) + " switch " + (s.IsToggled ? "[on]" : "[off]") + off);
                    break;
                case Button b:
                    lines.Add(Number(b) + " button <" + b.Text + ">" + off);
                    break;
                case Image img:
                    string file = (img.Source as FileImageSource)?.File ?? "";
                    // An image with no TapGestureRecognizer is not drawn at all, and a tappable
                    // one shows only its file name, so an image from any other kind of source
                    // shows an empty name.
                    if (img.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) lines.Add(Number(img) + " image " + file);
                    break;
                case ListView lv:
                    int i = 0;
                    foreach (var item in lv.ItemsSource ?? new object[0])
                    {
                        lines.Add(Number(lv, lv, item, i++) + " row: " + RowText(lv, item) + off);
                    }
                    if (i == 0) lines.Add("(empty list)");
                    break;
                case ScrollView sv:
                    if (sv.Content != null) lines.AddRange(Element(sv.Content));
                    break;
                case ContentView cv:
                    if (cv.Content != null) lines.AddRange(Element(cv.Content));
                    break;
                case Grid g:
                    foreach (var row in g.Children.GroupBy(Grid.GetRow).OrderBy(r => r.Key))
                    {
                        var cells = row.OrderBy(Grid.GetColumn).Select(Element).Where(c => c.Count > 0).ToList();
                        if (cells.Count == 0) continue;
                        lines.Add(string.Join("  ", cells.Select(c => c[0])));
                        lines.AddRange(cells.SelectMany(c => c.Skip(1)));
                    }
                    break;
                case Layout<View> layout:
                    var parts = layout.Children.Select(Element).Where(c => c.Count > 0).ToList();
                    if (layout is StackLayout st && st.Orientation == StackOrientation.Horizontal && parts.All(c => c.Count == 1))
                        lines.Add(string.Join("  ", parts.Select(c => c[0])));
                    else
                        lines.AddRange(parts.SelectMany(c => c));
                    break;
            }
            return lines;
        }

        /// <summary>A list row: the visible texts of the row's template filled with the item.</summary>
        static string RowText(ListView lv, object item)
        {
            var template = lv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, lv) : lv.ItemTemplate;
            // A row whose template gives no ViewCell (a TextCell or ImageCell, say) is drawn as
            // item.ToString(), not as the bound cell text a phone list shows.
            if (!(template?.CreateContent() is ViewCell cell) || cell.View == null) return item?.ToString();
            cell.BindingContext = item;
            var row = new ScreenDrawing();
            var texts = row.Element(cell.View);
            return string.Join(" | ", texts.Select(t => t.Trim()).Where(t => t.Length > 0));
        }
    }
}
