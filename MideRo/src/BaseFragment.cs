/*
 * Base support-library fragment that holds app, form, module and title values for derived
 * fragments. Only AppId outlives recreation: OnSaveInstanceState writes it under the key "AppId"
 * and OnCreate reads it back.
 */
using System;
using Android.Views;
using Android.Webkit;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Dorronex.Core;
using Android.Runtime;
using Android.Widget;
using System.Security.Cryptography.X509Certificates;
using Android.Animation;
using Android.Preferences;
using Android.Locations;
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Support.V4.App;

namespace MideRo
{
	public class BaseFragment : Android.Support.V4.App.Fragment
	{
		public int AppId { get; set; }
		public int FormId { get; set; }
		public Dorronex.Core.ModuleItem Module{ get; set; }
		public string FragmentTitle { get; set; }

		public BaseFragment()
		{				
			GC.Collect();
			Console.WriteLine ("Base called (frag)");
		}

		public override void OnCreate (Bundle savedInstanceState) 
		{	
			base.OnCreate (savedInstanceState);
			// A freshly created fragment gets a null bundle, so AppId keeps whatever its creator
			// assigned; after recreation the saved value replaces it.
			if(savedInstanceState != null){
				AppId = savedInstanceState.GetInt("AppId");
			}
		}	
			
		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			outState.PutInt("AppId", AppId);
		}
	}
}
