/*
 * An AppCompat text view that can swap its typeface for a font file loaded from the app's assets.
 * The constructors chain down to the three-argument one, which obtains and releases the view's
 * styled attributes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.OS;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;

namespace Torreria.Droid.Src.Widgets
{
    public class TorreriaTextView : AndroidX.AppCompat.Widget.AppCompatTextView
    {
        /// <summary>
        /// The runtime uses this constructor when it wraps an existing Java-side instance.
        /// </summary>
        public TorreriaTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }


        public TorreriaTextView(Context context) : this(context, null)
        {
        }


        public TorreriaTextView(Context context, IAttributeSet attrs) :
            this(context, attrs, 0)
        {
        }


        public TorreriaTextView(Context context, IAttributeSet attrs, int defStyle) :
           base(context, attrs, defStyle)
        {

            TypedArray styledAttributes = context.ObtainStyledAttributes(attrs, torvano.Droid.Resource.Styleable.TorreriaTextView);

            setFontSizeAgain(context);
            // A TypedArray from ObtainStyledAttributes must be recycled once it is no longer
            // needed.
            styledAttributes.Recycle();
        }

        private void setFontSizeAgain(Context context)
        {
        }

        /// <summary>
        /// If the font cannot be loaded, the error is logged and the current typeface stays
        /// unchanged.
        /// </summary>
        public void SetCustomFont(String asset)
        {
            Typeface tf;
            try
            {
                tf = Typeface.CreateFromAsset(Context.Assets, asset);
            }
            catch (Exception e)
            {
                Log.Error("TorreriaTextView", string.Format("Could not get Typeface: {0} Error: {1}", asset, e));

                return;
            }
            if (tf == null)
                return;
            Android.Graphics.TypefaceStyle typefaceStyle = TypefaceStyle.Normal;
            // The current style, such as bold, is carried over to the new font; with no typeface
            // set, Normal is used.
            if (this.Typeface != null)
                typefaceStyle = Typeface.Style;
            SetTypeface(tf, typefaceStyle);


        }



    }

}
