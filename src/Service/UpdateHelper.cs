using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace QuariVan.LARP64.Updater.Service
{
    public static class UpdateHelper
    {
        /// <summary>
        /// Downloads the update manifest named in App.config and tells whether it holds a newer version than this updater's.
        /// </summary>
        public static ApplicationUpdateInfo GetUpdateInformation(ref bool hasUpdates)
        {
            ApplicationUpdateInfo app;
            using (var client = new WebClient())
            using (var reader = new StringReader(client.DownloadString(ConfigurationManager.AppSettings["UpdateManifest"])))
            {
                app = (ApplicationUpdateInfo)new XmlSerializer(typeof(ApplicationUpdateInfo)).Deserialize(reader);
            }
            hasUpdates = new Version(app.Version) > typeof(UpdateHelper).Assembly.GetName().Version;
            return app;
        }
    }
}
