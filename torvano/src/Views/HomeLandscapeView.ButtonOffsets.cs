/*
 * Vertical offsets for each named button of the landscape home view, applied by writing its
 * TranslationY, plus a helper that scrolls the scroll view to the home button. Each Set...Offset
 * method and its Move... counterpart write the same property on the same button, so either can be
 * used.
 */
using Xamarin.Forms;

namespace torvano.Views
{	
	public partial class HomeLandscapeView : global::Xamarin.Forms.ContentView {
		
        /// <summary>
        /// TranslationY moves the drawn button without changing layout, so neighbouring buttons
        /// stay put; a positive value shifts it down, and zero restores its laid-out position.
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
			// The task is not awaited, so this returns before scrolling ends; End puts the button
			// at the bottom edge of the viewport, and false jumps there with no animation.
			scrollView.ScrollToAsync(btnHome, ScrollToPosition.End, false);
		}

        /// <summary>
        /// The expression-bodied form has the same effect as the matching Set...Offset method
        /// above.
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
        
		private sealed partial class ParentValuesHolder {
			internal object[] parentValues;
			internal HomeLandscapeView root;
		}
	}
}
