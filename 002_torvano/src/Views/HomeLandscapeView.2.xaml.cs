using Xamarin.Forms;

namespace torvano.Views
{	
	public partial class HomeLandscapeView : global::Xamarin.Forms.ContentView {
		
		/// <summary>
		/// The default value is null and the binding is one-way, so the value flows from the source
		/// to this view only.
		/// </summary>
		public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(HomeLandscapeView), null, BindingMode.OneWay, null, null, null, null);

        /// <summary>
        /// Each Set…Offset method writes TranslationY, which moves the button on screen after
        /// layout without changing its layout slot. Neighbouring buttons and the scroll extent do
        /// not shift to make room for it.
        /// </summary>
        void SetHomeButtonOffset(double d) {btnHome.TranslationY = d;}
		void SetMajidButtonOffset(double d) {btnMajid.TranslationY = d;}
		void SetNotificationButtonOffset(double d) {btnNotification.TranslationY = d;}
		void SetChatButtonOffset(double d) {btnChat.TranslationY = d;}
		void SetReligiousButtonOffset(double d) {btnReligious.TranslationY = d;}
		void SetCalendarButtonOffset(double d) {btnCalendar.TranslationY = d;}
		void SetQuoteButtonOffset(double d) {btnQuote.TranslationY = d;}
		void SetTORRERIAButtonOffset(double d) {btnTORRERIA.TranslationY = d;}
		void SetSettingButtonOffset(double d) {btnSetting.TranslationY = d;}
		void ScrollToHomeButton()
		{
			// The scroll call is not awaited, so this method returns before the scroll finishes,
			// and any fault from the returned task is not observed here. Passing false jumps
			// straight to the position with no animation.
			scrollView.ScrollToAsync(btnHome, ScrollToPosition.End, false);
		}

        /// <summary>
        /// These Move… methods write the same property as the matching Set…Offset methods, so
        /// whichever one is called last decides the button's offset.
        /// </summary>
        void MoveHomeButton(double d) => btnHome.TranslationY = d;
        void MoveMajidButton(double d) => btnMajid.TranslationY = d;
        void MoveNotificationButton(double d) => btnNotification.TranslationY = d;
        void MoveChatButton(double d) => btnChat.TranslationY = d;
        void MoveReligiousButton(double d) => btnReligious.TranslationY = d;
        void MoveCalendarButton(double d) => btnCalendar.TranslationY = d;
        void MoveQuoteButton(double d) => btnQuote.TranslationY = d;
        void MoveTORRERIAButton(double d) => btnTORRERIA.TranslationY = d;
        void MoveSettingButton(double d) => btnSetting.TranslationY = d;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void __InitComponentRuntime () {
			// The XAML has to load before the lookups below. Until it has, FindByName has no names
			// to find, and every field would stay null.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(HomeLandscapeView));
			// FindByName returns null when a name is missing from the XAML, and the Set and Move
			// methods would then throw. Each name here must match the x:Name in the markup
			// exactly.
			imgBack = global::Xamarin.Forms.NameScopeExtensions.FindByName<FormsEssentials.Controls.Image> (this, "imgBack");
			nearestMosque = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid> (this, "nearestMosque");
			imgMark = global::Xamarin.Forms.NameScopeExtensions.FindByName<FormsEssentials.Controls.Image> (this, "imgMark");
			imgHeader = global::Xamarin.Forms.NameScopeExtensions.FindByName<FormsEssentials.Controls.Image> (this, "imgHeader");
			mainView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid> (this, "mainView");
			scrollView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView> (this, "scrollView");
			floatingLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid> (this, "floatingLayout");
			btnSetting = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnSetting");
			btnTORRERIA = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnTORRERIA");
			btnQuote = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnQuote");
			btnCalendar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnCalendar");
			btnReligious = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnReligious");
			btnChat = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnChat");
			btnNotification = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnNotification");
			btnMajid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnMajid");
			btnHome = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> (this, "btnHome");
			btnPlus = global::Xamarin.Forms.NameScopeExtensions.FindByName<FormsEssentials.Controls.ImageButton> (this, "btnPlus");
		}

		private sealed partial class ParentValuesHolder {
			internal object[] parentValues;
			internal HomeLandscapeView root;
		}
	}
}
