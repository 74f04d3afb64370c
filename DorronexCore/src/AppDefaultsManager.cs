/*
 * Holds the one shared app-defaults object and hands out its banners in turn. Assigning
 * AppDefaults also saves it through FileManager into the template folder. getBanner walks the
 * Banners array with a cursor that wraps back to the start.
 */
using System;

namespace Dorronex.Core
{
    public class AppDefaultsManager
    {
        private const string _appDefaultsFile = "appDefaults.dat";
        private static readonly AppDefaultsManager _instance = new AppDefaultsManager();

        private AppDefaultsEntity _appDefaults;

        public AppDefaultsEntity AppDefaults
        {
            get { return _appDefaults; }
            set
            {
                _appDefaults = value;
                // This reads the value back through the getter, so the assignment above must come
                // first. FileManager logs a failed save and does not raise it here.
                FileManager.StoreTemplateObject(AppDefaults, _appDefaultsFile);
            }
        }

        public static AppDefaultsManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The read position in Banners, shared by every getBanner call on the singleton.
        /// </summary>
        private int lastBanner = 0;
        /// <summary>
        /// Returns banners in turn: with three banners, successive calls give indexes 0, 1, 2, 0.
        /// It returns null when there are no defaults, no banners, or reading the array throws.
        /// </summary>
        public BannerItem getBanner()
        {
            if (_appDefaults != null)
            {
                if (_appDefaults.Banners.Length > 0)
                {
                    try
                    {
                        BannerItem toReturn = AppDefaults.Banners[lastBanner];
                        lastBanner++;
                        if (lastBanner > AppDefaults.Banners.Length - 1)
                        {
                            lastBanner = 0;
                        }
                        return toReturn;
                    } catch (Exception e)
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            } else
            {
                return null;
            }
        }
    }
}
