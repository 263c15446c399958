// Stand-in for Syncfusion's SfAutoComplete (Xamarin.Forms): a view holding the typed Text and the
// DataSource it suggests from, both bindable, plus the plain properties the app's XAML sets. It
// draws nothing itself; the device stand-in shows it as a text box with its suggestions.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public enum AutoCompleteMode { Suggest, SuggestAppend }
    public enum OccurrenceMode { FirstOccurrence, MultipleOccurrence }
    public enum SuggestionMode { StartsWith }

    public class SfAutoComplete : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), null, BindingMode.TwoWay);

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public AutoCompleteMode AutoCompleteMode { get; set; }
        public OccurrenceMode TextHighlightMode { get; set; }
        public SuggestionMode SuggestionMode { get; set; }
        public Color HighlightedTextColor { get; set; }
        public int MaximumSuggestion { get; set; }
        public string LoadMoreText { get; set; }
        public string Watermark { get; set; }
        public Keyboard Keyboard { get; set; }

        /// <summary>The DataSource entries that start with Text, at most MaximumSuggestion of them (none for an empty Text).</summary>
        public List<string> Suggestions()
        {
            if (string.IsNullOrEmpty(Text) || DataSource == null) return new List<string>();
            var found = DataSource.Cast<object>().Select(o => o?.ToString()).Where(s => s != null && s.StartsWith(Text, System.StringComparison.OrdinalIgnoreCase));
            return (MaximumSuggestion > 0 ? found.Take(MaximumSuggestion) : found).ToList();
        }
    }
}
