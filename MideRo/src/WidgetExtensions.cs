/*
 * Extension helpers for widgets: one applies a themed text style to a TextView, the other turns an
 * image URL into its @2x variant.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using Dorronex.Core;
using Android.Graphics.Drawables;


namespace MideRo
{
    public static class WidgetExtensions 
    {
        /// <summary>
        /// Size is in dip and a missing color falls back to black; a font name containing "bold" in
        /// any letter case gets the bold style.
        /// </summary>
        public static void SetTextStyle(this TextView textview, TextStyleType textStyleType) {
            var style = ThemeManager.Instance.GetTextStyle(textStyleType);

            textview.SetTextSize(ComplexUnitType.Dip, (float)style.FontSize);
            Typeface tf = Typeface.Create(style.FontName, TypefaceStyle.Normal);
            if(style.TextColor != null){
                textview.SetTextColor(style.TextColor.AsNativeColor);
            }else{
                textview.SetTextColor(Android.Graphics.Color.Black);
            }
            if (style.FontName.ToLower().Contains("bold")) {
                textview.SetTypeface(tf, TypefaceStyle.Bold);
            }else{
                textview.SetTypeface(tf, TypefaceStyle.Normal);
            }
        }
        public static Uri OptimizedImageUri(this Uri url){
            string stringUrl = url.AbsoluteUri;
            int dotIndex = stringUrl.LastIndexOf('.');
            string oldPart = stringUrl.Substring(dotIndex);
            string newPart = string.Format("@2x{0}", oldPart);
            string newUrl = stringUrl.Replace(oldPart, newPart);
            url = new Uri(newUrl);
            return url;
        }
    }
}
