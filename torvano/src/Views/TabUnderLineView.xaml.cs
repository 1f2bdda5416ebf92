/*
 * Displays one tab header as a bold label with an underline, driven by two bindable properties.
 * Setting TabText copies the text into the label, and setting IsTabSelected recolours the label
 * and shows or hides the underline, both routed through OnPropertyChanged. Colours come from
 * application resources by key.
 */
using System;
using System.Runtime.CompilerServices;
using FormsEssentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabUnderLineView : StackLayout
    {

        public TabUnderLineView()
        {
            InitializeComponent();

            // Starts in the unselected look (black bold text), which matches IsTabSelected's
            // default of false before any value is set.
            lblTitle.TextColor = Color.FromHex(Application.Current.Resources["black"].ToString());
            lblTitle.FontAttributes = FontAttributes.Bold;
        }
        /// <summary>
        /// Registered under the name "TabTextProperty", so OnPropertyChanged must compare against
        /// PropertyName rather than the CLR name TabText.
        /// </summary>
        public static readonly BindableProperty TabTextProperty = BindableProperty.Create("TabTextProperty", typeof(string), typeof(TabUnderLineView), string.Empty, BindingMode.TwoWay, null, null, null, null);
        public string TabText
        {
            get
            {
                return (string)GetValue(TabTextProperty);
            }
            set
            {
                SetValue(TabTextProperty, value);
            }
        }



        public static readonly BindableProperty IsTabSelectedProperty = BindableProperty.Create("IsTabSelected", typeof(bool), typeof(TabUnderLineView), false, BindingMode.TwoWay, null, null, null, null);
        public bool IsTabSelected
        {
            get
            {
                return (bool)GetValue(IsTabSelectedProperty);
            }
            set
            {
                SetValue(IsTabSelectedProperty, value);
            }
        }

        /// <summary>
        /// Both bindable properties reach this override through SetValue, so label and underline
        /// follow every change, including ones pushed back through the two-way bindings.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsTabSelectedProperty.PropertyName)
            {
                DataView();
            }
            if (propertyName == TabTextProperty.PropertyName)
            {
                lblTitle.Text = TabText;
            }
        }

        /// <summary>
        /// Looks up each resource by key, converts it with ToString and parses it as hex. If a key
        /// is missing, the indexer throws and the remaining steps are skipped, leaving the previous
        /// styling in place.
        /// </summary>
        private void DataView()
        {
            try
            {
                lblTitle.FontAttributes = FontAttributes.Bold;

                // The underline colour is the same for both states, because only its visibility
                // changes.
                lineView.FillColor = Color.FromHex(Application.Current.Resources["themeDarkColor"].ToString());

                if (IsTabSelected)
                {
                    lblTitle.TextColor = Color.FromHex(Application.Current.Resources["themeDarkColor"].ToString());
                    lineView.IsVisible = true;
                }
                else
                {
                    lblTitle.TextColor = Color.FromHex(Application.Current.Resources["black"].ToString());
                    lineView.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a bad resource cannot crash a property
                // change.
                ex.LogException();
            }
        }
    }
}
