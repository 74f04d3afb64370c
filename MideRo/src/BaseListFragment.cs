/*
 * Keeps an app id, a module, a form id and a title on a list fragment, but writes only the app id
 * to the saved-state bundle under "AppId" and reads it back in OnCreate when the fragment is
 * recreated.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Support.V4.App;
using Android.Widget;
using Dorronex.Core;

namespace MideRo
{
    public class BaseListFragment : ListFragment {
        public int AppId { get; set; }
        public ModuleItem Module { get; set; } 
        public int FormId { get; set; }
        public string FragmentTitle { get; set; }
        

        public BaseListFragment() {
            System.GC.Collect();
            Console.WriteLine("Base called (listfrag)");
        }
        
        /// <summary>
        /// Android recreates fragments through the parameterless constructor, so the values set
        /// here last only for this instance; after recreation only AppId comes back.
        /// </summary>
        public BaseListFragment(int appId, ModuleItem module) {
            this.AppId = appId;
            this.Module = module;
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null) {
                this.AppId = savedInstanceState.GetInt("AppId");
            }
        }

        public override void OnSaveInstanceState(Bundle outState) {
            base.OnSaveInstanceState(outState);
            outState.PutInt("AppId", AppId);
        }
    }
}
